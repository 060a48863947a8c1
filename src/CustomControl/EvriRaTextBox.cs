/*
 * A TextBox with placeholder tip text that fades in while the text is empty. It also keeps an
 * IsEmpty flag updated on each text change. In multi-line mode, Enter is handled here to insert a
 * newline.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvriRa.CustomControl
{
    [TemplatePart(Name = "PART_TipTextBlock", Type = typeof(TextBlock))]
    internal class EvriRaTextBox : TextBox
    {
        public static readonly DependencyProperty TipTextProperty =
            DependencyProperty.Register("TipText", typeof(string), typeof(EvriRaTextBox), new PropertyMetadata(string.Empty));
        public string TipText
        {
            get => (string)GetValue(TipTextProperty);
            set => SetValue(TipTextProperty, value);
        }

        public static readonly DependencyProperty TipForegroundProperty =
            DependencyProperty.Register("TipForeground", typeof(Brush), typeof(EvriRaTextBox));
        public Brush TipForeground
        {
            get => (Brush)GetValue(TipForegroundProperty);
            set => SetValue(TipForegroundProperty, value);
        }

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(EvriRaTextBox));
        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public static readonly DependencyProperty TipPaddingProperty =
            DependencyProperty.Register("TipPadding", typeof(Thickness), typeof(EvriRaTextBox));
        public Thickness TipPadding
        {
            get => (Thickness)GetValue(TipPaddingProperty);
            set => SetValue(TipPaddingProperty, value);
        }

        /// <summary>
        /// Starts true, matching a new box's empty text. It is updated only from OnTextChanged.
        /// </summary>
        public static readonly DependencyProperty IsEmptyProperty =
            DependencyProperty.Register("IsEmpty", typeof(bool), typeof(EvriRaTextBox), new PropertyMetadata(true));
        public bool IsEmpty
        {
            get => (bool)GetValue(IsEmptyProperty);
            private set => SetValue(IsEmptyProperty, value);
        }

        private TextBlock PART_TipTextBlock;

        static EvriRaTextBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(EvriRaTextBox), new FrameworkPropertyMetadata(typeof(EvriRaTextBox)));
        }

        /// <summary>
        /// Every text change, whether typed or set in code, refreshes IsEmpty and the tip.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            CheckIsEmpty();
            CheckTipText();
        }

        private void CheckIsEmpty()
        {
            IsEmpty = string.IsNullOrEmpty(Text);
        }
        private void CheckTipText()
        {
            if (PART_TipTextBlock != null)
            {
                // Only opacity changes, so the tip keeps its layout space, and SetCurrentValue
                // leaves any binding on Opacity in place.
                this.PART_TipTextBlock.SetCurrentValue(UIElement.OpacityProperty, (string.IsNullOrEmpty(Text)) ? 1d : 0d);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_TipTextBlock") is TextBlock textBlock)
            {
                this.PART_TipTextBlock = textBlock;
            }
            // The text may be set before the template is applied, so the tip is synchronised here
            // as well.
            CheckTipText();
        }
        /// <summary>
        /// With MaxLines above 1 and the box not read-only, Enter inserts Environment.NewLine at the
        /// caret. For example, "abc|def" becomes "abc\r\n|def", and the caret moves forward by the
        /// newline length, 2 on Windows. Any selection is left in place.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // AcceptsReturn is not consulted here, because MaxLines alone decides whether Enter
            // adds a line.
            if(e.Key == Key.Enter && MaxLines > 1 && !IsReadOnly)
            {
                int caretIndex = this.CaretIndex;
                // SetCurrentValue keeps any binding on Text in place while changing its value.
                SetCurrentValue(TextProperty, Text.Insert(caretIndex, Environment.NewLine));
                CaretIndex = caretIndex + Environment.NewLine.Length;
                // Marking the key as handled stops the base TextBox from processing the same
                // Enter.
                e.Handled = true;
            }
        }
    }
}
