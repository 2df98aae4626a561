/*
 * Takes the alert from the "Alert" parameter and requires some handling text before anything is
 * sent. The request carries the alert's id, the current company, the user and the text.
 */
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The popup where the user writes how an alert was handled; saving keeps it at the server and
    /// goes back asking the page below to reload ("IsReloadAlert").
    /// </summary>
    public class AlertHandlingViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;

        public AlertHandlingViewModel(INavigationService navigationService, IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            // The placeholder text doubles as the message Validate shows when the content is
            // empty.
            HandlingContent.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = MobileResource.Get("Alert_PlaceHolder_AlertDetail") });
            CancelCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            SaveCommand = new DelegateCommand(Save);
        }

        private AlertOnlineDetailModel alert;
        public AlertOnlineDetailModel Alert
        {
            get => alert;
            set => SetProperty(ref alert, value);
        }

        public ValidatableObject<string> HandlingContent { get; } = new ValidatableObject<string>();

        public ICommand CancelCommand { get; }

        public ICommand SaveCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            Alert = parameters.GetValue<AlertOnlineDetailModel>("Alert");
        }

        private void Save()
        {
            // Without an alert, or with the content empty, Save does nothing; the validation
            // message is the only sign.
            if (Alert == null || !HandlingContent.Validate())
            {
                return;
            }
            var request = new AlertHandleRequest
            {
                PK_AlertDetailID = Alert.PK_AlertDetailID,
                CompanyID = CurrentComanyID,
                UserID = UserInfo.UserId,
                ProcessContent = HandlingContent.Value.Trim()
            };
            TryExecute(async () =>
            {
                if (await _alertService.HandleAlert(request))
                {
                    // AlertOnlineViewModel searches again whenever this key is present, whatever
                    // its value.
                    await NavigationService.GoBackAsync(new NavigationParameters { { "IsReloadAlert", true } });
                }
                else
                {
                    // On a false answer the popup stays open with the text still typed, so the
                    // user can save again.
                    DisplayMessage.ShowMessageError(MobileResource.Get("Common_Message_ErrorTryAgain"));
                }
            });
        }
    }
}
