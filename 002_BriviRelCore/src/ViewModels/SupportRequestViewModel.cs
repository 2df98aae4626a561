/*
 * Collects the vehicles, contact details, note and photos for a support request and sends them to
 * the support service. Initialize takes the category and the answer text from
 * SupportDetailViewModel, and OnNavigatedTo receives the vehicles chosen on a selection page, as a
 * list or as one vehicle. SendSupportRequest runs Validate, asks for confirmation, builds a
 * SupportRequestRequest from this state and the inherited photo paths, and then navigates back.
 * Validate checks fields in a fixed order and stops at the first failure with an error message.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// ListPhotoPath, used for the images, is not declared here and comes through the base class.
    /// </summary>
    public class SupportRequestViewModel : SupportIssueImageViewModel
    {
        private readonly ISupportIssueService _supportService;

        public SupportRequestViewModel(INavigationService navigationService, ISupportIssueService supportService) : base(navigationService)
        {
            _supportService = supportService;

            SelectSupportVehicleCommand = new DelegateCommand(SelectSupportVehicle);

            SendSupportRequestCommand = new DelegateCommand(SendSupportRequest);
        }

        /// <summary>
        /// FullName and PhoneNumber are filled from UserInfo whether or not the parameters were
        /// present, and the user can still edit them.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // All three keys must be present with the right types; if any one is missing,
            // category, answer text and IsFromMainPage all keep their defaults.
            if (parameters.ContainsKey("Support") && parameters.TryGetValue("Support", out SupportCategoryResponse support)
                && parameters.ContainsKey("SupportDetail") && parameters.TryGetValue("SupportDetail", out string SupportAnswer)
                && parameters.ContainsKey("IsFromMainPage") && parameters.TryGetValue("IsFromMainPage", out bool isFromMainPage))
            {
                SelectedSupportCategory = support;
                Title = SelectedSupportCategory.IsChangePlate ? "Đổi biển" : "Gửi yêu cầu hỗ trợ";
                ListSupportAnswer = SupportAnswer;
                IsFromMainPage = isFromMainPage;
                // Only the category with code "NC4G" gets a warning text, and the brand name in it
                // depends on App.AppType.
                if (support.Code == "NC4G")
                {
                    var brandName = App.AppType == AppType.DRALAVO ? "Contoso" : "Northwind Tracking";
                    WarningUserText = "YÊU CẦU NÂNG CẤP THIẾT BỊ GSHT LÊN 4G\n\nĐể đảm báo thiết bị GSHT hoạt động ổn định, không gián đoạn khi cắt sóng 2G, " + brandName + " hỗ trợ quý khách nâng cấp lên thiết bị sử dụng sóng 4G\nQuý khách vui lòng nhập thông tin để gửi yêu cầu nâng cấp";
                }
            }

            FullName = UserInfo.FullName;
            PhoneNumber = UserInfo.PhoneNumber;
        }

        /// <summary>
        /// Both selection pages return their choice under "Vehicle". The list form replaces the
        /// selection, and the single form leaves exactly one vehicle.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A typed TryGetValue fails when the stored value is not a List<VehicleOnline>, so a
            // single vehicle falls through to the next branch.
            if (parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out List<VehicleOnline> vehicleList))
            {
                ListSelectedVehicle = vehicleList;
                // Joins the codes with ", ", so two vehicles with codes "X1" and "X2" show as "X1,
                // X2".
                ListSelectedVehiclePrivateCode = string.Join(", ", ListSelectedVehicle.Select(x => x.PrivateCode).ToList());
                ListSelectedVehicleVehiclePlate = string.Join(", ", ListSelectedVehicle.Select(x => x.VehiclePlate).ToList());
            }
            else if (parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out VehicleOnline vehicle))
            {
                ListSelectedVehicle.Clear();
                ListSelectedVehicle.Add(vehicle);
                ListSelectedVehiclePrivateCode = string.Join(", ", ListSelectedVehicle.Select(x => x.PrivateCode).ToList());
                ListSelectedVehicleVehiclePlate = string.Join(", ", ListSelectedVehicle.Select(x => x.VehiclePlate).ToList());
            }


        }

        SupportCategoryResponse selectedSupportCategory = new SupportCategoryResponse();
        public SupportCategoryResponse SelectedSupportCategory
        {
            get { return selectedSupportCategory; }
            set { SetProperty(ref selectedSupportCategory, value); }
        }
        /// <summary>
        /// Holds the vehicles that are sent and counted by Validate. It is handed to the
        /// multi-select page, and the list branch of OnNavigatedTo replaces it.
        /// </summary>
        List<VehicleOnline> ListSelectedVehicle = new List<VehicleOnline>();

        /// <summary>
        /// Answer text from the detail page; it is appended in brackets to the user's note when
        /// sending.
        /// </summary>
        string ListSupportAnswer;

        string listSelectedVehiclePrivateCode;
        public string ListSelectedVehiclePrivateCode
        {
            get { return listSelectedVehiclePrivateCode; }
            set { SetProperty(ref listSelectedVehiclePrivateCode, value); }
        }

        /// <summary>
        /// Gets joined plates in OnNavigatedTo but is a plain field, so no binding can see it.
        /// </summary>
        string ListSelectedVehicleVehiclePlate;

        string description;
        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        string vehiclePlateReplace;
        public string VehiclePlateReplace
        {
            get { return vehiclePlateReplace; }
            set { SetProperty(ref vehiclePlateReplace, value); }
        }

        string phoneNumber;
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }

        

        string fullName;
        public string FullName
        {
            get { return fullName; }
            set { SetProperty(ref fullName, value); }
        }

        bool isFromMainPage;
        public bool IsFromMainPage
        {
            get { return isFromMainPage; }
            set { SetProperty(ref isFromMainPage, value); }
        }

        string _warningUserText;
        public string WarningUserText
        {
            get { return _warningUserText; }
            set { SetProperty(ref _warningUserText, value); }
        }

        public DelegateCommand SelectSupportVehicleCommand { get; set; }

        public DelegateCommand SendSupportRequestCommand { get; set; }

        /// <summary>
        /// Change-plate categories use the single-vehicle page with no parameters. Others use the
        /// multi-vehicle page, which gets the category and the current selection. Both open modally
        /// with animation.
        /// </summary>
        private void SelectSupportVehicle()
        {
            SafeExecute(async () =>
            {
                if (SelectedSupportCategory.IsChangePlate)
                {
                    await NavigationService.NavigateAsync("NavigationPage/SupportSelectVehiclePage", null, true, true);
                }
                else
                {
                    var para = new NavigationParameters
                    {
                        { "Support", SelectedSupportCategory },
                        { "Vehicle", ListSelectedVehicle }
                    };

                    await NavigationService.NavigateAsync("NavigationPage/SupportSelectMultiVehiclePage", para, true, true);
                }
            });
        }

        /// <summary>
        /// Nothing is sent unless Validate passes and the user confirms the phone-number dialog.
        /// The HUDService scope covers image conversion, the request and the navigation after it.
        /// </summary>
        private void SendSupportRequest()
        {
            SafeExecute(async () =>
            {
                if (Validate())
                {
                    var confirm = await PageDialog.DisplayAlertAsync(MobileResource.SupportClient_Notification_Header_ConfirmPhoneNumber, MobileResource.SupportClient_Notification_Body_ConfirmPhoneNumber, MobileResource.SupportClient_Text_Yes, MobileResource.SupportClient_Text_No);

                    if (confirm)
                    {
                        using (new HUDService())
                        {
                            // Images are resized and encoded one by one in the order of
                            // ListPhotoPath.
                            List<string> base64List = new List<string>();
                            foreach (var photoPath in ListPhotoPath)
                            {
                                string base64Img = ImageHelper.ResizeImageToBase64(photoPath);

                                base64List.Add(base64Img);
                            }

                            // When a current company with FK_CompanyID greater than 0 is set, the
                            // request is sent under that company's UserId instead of the logged-in
                            // user's.
                            System.Guid userId = UserInfo.UserId;
                            if (Settings.CurrentCompany != null && Settings.CurrentCompany.FK_CompanyID > 0)
                            {
                                userId = Settings.CurrentCompany.UserId;
                            }

                            // A note "No signal" with answers "Q: A" becomes "No signal (Q: A )",
                            // and empty answers still leave " ( )".
                            string issueDescription = Description + " (" + ListSupportAnswer + " )";

                            List<VehicleInfo> infoVehicle = new List<VehicleInfo>();
                            foreach (var item in ListSelectedVehicle)
                            {
                                // Every vehicle gets the same whole VehiclePlateReplace text, so
                                // for two vehicles both carry the full comma-separated string.
                                infoVehicle.Add(
                                    new VehicleInfo
                                    {
                                        VehicleID = item.VehicleId,
                                        VehiclePlate = item.VehiclePlate,
                                        VehiclePlateReplace = VehiclePlateReplace
                                    });
                            }

                            // Source, SystemType and PartnerType are fixed for requests from this
                            // screen.
                            var request = new SupportRequestRequest
                            {
                                UserID = userId,
                                CompanyID = CurrentComanyID,
                                ListVehicle = infoVehicle,
                                UserName = UserInfo.UserName,
                                ListImageBase64 = base64List,
                                FullName = FullName,
                                MobileNumber = PhoneNumber,
                                XnCode = CurrentXNCode,
                                Code = SelectedSupportCategory.Code,
                                Description = issueDescription,
                                Source = "APP",
                                PartnerType = (int)App.AppType,
                                SystemType = "GPS"
                            };

                            var response = await _supportService.SendSupportRequest(request);
                            if (response != null && response.IsSuccess)
                            {
                                // Coming from the main page only pops this page. Coming from the
                                // detail flow returns to the root with IsReloadIssue so the root
                                // can reload its list.
                                if (IsFromMainPage)
                                {
                                    await NavigationService.GoBackAsync();
                                }
                                else
                                {

                                    var para = new NavigationParameters
                                    {
                                        { "IsReloadIssue", true }
                                    };

                                    await NavigationService.GoBackToRootAsync(para);
                                }



                                // The success message is shown after navigation has finished.
                                DisplayMessage.ShowMessageSuccess("Gửi yêu cầu hỗ trợ thành công", 5000);
                            }
                            else
                            {
                                // A null response or one without a message gets a generic failure
                                // text instead of the server's.
                                if (response == null || string.IsNullOrEmpty(response.Message))
                                {
                                    DisplayMessage.ShowMessageError("Gửi yêu cầu hỗ trợ thất bại", 5000);
                                }
                                else if (response.MessageID == 128)
                                {
                                    // For MessageID 128 the server message gets an extra request
                                    // to check the licence plate.
                                    DisplayMessage.ShowMessageError(response.Message + ", Vui lòng kiểm tra lại biển kiểm soát", 5000);
                                }
                                else
                                {
                                    DisplayMessage.ShowMessageError(response.Message, 5000);
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Checks vehicles, full name, phone number, note and, for the DoiBien category, the
        /// replacement plates, and returns false at the first that fails.
        /// </summary>
        private bool Validate()
        {
            if (ListSelectedVehicle == null || ListSelectedVehicle.Count == 0)
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn phương tiện", 5000);
                return false;
            }

            if (string.IsNullOrEmpty(FullName))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập họ tên", 5000);
                return false;
            }

            if (string.IsNullOrEmpty(PhoneNumber))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập số điện thoại", 5000);
                return false;
            }

            if (string.IsNullOrEmpty(Description))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập ghi chú", 5000);
                return false;
            }

            // The replacement-plate checks apply only to DoiBien, compared by code and not by
            // IsChangePlate.
            if (string.IsNullOrEmpty(VehiclePlateReplace) && SelectedSupportCategory.Code == SupportCategoryEnum.DoiBien.ToDescription())
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập biển kiểm soát mới", 5000);
                return false;
            }
            else if (!string.IsNullOrEmpty(VehiclePlateReplace) && SelectedSupportCategory.Code == SupportCategoryEnum.DoiBien.ToDescription())
            {
                // Counts comma-separated entries. With two vehicles, "51A-1" gives one entry and
                // fails, and extra entries beyond the vehicle count pass.
                if ((VehiclePlateReplace.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Count()) < ListSelectedVehicle.Count)
                {
                    DisplayMessage.ShowMessageError("Vui lòng nhập đầy đủ biển kiểm soát thay thế theo thứ tự xe đã chọn, phân cách bởi dấu phẩy", 5000);
                    return false;
                }
            }

            return true;
        }

    }
}
