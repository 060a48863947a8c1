/*
 * Pairs a display string with an arbitrary value object, and both setters go through the base's
 * SetProperty. Display starts as an empty string and Value starts as null.
 */
using nthLink.SDK.Model;

namespace EvriRa.ViewModels
{
    internal class ComboBoxItemModel : NotifyPropertyChangedBase
    {
        private string display = string.Empty;
        private object value;
        public string Display
        {
            get
            {
                return this.display;
            }
            set
            {
                this.SetProperty(ref this.display, value);
            }
        }
        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.SetProperty(ref this.value, value);
            }
        }
    }
}
