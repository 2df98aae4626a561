/*
 * Lets the user pick a vehicle, turn its engine on or off, and see the company's engine commands.
 * The on and off commands only remember the choice and open a popup: the warning first when the
 * online list shows the vehicle moving, otherwise the password popup directly. Send posts the
 * remembered choice with the password. On success it closes the popup and reloads the list that
 * Initialize loaded first. A chosen vehicle is taken from the "Vehicle" parameter in
 * OnNavigatedTo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// SendEngineControlPage's view model: a vehicle is picked, an engine on/off command is confirmed
    /// with the user's password in the page's popup (after a warning when the vehicle is moving), and
    /// the company's commands sent are listed with their state.
    /// </summary>
    public class SendEngineControlViewModel : ViewModelBase
    {
        private readonly IEngineControlService engineControlService;

        /// <summary>
        /// Set by Ask and read by Send, so the command sent is the last button pressed before the
        /// password was entered.
        /// </summary>
        private bool isEngineOn;

        public SendEngineControlViewModel(INavigationService navigationService, IEngineControlService engineControlService) : base(navigationService)
        {
            this.engineControlService = engineControlService;
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            EngineOnCommand = new DelegateCommand(() => Ask(true));
            EngineOffCommand = new DelegateCommand(() => Ask(false));
            CloseCommand = new DelegateCommand(Close);
            SendCommand = new DelegateCommand(() => SafeExecute(Send));
        }

        public ICommand SelectVehicleCommand { get; }

        public ICommand EngineOnCommand { get; }

        public ICommand EngineOffCommand { get; }

        /// <summary>"I understand" under the warning goes on to the password; "Close" under the password closes the popup.</summary>
        public ICommand CloseCommand { get; }

        public ICommand SendCommand { get; }

        /// <summary>
        /// Ask refuses to open any popup while this is null or has VehicleId 0.
        /// </summary>
        private Vehicle selectedVehicle = new Vehicle();
        public Vehicle SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        private List<EngineControlHistory> listEngineControl = new List<EngineControlHistory>();
        public List<EngineControlHistory> ListEngineControl
        {
            get => listEngineControl;
            set => SetProperty(ref listEngineControl, value);
        }

        private string password;
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        private bool passwordPopup;
        public bool PasswordPopup
        {
            get => passwordPopup;
            // IsShowPopup depends on both flags, so each setter also raises its change when its
            // own flag changes.
            set => SetProperty(ref passwordPopup, value, () => RaisePropertyChanged(nameof(IsShowPopup)));
        }

        private bool warningPopup;
        public bool WarningPopup
        {
            get => warningPopup;
            set => SetProperty(ref warningPopup, value, () => RaisePropertyChanged(nameof(IsShowPopup)));
        }

        public bool IsShowPopup => PasswordPopup || WarningPopup;

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.Get("SendEngineControl_Title");
            SafeExecute(LoadCommands);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only a vehicle with a positive Id replaces the selection; any other navigation keeps
            // the chosen vehicle.
            if (parameters.TryGetValue("Vehicle", out Vehicle vehicle) && vehicle.VehicleId > 0)
            {
                SelectedVehicle = vehicle;
            }
        }

        private void SelectVehicle()
        {
            SafeExecute(async () =>
            {
                // Opened modally inside a navigation page in single-pick mode.
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
                {
                    { "VehicleLookUpType", VehicleLookUpType.SearchSingle }
                }, useModalNavigation: true, animated: true);
            });
        }

        private void Ask(bool engineOn)
        {
            if (SelectedVehicle == null || SelectedVehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError(MobileResource.InsuranceInfor_Message_Select_Vehicle, 5000);
                return;
            }
            // The password is cleared so each popup opens empty.
            isEngineOn = engineOn;
            Password = string.Empty;
            // The nullable comparison is false when the online list is null or does not contain
            // the vehicle, so such a vehicle goes straight to the password popup. Example: a
            // Velocity of 12 opens the warning, while a Velocity of 0 opens the password popup.
            var moving = StaticSettings.ListVehicleOnline?.FirstOrDefault(x => x.VehicleId == SelectedVehicle.VehicleId)?.Velocity > 0;
            WarningPopup = moving;
            PasswordPopup = !moving;
        }

        private void Close()
        {
            // From the warning, Close leads on to the password popup instead of ending the flow.
            if (WarningPopup)
            {
                WarningPopup = false;
                PasswordPopup = true;
            }
            else
            {
                PasswordPopup = false;
            }
        }

        private async Task Send()
        {
            // An empty password is refused before any request is made, and the password field's
            // placeholder text is shown as the message.
            if (string.IsNullOrEmpty(Password))
            {
                DisplayMessage.ShowMessageError(MobileResource.Get("SendEngineControl_Popup_Placeholder_Password"), 5000);
                return;
            }
            // The loading indicator stays up through the request and, on success, through the list
            // reload, until the using block ends.
            using (new HUDService())
            {
                var response = await engineControlService.SendEngineControl(new SendEngineControlRequest
                {
                    CompanyID = CurrentComanyID,
                    VehicleID = SelectedVehicle.VehicleId,
                    IsEngineOn = isEngineOn,
                    UserID = UserInfo.UserId,
                    Password = Password
                });
                // A null response counts as a failure. The server's error message is used as a
                // resource key, with the generic failure key as the fallback.
                if (response?.IsSuccess != true)
                {
                    // A wrong password keeps the popup open for another try.
                    DisplayMessage.ShowMessageError(MobileResource.Get(response?.ErrorMessage ?? "SendEngineControl_Message_Failed"), 5000);
                    return;
                }
                PasswordPopup = false;
                DisplayMessage.ShowMessageSuccess(MobileResource.Get("SendEngineControl_Message_Success"), 5000);
                // The reload shows the new command in the list together with its state.
                await LoadCommands();
            }
        }

        private async Task LoadCommands()
        {
            var list = await engineControlService.GetListEngineControl(CurrentComanyID) ?? new List<EngineControlHistory>();
            foreach (var item in list)
            {
                item.ActionStr = MobileResource.Get(item.IsEngineOn ? "SendEngineControl_Action_On" : "SendEngineControl_Action_Off");
                // Any state other than Sent is shown as device offline.
                item.StateStr = MobileResource.Get(item.State == EngineControlState.Sent ? "SendEngineControl_State_Sent" : "SendEngineControl_State_DeviceOffline");
            }
            ListEngineControl = list;
        }
    }
}
