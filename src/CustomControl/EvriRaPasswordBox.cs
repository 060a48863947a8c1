/*
 * A password field whose template stacks a TextBox over a PasswordBox. Only one of them is visible
 * and hit-testable at a time, and the text is copied across at each swap. The template's toggle
 * button is bound two-way to ShowPassword, so a click reaches OnPropertyChanged and then
 * CheckShowPassword. Edits in either inner box refresh IsEmpty, fade the tip text and raise
 * PasswordChanged. Template parts are found in OnApplyTemplate, and until then most methods do
 * nothing and GetPassword returns an empty string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace EvriRa.CustomControl
{
    [TemplatePart(Name = "PART_TipTextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_PasswordBox", Type = typeof(PasswordBox))]
    [TemplatePart(Name = "PART_ToggleButton", Type = typeof(ToggleButton))]
    internal class EvriRaPasswordBox : ContentControl
    {
        public static readonly DependencyProperty TipTextProperty =
            DependencyProperty.Register("TipText", typeof(string), typeof(EvriRaPasswordBox), new PropertyMetadata(string.Empty));

        public string TipText
        {
            get => (string)GetValue(TipTextProperty);
            set => SetValue(TipTextProperty, value);
        }

        public static readonly DependencyProperty TipForegroundProperty =
            DependencyProperty.Register("TipForeground", typeof(System.Windows.Media.Brush), typeof(EvriRaPasswordBox));
        public System.Windows.Media.Brush TipForeground
        {
            get => (System.Windows.Media.Brush)GetValue(TipForegroundProperty);
            set => SetValue(TipForegroundProperty, value);
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(EvriRaPasswordBox));
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public static readonly DependencyProperty TipPaddingProperty =
            DependencyProperty.Register("TipPadding", typeof(Thickness), typeof(EvriRaPasswordBox));
        public Thickness TipPadding
        {
            get => (Thickness)GetValue(TipPaddingProperty);
            set => SetValue(TipPaddingProperty, value);
        }

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(EvriRaPasswordBox));
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Nullable so it matches ToggleButton.IsChecked. Only true shows plain text, and null and
        /// false both keep the text masked.
        /// </summary>
        public static readonly DependencyProperty ShowPasswordProperty =
            DependencyProperty.Register("ShowPassword", typeof(bool?), typeof(EvriRaPasswordBox), new PropertyMetadata(false));
        public bool? ShowPassword
        {
            get => (bool?)GetValue(ShowPasswordProperty);
            set => SetValue(ShowPasswordProperty, value);
        }

        /// <summary>
        /// Starts true and changes only in CheckIsEmpty, which runs after an edit in either inner
        /// box.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(EvriRaPasswordBox), new PropertyMetadata(true));
        public bool IsEmpty
        {
            get => (bool)GetValue(IsEmptyProperty);
            private set => SetValue(IsEmptyProperty, value);
        }

        /// <summary>
        /// Direct routing: only handlers attached to this control receive the event.
        /// </summary>
        public static readonly RoutedEvent PasswordChangedEvent = EventManager.RegisterRoutedEvent("PasswordChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(EvriRaPasswordBox));
        public event RoutedEventHandler PasswordChanged
        {
            add => AddHandler(PasswordChangedEvent, value);
            remove => RemoveHandler(PasswordChangedEvent, value);
        }

        /// <summary>
        /// These stay null until OnApplyTemplate finds a template child with the matching name and
        /// type.
        /// </summary>
        private TextBlock PART_TipTextBlock;
        private TextBox PART_TextBox;
        private PasswordBox PART_PasswordBox;
        private ToggleButton PART_ToggleButton;

        static EvriRaPasswordBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EvriRaPasswordBox), new FrameworkPropertyMetadata(typeof(EvriRaPasswordBox)));
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ShowPasswordProperty)
            {
                CheckShowPassword();
            }
        }

        private void CheckIsEmpty()
        {
            if (PART_TextBox != null && PART_PasswordBox != null)
            {
                if (ShowPassword == true)
                {
                    // This reads whichever box holds the text for the current mode. After a swap,
                    // both boxes hold the same text.
                    IsEmpty = string.IsNullOrEmpty(PART_TextBox.Text);
                }
                else
                {
                    IsEmpty = string.IsNullOrEmpty(PART_PasswordBox.Password);
                }
            }
        }

        private void CheckTipText()
        {
            if (PART_TipTextBlock != null && PART_TextBox != null && PART_PasswordBox != null)
            {
                // The tip stays visible only while both boxes are empty. SetCurrentValue changes
                // the opacity without replacing any binding or style setter on it.
                this.PART_TipTextBlock.SetCurrentValue(UIElement.OpacityProperty, (string.IsNullOrEmpty(PART_TextBox.Text) && PART_PasswordBox.SecurePassword.Length == 0) ? 1d : 0d);
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focus goes to whichever inner box is hit-testable, which after CheckShowPassword is
            // the visible one. The TextBox is checked first.
            if (this.PART_TextBox != null && this.PART_TextBox.IsHitTestVisible)
            {
                this.PART_TextBox.Focus();
            }
            else if (this.PART_PasswordBox != null && this.PART_PasswordBox.IsHitTestVisible)
            {
                this.PART_PasswordBox.Focus();
            }
        }

        private void CheckShowPassword()
        {
            if (this.PART_TextBox != null && this.PART_PasswordBox != null)
            {
                Control visibleControl;
                Control invisibleControl;
                bool hasFocus;
                if (ShowPassword == true)
                {
                    // Focus is read from the outgoing box before the swap, so that it can move to
                    // the incoming one.
                    hasFocus = this.PART_PasswordBox.IsFocused;
                    this.PART_TextBox.SetCurrentValue(TextBox.TextProperty, PART_PasswordBox.Password);
                    // This places the caret after the last character.
                    this.PART_TextBox.CaretIndex = this.PART_PasswordBox.SecurePassword.Length;
                    visibleControl = this.PART_TextBox;
                    invisibleControl = this.PART_PasswordBox;
                }
                else
                {
                    hasFocus = this.PART_TextBox.IsFocused;
                    // Changing Password raises the inner PasswordChanged, so a swap can refresh
                    // IsEmpty and raise this control's PasswordChanged.
                    PART_PasswordBox.Password = this.PART_TextBox.Text;
                    if (PART_PasswordBox.Password.Length > 0)
                    {
                        // PasswordBox has no public caret index, so a zero-length selection at the
                        // end places the caret after the last character.
                        SetSelection(PART_PasswordBox, PART_PasswordBox.Password.Length, 0);
                    }
                    visibleControl = this.PART_PasswordBox;
                    invisibleControl = this.PART_TextBox;
                }
                // The incoming box is shown and made hit-testable before focus moves to it. The
                // outgoing box is hidden only after that.
                visibleControl.SetCurrentValue(OpacityProperty, 1d);
                visibleControl.SetCurrentValue(IsHitTestVisibleProperty, true);
                if (hasFocus)
                {
                    visibleControl.Focus();
                }
                invisibleControl.SetCurrentValue(OpacityProperty, 0d);
                invisibleControl.SetCurrentValue(IsHitTestVisibleProperty, false);
            }
        }

        private void SetSelection(PasswordBox passwordBox, int start, int length)
        {
            // The non-public Select method is found by reflection. If it is not found, the
            // null-conditional call does nothing.
            passwordBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.Invoke(passwordBox, new object[] { start, length });
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A missing or mistyped part leaves its field null, and the checks elsewhere then skip
            // that part.
            if (GetTemplateChild("PART_TipTextBlock") is TextBlock textBlock)
            {
                this.PART_TipTextBlock = textBlock;
            }
            if (GetTemplateChild("PART_TextBox") is TextBox textBox)
            {
                this.PART_TextBox = textBox;
                this.PART_TextBox.TextChanged += PART_TextBox_TextChanged;
            }
            if (GetTemplateChild("PART_PasswordBox") is PasswordBox passwordBox)
            {
                this.PART_PasswordBox = passwordBox;
                this.PART_PasswordBox.PasswordChanged += PART_PasswordBox_PasswordChanged;
            }
            if (GetTemplateChild("PART_ToggleButton") is ToggleButton toggleButton)
            {
                PART_ToggleButton = toggleButton;
                // The binding is two-way, so toggling the button writes ShowPassword back, and
                // setting ShowPassword in code updates the button.
                Binding toggleButton_IsCheckedBinding = new Binding(nameof(ShowPassword));
                toggleButton_IsCheckedBinding.Source = this;
                toggleButton_IsCheckedBinding.Mode = BindingMode.TwoWay;
                toggleButton.SetBinding(ToggleButton.IsCheckedProperty, toggleButton_IsCheckedBinding);
            }

            // Brings the tip and the visible box in line with the current state once the parts
            // exist.
            CheckTipText();
            CheckShowPassword();
        }

        private void PART_TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckIsEmpty();
            CheckTipText();
            RaiseEvent(new RoutedEventArgs(PasswordChangedEvent));
        }

        private void PART_PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            CheckIsEmpty();
            CheckTipText();
            RaiseEvent(new RoutedEventArgs(PasswordChangedEvent));
        }

        /// <summary>
        /// Reads the box that is active for the current mode. It returns an empty string while
        /// either part is missing.
        /// </summary>
        public string GetPassword()
        {
            if (PART_TextBox != null && PART_PasswordBox != null)
            {
                if (ShowPassword == true)
                {
                    return PART_TextBox.Text;
                }
                return PART_PasswordBox.Password;
            }
            return string.Empty;
        }

        /// <summary>
        /// Each box is cleared separately, and a clear that removes text raises that box's change
        /// event, so PasswordChanged may fire twice.
        /// </summary>
        public void ClearPassword()
        {
            if (PART_TextBox != null)
            {
                this.PART_TextBox.SetCurrentValue(TextBox.TextProperty, string.Empty);
            }
            if (PART_PasswordBox != null)
            {
                this.PART_PasswordBox.Password = string.Empty;
            }
        }
    }
}
