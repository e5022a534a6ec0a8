using System.Collections.Generic;
using System.Threading.Tasks;
using Api.Device;
using App.Configuration;
using Elsaria.Core.Domain.Startup;

namespace Elsaria.Tests
{
    /// <summary>
    /// Takes the place of the WPF dialog service in the tests: records what the program asks to show.
    /// </summary>
    internal sealed class RecordingMessenger : IMessenger
    {
        public readonly List<string> Shown = new List<string>();

        public bool ConfirmAnswer = true;

        private void Record(string what) { lock (Shown) Shown.Add(what); }

        public void ShowError(string message) => Record("Error: " + message);
        public void ShowMessage(string message) => Record("Message: " + message);
        public void ShowWarning(string message) => Record("Warning: " + message);
        public bool Confirm(string message) { Record("Confirm: " + message); return ConfirmAnswer; }
        public void ShowToastMessage(string message) => Record("ToastMessage: " + message);
        public void ShowToastError(string message, string title = "") => Record("ToastError: " + message);
        public void ShowToastSuccess(string message) => Record("ToastSuccess: " + message);
        public void ShowLogin() => Record("ShowLogin");
        public void HideLogin(System.Action<Task> callback = null) => Record("HideLogin");
        public void ShowMobileLogin() => Record("ShowMobileLogin");
        public void HideMobileLogin(System.Action<Task> callback = null) => Record("HideMobileLogin");
        public void ShowOrderBooks() => Record("ShowOrderBooks");
        public void HideOrderBooks() => Record("HideOrderBooks");
        public void ShowLogout() => Record("ShowLogout");
        public void HideLogout() => Record("HideLogout");
        public void ShowRegister() => Record("ShowRegister");
        public void HideRegister(System.Action<Task> callback = null) => Record("HideRegister");
        public void ShowDiscount() => Record("ShowDiscount");
        public void HideDiscount() => Record("HideDiscount");
        public void ShowDismissablePopup(Popup popup) => Record("Popup: " + popup.Message);
        public void ShowIncreaseCredit() => Record("ShowIncreaseCredit");
        public void HideIncreaseCredit() => Record("HideIncreaseCredit");
        public void ShowNewComment(CommentRating rating) => Record("ShowNewComment");
        public void HideNewComment() => Record("HideNewComment");
    }
}
