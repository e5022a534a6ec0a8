/*
 * Holds the text of a two-button popup and runs the popup's action when the affirmative button is
 * clicked. When parameters are assigned, a Popup object replaces the default message and button
 * captions. The affirmative command later reads Parameters again to get the action and target to
 * trigger.
 */
using Elsaria.Core.Domain.Startup;
using Api.Methods;
using AppServices;
using Commanding;
using System;
using System.Windows.Input;

namespace App.Remote
{
    sealed class PopupViewModel : ViewModelBase
    {
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
        private string _message = "پیام تست";

        public string OkButton
        {
            get { return _okButton; }
            set { _okButton = value; }
        }
        private string _okButton = "برو";
        public string CancelButton
        {
            get { return _cancelButton; }
            set { _cancelButton = value; }
        }
        private string _cancelButton = "کنسل";

        //Commands
        public ICommand CancelClickCommand { get; set; }
        public ICommand AffirmativeClickCommand { get; set; }

        public PopupViewModel()
        {
            CancelClickCommand = new RelayCommand(CloseAction);
            AffirmativeClickCommand = new RelayCommand(NextAction);

            // A parameter that isn't a Popup leaves the default captions in place.
            ParametersAssigned += (param) =>
            {
                var popupInfo = param as Popup;
                if (popupInfo != null)
                {
                    Message = popupInfo.Message;
                    OkButton = popupInfo.PositiveButton;
                    CancelButton = popupInfo.NegativeButton;
                }
            };
        }

        void NextAction(object obj)
        {
            var popupInfo = Parameters as Popup;
            // Action and target come from whatever Popup is in Parameters at click time, not from
            // the captions stored above. A non-Popup parameter makes the click do nothing.
            if (popupInfo != null) AppActions.TriggerAction(popupInfo.Action, popupInfo.Target, "");
        }
        void CloseAction(object obj)
        {
        }
    }
}
