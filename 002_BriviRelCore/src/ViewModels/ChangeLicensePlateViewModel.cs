/*
 * Sends a licence plate change for one vehicle as a support request, then shows the page's notice.
 * The vehicle comes only from the "VehicleRoute" navigation parameter, and its current plate fills
 * LicensePlateNow. Send checks for a vehicle and a non-blank new plate before making the request.
 * On success it sets INotificationView; on failure it shows the server's message or a fixed text.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// ChangeLicensePlate's view model: the plate change of the vehicle the vehicle sheet's menu hands
    /// on ("VehicleRoute"), sent as a support request of the plate-change category (DOIBIEN); once it
    /// is sent, the page's notice that customer care will call shows.
    /// </summary>
    public class ChangeLicensePlateViewModel : ViewModelBase
    {
        private readonly ISupportIssueService supportService;

        /// <summary>
        /// This field is set only in Initialize; while it is null, Send refuses to go on.
        /// </summary>
        private Vehicle vehicle;

        public ChangeLicensePlateViewModel(INavigationService navigationService, ISupportIssueService supportService) : base(navigationService)
        {
            this.supportService = supportService;
            // Send is passed to SafeExecute as an asynchronous method, so its errors go through
            // SafeExecute's handling.
            PushNotificationSupportPageCommand = new DelegateCommand(() => SafeExecute(Send));
            BackPageCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync(null, true, true)));
        }

        public ICommand PushNotificationSupportPageCommand { get; }

        public ICommand BackPageCommand { get; }

        private string licensePlateNow;
        public string LicensePlateNow
        {
            get => licensePlateNow;
            set => SetProperty(ref licensePlateNow, value);
        }

        private string licensePlateNew;
        public string LicensePlateNew
        {
            get => licensePlateNew;
            set => SetProperty(ref licensePlateNew, value);
        }

        /// <summary>The notice shown once the request is sent.</summary>
        private bool iNotificationView;
        public bool INotificationView
        {
            get => iNotificationView;
            set => SetProperty(ref iNotificationView, value);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = MobileResource.Get("SupportClient_Label_TextChangePlates");
            // If the parameter is absent, vehicle stays null and Send shows the "select a vehicle"
            // error.
            if (parameters.TryGetValue("VehicleRoute", out Vehicle route))
            {
                vehicle = route;
                LicensePlateNow = route.VehiclePlate;
            }
        }

        private async System.Threading.Tasks.Task Send()
        {
            // A vehicle whose ID is 0 counts the same as no vehicle.
            if (vehicle == null || vehicle.VehicleId == 0)
            {
                DisplayMessage.ShowMessageError(MobileResource.InsuranceInfor_Message_Select_Vehicle, 5000);
                return;
            }
            // A plate made only of whitespace is rejected; otherwise the plate is trimmed before
            // it is used in the request and the description.
            if (string.IsNullOrWhiteSpace(LicensePlateNew))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập biển kiểm soát mới", 5000);
                return;
            }
            // The HUDService object lives for the whole request and is disposed when the block
            // ends, even on an exception.
            using (new HUDService())
            {
                // When the current company has an FK_CompanyID above 0, the company's UserId is
                // sent; otherwise the signed-in user's ID is sent. A null company makes the
                // comparison false, so the user's ID is used.
                var response = await supportService.SendSupportRequest(new SupportRequestRequest
                {
                    UserID = Settings.CurrentCompany?.FK_CompanyID > 0 ? Settings.CurrentCompany.UserId : UserInfo.UserId,
                    CompanyID = CurrentComanyID,
                    ListVehicle = new List<VehicleInfo> { new VehicleInfo { VehicleID = vehicle.VehicleId, VehiclePlate = vehicle.VehiclePlate, VehiclePlateReplace = LicensePlateNew.Trim() } },
                    UserName = UserInfo.UserName,
                    FullName = UserInfo.FullName,
                    MobileNumber = UserInfo.PhoneNumber,
                    XnCode = CurrentXNCode,
                    Code = SupportCategoryEnum.DoiBien.ToDescription(),
                    Description = $"{MobileResource.Get("SupportClient_Label_TextChangePlates")}: {vehicle.VehiclePlate} - {LicensePlateNew.Trim()}",
                    Source = "APP",
                    PartnerType = (int)App.AppType,
                    SystemType = "GPS"
                });
                // A null response counts as a failure.
                if (response?.IsSuccess == true)
                {
                    INotificationView = true;
                }
                else
                {
                    // The server's message is shown if it has one; otherwise a fixed text is
                    // shown.
                    DisplayMessage.ShowMessageError(string.IsNullOrEmpty(response?.Message) ? "Gửi yêu cầu thất bại" : response.Message, 5000);
                }
            }
        }
    }
}
