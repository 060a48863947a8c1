/*
 * An entry box for a code with a fixed number of characters, held as a CharItem cell for each
 * character. Setting VerificationCodeCount rebuilds the cells through ClearCode, which subscribes
 * to each cell's PropertyChanged. Any change to a cell rebuilds VerificationCode by joining the
 * Content of every cell in index order, then raises VerificationCodeChanged.
 */
using EvriRa.Model;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvriRa.CustomControl
{
    internal class VerificationCodeBox : ContentControl
    {
        public static readonly DependencyProperty VerificationCodeProperty =
            DependencyProperty.Register("VerificationCode", typeof(string), typeof(VerificationCodeBox), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty VerificationCodeCountProperty =
            DependencyProperty.Register("VerificationCodeCount", typeof(int), typeof(VerificationCodeBox));
        public static readonly DependencyProperty ItemMarginProperty =
            DependencyProperty.Register("ItemMargin", typeof(Thickness), typeof(VerificationCodeBox));
        /// <summary>
        /// ClearCode replaces this whole array rather than editing it, so anything bound to it sees
        /// a new instance.
        /// </summary>
        public static readonly DependencyProperty VerificationCodeArrayProperty =
           DependencyProperty.Register("VerificationCodeArray", typeof(CharItem[]), typeof(VerificationCodeBox));
        public static readonly RoutedEvent VerificationCodeChangedEvent = EventManager.RegisterRoutedEvent("VerificationCodeChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(VerificationCodeBox));

        public string VerificationCode
        {
            get => (string)GetValue(VerificationCodeProperty);
            set => SetValue(VerificationCodeProperty, value);
        }

        public int VerificationCodeCount
        {
            get => (int)GetValue(VerificationCodeCountProperty);
            set => SetValue(VerificationCodeCountProperty, value);
        }

        public Thickness ItemMargin
        {
            get => (Thickness)GetValue(ItemMarginProperty);
            set => SetValue(ItemMarginProperty, value);
        }

        public CharItem[] VerificationCodeArray
        {
            get => (CharItem[])GetValue(VerificationCodeArrayProperty);
            set => SetValue(VerificationCodeArrayProperty, value);
        }

        public event RoutedEventHandler VerificationCodeChanged
        {
            add => AddHandler(VerificationCodeChangedEvent, value);
            remove => RemoveHandler(VerificationCodeChangedEvent, value);
        }

        static VerificationCodeBox()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VerificationCodeBox), new FrameworkPropertyMetadata(typeof(VerificationCodeBox)));
        }

        /// <summary>
        /// Only a change to the count rebuilds the cells. With the default count of 0 left
        /// unchanged, VerificationCodeArray stays null.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VerificationCodeCountProperty)
            {
                ClearCode();
            }
        }

        /// <summary>
        /// Every property change on any cell rebuilds the whole string and raises the event, even
        /// when the result has not changed.
        /// </summary>
        private void VerificationCodeBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VerificationCodeArray != null)
            {
                StringBuilder strBuilder = new StringBuilder(VerificationCodeArray.Length);
                for (int i = 0; i < VerificationCodeArray.Length; i++)
                {
                    strBuilder.Append(VerificationCodeArray[i].Content);
                }
                VerificationCode = strBuilder.ToString();
                RaiseEvent(new RoutedEventArgs(VerificationCodeChangedEvent));
            }
        }

        public void ClearCode()
        {
            if (VerificationCodeArray != null)
            {
                for (int i = 0; i < VerificationCodeArray.Length; i++)
                {
                    // Detaching from the old cells stops discarded cells from rewriting
                    // VerificationCode.
                    VerificationCodeArray[i].PropertyChanged -= VerificationCodeBox_PropertyChanged;
                }
            }

            // A negative count makes this allocation throw.
            CharItem[] newVerificationCode = new CharItem[VerificationCodeCount];
            for (int i = 0; i < newVerificationCode.Length; i++)
            {
                // The second argument is true for every cell except the last. For a count of 4, it
                // is true, true, true, false.
                newVerificationCode[i] = new CharItem(i, i < newVerificationCode.Length - 1);
                newVerificationCode[i].PropertyChanged += VerificationCodeBox_PropertyChanged;
            }
            // VerificationCode is not recomputed here, so it keeps its last value until a new cell
            // changes.
            this.VerificationCodeArray = newVerificationCode;
        }
    }
}
