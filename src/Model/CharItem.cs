using nthLink.SDK.Model;

namespace EvriRa.Model
{
    /// <summary>
    /// One position of a verification code. AutoTab moves the focus on once the position holds a
    /// character; VerificationCodeBox sets it for every position but the last.
    /// </summary>
    internal class CharItem : NotifyPropertyChangedBase
    {
        public CharItem(int index, bool autoTab)
        {
            Index = index;
            AutoTab = autoTab;
        }

        public int Index { get; }
        public bool AutoTab { get; }

        private string content = string.Empty;
        public string Content
        {
            get => content;
            set => SetProperty(ref content, value);
        }
    }
}
