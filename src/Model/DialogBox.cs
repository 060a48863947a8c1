/*
 * Holds one dialog at a time. A Show call fills the texts, makes a fresh TaskCompletionSource and
 * opens the box. The Confirm or Cancel command closes it and completes that task with true or
 * false. The view binds to the properties and commands, and callers await the returned task.
 */
using EvriRa.Enum;
using EvriRa.Interface;
using nthLink.Header.Interface;
using nthLink.SDK.Model;

namespace EvriRa.Model
{
    /// <summary>
    /// The open dialog that DialogPage shows; each Show call's task completes when one of its
    /// buttons is pressed.
    /// </summary>
    internal class DialogBox : NotifyPropertyChangedBase, IDialogBox
    {
        /// <summary>
        /// Null until the first Show call; each call replaces it, and Close completes only the
        /// current one.
        /// </summary>
        private TaskCompletionSource<bool>? answer;

        private bool isOpen;
        public bool IsOpen { get => isOpen; private set => SetProperty(ref isOpen, value); }

        private DialogLocationEnum dialogLocation;
        public DialogLocationEnum DialogLocation { get => dialogLocation; private set => SetProperty(ref dialogLocation, value); }

        private string title = string.Empty;
        public string Title { get => title; private set => SetProperty(ref title, value); }

        private string message = string.Empty;
        public string Message { get => message; private set => SetProperty(ref message, value); }

        private string confirmString = string.Empty;
        public string ConfirmString { get => confirmString; private set => SetProperty(ref confirmString, value); }

        /// <summary>
        /// Empty for a dialog with a single button.
        /// </summary>
        private string cancelString = string.Empty;
        public string CancelString { get => cancelString; private set => SetProperty(ref cancelString, value); }

        public IRelayCommand ConfirmCommand { get; }
        public IRelayCommand CancelCommand { get; }

        public DialogBox()
        {
            // Both commands close the dialog; they differ only in the result they pass on.
            ConfirmCommand = new RelayCommand(() => Close(true));
            CancelCommand = new RelayCommand(() => Close(false));
        }

        /// <summary>
        /// Gives an empty cancel text, which marks a single-button dialog. The Task&lt;bool&gt; is
        /// exposed as a plain Task, so which button was pressed is dropped.
        /// </summary>
        public Task ShowDialog(DialogLocationEnum dialogLocation, string title, string message, string confirmString)
        {
            return ShowConfirmationDialog(dialogLocation, title, message, confirmString, string.Empty);
        }

        public Task<bool> ShowConfirmationDialog(DialogLocationEnum dialogLocation, string title, string message, string confirmString, string cancelString)
        {
            DialogLocation = dialogLocation;
            Title = title;
            Message = message;
            ConfirmString = confirmString;
            CancelString = cancelString;
            answer = new TaskCompletionSource<bool>();
            // Opened last, after the texts and the new source are in place, so the view never
            // shows the previous dialog's texts and a press reaches this call's source.
            IsOpen = true;
            return answer.Task;
        }

        private void Close(bool confirmed)
        {
            // Closed before the result is set. A caller that opens another dialog when its await
            // resumes, even inline, is then not hidden by this line.
            IsOpen = false;
            // TrySetResult and the null check make a press before any Show, or after the task has
            // completed, do nothing instead of throwing.
            answer?.TrySetResult(confirmed);
        }
    }
}
