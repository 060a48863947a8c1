using EvriRa.Enum;
using System.Threading.Tasks;

namespace EvriRa.Interface
{
    /// <summary>
    /// Shows awaitable dialogs centred at a chosen location. The confirmation variant's task yields
    /// a bool for the user's choice.
    /// </summary>
    internal interface IDialogBox
    {
        Task ShowDialog(DialogLocationEnum dialogLocation, string title, string message, string confirmString);
        Task<bool> ShowConfirmationDialog(DialogLocationEnum dialogLocation, string title, string message, string confirmString, string cancelString);
    }
}
