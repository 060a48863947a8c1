/*
 * A TextBox that, while AutoTab is true (the default), moves keyboard focus to the next focusable
 * element whenever its text changes to something non-empty, and selects all its text when it gains
 * focus. Together these let typing into a filled box replace its content and then move straight
 * on.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EvriRa.CustomControl
{

    internal class AutoTabTextBox : TextBox
    {
        public static readonly DependencyProperty AutoTabProperty =
            DependencyProperty.Register("AutoTab", typeof(bool), typeof(AutoTabTextBox), new PropertyMetadata(true));

        public bool AutoTab
        {
            get { return (bool)GetValue(AutoTabProperty); }
            set { SetValue(AutoTabProperty, value); }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Any change counts, including assigning Text in code, so setting a value
            // programmatically also moves focus away.
            base.OnTextChanged(e);
            if (AutoTab)
            {
                if (Text.Length > 0)
                {
                    var request = new TraversalRequest(FocusNavigationDirection.Next);
                    request.Wrapped = true;
                    MoveFocus(request);
                }
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (Text.Length > 0)
            {
                SelectAll();
            }
        }
    }
}
