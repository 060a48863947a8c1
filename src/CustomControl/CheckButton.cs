/*
 * A Button with a bindable IsChecked flag that defaults to false; the class adds no behavior, so
 * any visual effect comes from styles or triggers reading the property.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvriRa.CustomControl
{
    internal class CheckButton : Button
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(CheckButton));

        /// <summary>
        /// 是否為Check狀態
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
    }
}
