/*
 * Lets the user set a channel category and image and video flags for each camera channel of one
 * vehicle, then save, reset or copy that setup. Arriving with a "Vehicle" parameter loads that
 * vehicle's channel list through the service. Arriving with "CameraChannelCategory" and
 * "VehicleCameraConfig" writes the picked category into the matching channel of the list already
 * loaded, so a vehicle must be loaded first. ListVehicleCameraConfig is the shared state: category
 * updates and toggles edit its rows in place, and after each change the button flags are
 * recomputed from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Every command handler runs inside SafeExecute, and the list load runs through
    /// RunOnBackground, both from ViewModelBase.
    /// </summary>
    public class ChangeCameraChannelViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Service used to load, save and reset the vehicle's camera channel configuration.
        /// </summary>
        private readonly IChangeCameraChannelService _changeCameraChannelService;

        /// <summary>
        /// Bound flag for the save button, written only by CalculateSaveButonStatus.
        /// </summary>
        private bool isEnabledActionButton;
        /// <summary>
        /// Bound flag for the copy button, written only by CalculateCopyButonStatus.
        /// </summary>
        private bool isShowCopyButton;

        /// <summary>
        /// Starts as a fresh instance rather than null, so SelectedVehicle.VehicleId can be read
        /// before any vehicle has been passed in.
        /// </summary>
        private VehicleOnline selectedVehicle = new VehicleOnline();
        /// <summary>
        /// Replaced as a whole by GetListVehicleCameraConfig, while the update, toggle and
        /// validation helpers read and edit its ListConfig rows.
        /// </summary>
        private VehicleCameraConfigResponse listVehicleCameraConfig = new VehicleCameraConfigResponse();

        #endregion Fields

        #region Contructors

        public ChangeCameraChannelViewModel(INavigationService navigationService, IChangeCameraChannelService changeCameraChannelService) : base(navigationService)
        {
            _changeCameraChannelService = changeCameraChannelService;

            // The commands typed with object receive the CameraConfig row they act on, and the
            // rest take no parameter.
            SelectSupportVehicleCommand = new DelegateCommand(SelectSupportVehicle);
            SaveVehicleCameraConfigCommand = new DelegateCommand(SaveVehicleCameraConfig);
            SelectCameraChannelCategoryCommand = new DelegateCommand<object>(SelectCameraChannelCategory);
            CheckImageCommand = new DelegateCommand<object>(CheckImage);
            CheckVideoCommand = new DelegateCommand<object>(CheckVideo);
            PushCopyVehicleCameraConfigPageCommand = new DelegateCommand(PushCopyVehicleCameraConfigPage);
            ResetVehicleCameraConfigCommand = new DelegateCommand(ResetVehicleCameraConfig);
        }

        #endregion Contructors

        #region Overrides

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            Title = "Đổi kênh camera";
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // TryGetValue also checks the stored type, so a "Vehicle" entry that is not a
            // VehicleOnline skips this branch and the next one is tried instead.
            if (parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out VehicleOnline Vehicle))
            {
                SelectedVehicle = Vehicle;

                GetListVehicleCameraConfig();
            }
            else if (parameters.ContainsKey("CameraChannelCategory") && parameters.ContainsKey("VehicleCameraConfig"))
            {
                // Both values must be present and of the expected types, or the navigation is
                // ignored.
                if (parameters.TryGetValue("CameraChannelCategory", out CameraChannelCategoryResponse CameraChannelCategory)
                    && parameters.TryGetValue("VehicleCameraConfig", out CameraConfig VehicleCameraConfig))
                {
                    // Only the category fields of the matching loaded row change, while its image
                    // and video flags stay as they were.
                    UpdateCameraChannelCategory(CameraChannelCategory, VehicleCameraConfig);
                }
            }
        }

        #endregion Overrides

        #region Public properties

        public VehicleOnline SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        public bool IsEnabledActionButton
        {
            get => isEnabledActionButton;
            set => SetProperty(ref isEnabledActionButton, value);
        }

        public bool IsShowCopyButton
        {
            get => isShowCopyButton;
            set => SetProperty(ref isShowCopyButton, value);
        }

        public VehicleCameraConfigResponse ListVehicleCameraConfig
        {
            get => listVehicleCameraConfig;
            set => SetProperty(ref listVehicleCameraConfig, value);
        }

        #endregion Public properties

        #region Commands

        public DelegateCommand SelectSupportVehicleCommand { get; set; }
        public DelegateCommand ResetVehicleCameraConfigCommand { get; set; }
        public DelegateCommand SaveVehicleCameraConfigCommand { get; set; }
        public DelegateCommand<object> SelectCameraChannelCategoryCommand { get; set; }
        public DelegateCommand<object> CheckImageCommand { get; set; }
        public DelegateCommand<object> CheckVideoCommand { get; set; }
        public DelegateCommand PushCopyVehicleCameraConfigPageCommand { get; set; }

        #endregion Commands

        #region Private helpers

        /// <summary>
        /// Runs after a confirmation dialog and, on success, reloads the list so the screen shows
        /// the settings returned by the server.
        /// </summary>
        private void ResetVehicleCameraConfig()
        {
            SafeExecute(async () =>
            {
                bool ShowMessage = await PageDialog.DisplayAlertAsync("Xác nhận xóa",
                                                                      "Bạn chắc chắn muốn đặt phương tiện này về cài đặt mặc định?",
                                                                      MobileResource.Common_Button_OK,
                                                                      MobileResource.Common_Button_Cancel);

                // Choosing Cancel returns false, so no request is sent and the list is not
                // touched.
                if (ShowMessage)
                {
                    DeleteVehicleCameraConfigRequest request = new DeleteVehicleCameraConfigRequest
                    {
                        VehicleId = SelectedVehicle.VehicleId,
                        CompanyID = CurrentComanyID,
                        XNCode = CurrentXNCode,
                        UserID = UserInfo.UserId
                    };

                    // On failure only an error is shown, and the local list keeps any unsaved
                    // edits.
                    bool IsSuccess = await _changeCameraChannelService.ResetVehicleCameraConfig(request);

                    if (IsSuccess)
                    {
                        GetListVehicleCameraConfig();

                        DisplayMessage.ShowMessageSuccess("Đặt lại cấu hình phương tiện thành công");
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Đặt lại cấu hình phương tiện thất bại");
                    }
                }
            });
        }

        /// <summary>
        /// Finds the target row by Channel number, not by reference. For example, a returned config
        /// with Channel 2 updates whichever loaded row has Channel 2.
        /// </summary>
        private void UpdateCameraChannelCategory(CameraChannelCategoryResponse SelectedCameraChannelCategory, CameraConfig SelectedVehicleCameraConfig)
        {
            CameraConfig VehicleCameraConfig = ListVehicleCameraConfig.ListConfig.FirstOrDefault(x => x.Channel == SelectedVehicleCameraConfig.Channel);

            // When no loaded row has that channel, the call does nothing and the save button keeps
            // its state.
            if (VehicleCameraConfig != null)
            {
                VehicleCameraConfig.ChannelCategoryID = SelectedCameraChannelCategory.ChannelCategoryID;
                VehicleCameraConfig.ChannelCategoryName = SelectedCameraChannelCategory.Name;

                CalculateSaveButonStatus();
            }
        }

        /// <summary>
        /// The first lambda builds the request and fetches the data in the background. The second
        /// lambda receives the result and updates the bound state.
        /// </summary>
        private void GetListVehicleCameraConfig()
        {
            RunOnBackground(async () =>
            {
                VehicleCameraConfigRequest request = new VehicleCameraConfigRequest
                {
                    VehicleId = SelectedVehicle.VehicleId,
                    CompanyID = CurrentComanyID,
                    XNCode = CurrentXNCode,
                    LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
                    AppID = (int)App.AppType
                };

                return await _changeCameraChannelService.GetListVehicleCameraConfig(request);
            }, result =>
            {
                foreach (CameraConfig item in result.ListConfig)
                {
                    // A row with a null or empty PreviewImage gets the placeholder image name, so
                    // each row has something to display.
                    item.PreviewImage = string.IsNullOrEmpty(item.PreviewImage) ? "avatar_default.png" : item.PreviewImage;
                }

                // Rows are put in ascending Channel order, so channels returned as 3, 1, 2 are
                // shown as 1, 2, 3.
                result.ListConfig = result.ListConfig.OrderBy(x => x.Channel).ToList();

                // The result is assigned only after it is cleaned and sorted, so the binding
                // raises one change for the finished list.
                ListVehicleCameraConfig = result;

                CalculateCopyButonStatus();
                CalculateSaveButonStatus();
            });
        }

        /// <summary>
        /// Checks the permission first, then runs Validate. The HUD wraps only the building of the
        /// request and the service call.
        /// </summary>
        private void SaveVehicleCameraConfig()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision((int)PermissionKeyNew.CAMERA_UPDATE_CONFIG))
                {
                    if (Validate())
                    {
                        using (new HUDService())
                        {
                            List<VehicleCameraConfig> SaveListVehicleCameraConfig = new List<VehicleCameraConfig>();

                            // Only Channel, ChannelCategoryID, IsImage and IsVideo are sent for
                            // each row, so names and preview images stay local.
                            foreach (CameraConfig item in ListVehicleCameraConfig.ListConfig)
                            {
                                SaveListVehicleCameraConfig.Add(new VehicleCameraConfig
                                {
                                    Channel = item.Channel,
                                    ChannelCategoryID = item.ChannelCategoryID,
                                    IsImage = item.IsImage,
                                    IsVideo = item.IsVideo
                                });
                            }

                            AddVehicleCameraConfigRequest request = new AddVehicleCameraConfigRequest
                            {
                                VehicleId = SelectedVehicle.VehicleId,
                                CompanyID = CurrentComanyID,
                                XNCode = CurrentXNCode,
                                UserID = UserInfo.UserId,
                                ListConfig = SaveListVehicleCameraConfig
                            };

                            bool IsSuccess = await _changeCameraChannelService.SaveVehicleCameraConfig(request);

                            if (IsSuccess)
                            {
                                // On success only the copy button flag is recomputed, because the
                                // save button state does not depend on whether the data was saved.
                                CalculateCopyButonStatus();

                                DisplayMessage.ShowMessageSuccess("Lưu cấu hình phương tiện thành công");
                            }
                            else
                            {
                                DisplayMessage.ShowMessageError("Lưu cấu hình phương tiện thất bại");
                            }
                        }
                    }
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền sửa cấu hình phương tiện");
                }
            });
        }

        /// <summary>
        /// Passes the tapped row under "VehicleCameraConfig", the same key that the second branch
        /// of OnNavigatedTo reads.
        /// </summary>
        private void SelectCameraChannelCategory(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj != null)
                {
                    // A parameter that is not a CameraConfig becomes null through the as-cast and
                    // is ignored without a message.
                    CameraConfig SelectedVehicleCameraConfig = obj as CameraConfig;

                    if (SelectedVehicleCameraConfig != null)
                    {
                        if (CheckPermision((int)PermissionKeyNew.CAMERA_VIEW))
                        {
                            NavigationParameters param = new NavigationParameters
                            {
                                { "VehicleCameraConfig", SelectedVehicleCameraConfig },
                            };

                            await NavigationService.NavigateAsync("NavigationPage/SelectCameraChannelCategoryPage", param);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageError("Bạn không có quyền xem kênh");
                        }
                    }
                }
            });
        }

        private void SelectSupportVehicle()
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("NavigationPage/SelectVehiclePage");
            });
        }

        /// <summary>
        /// Sends the current vehicle to the multi-vehicle page under the same "Vehicle" key that
        /// OnNavigatedTo reads.
        /// </summary>
        private void PushCopyVehicleCameraConfigPage()
        {
            SafeExecute(async () =>
            {
                NavigationParameters param = new NavigationParameters
                {
                    { "Vehicle", SelectedVehicle }
                };

                await NavigationService.NavigateAsync("NavigationPage/SelectMultiVehiclePage", param);
            });
        }

        private void CheckImage(object obj)
        {
            SafeExecute(() =>
            {
                if (obj != null)
                {
                    CameraConfig item = obj as CameraConfig;

                    if (item != null)
                    {
                        // Flips the flag on the passed row object itself, and the save button is
                        // then recomputed from the list.
                        item.IsImage = !item.IsImage;

                        CalculateSaveButonStatus();
                    }
                }
            });
        }

        private void CheckVideo(object obj)
        {
            SafeExecute(() =>
            {
                if (obj != null)
                {
                    CameraConfig item = obj as CameraConfig;

                    if (item != null)
                    {
                        item.IsVideo = !item.IsVideo;

                        CalculateSaveButonStatus();
                    }
                }
            });
        }

        /// <summary>
        /// Điều kiện: có 1 kênh được chọn khác trạng thái mặc định
        /// </summary>
        private void CalculateSaveButonStatus()
        {
            // Enabled when any row has a category name other than string.Empty or has a flag set.
            // A null name also counts as set, since the code compares it only with string.Empty.
            // Example: rows ("", false, false) and ("", true, false) enable the button.
            IsEnabledActionButton = ListVehicleCameraConfig.ListConfig.Any(x => x.ChannelCategoryName != string.Empty || x.IsImage || x.IsVideo);
        }

        /// <summary>
        /// Điều kiện: có 1 kênh được chỉnh sửa so với danh sách mặc định
        /// </summary>
        private void CalculateCopyButonStatus()
        {
            // Uses the same test on the same list as the save button, so after a load the two
            // flags always match.
            IsShowCopyButton = ListVehicleCameraConfig.ListConfig.Any(x => x.ChannelCategoryName != string.Empty || x.IsImage || x.IsVideo);
        }

        /// <summary>
        /// Điều kiện:
        /// Số kênh xem ảnh được chọn <= số kênh xem ảnh được phép theo gói cước
        /// Số kênh xem video được chọn <= số kênh xem video được phép theo gói cước
        /// </summary>
        private bool Validate()
        {
            // Image limit is checked before video, and only the first failure is reported.
            // Example: CountImageChannel 2 with three rows marked IsImage shows the error and
            // returns false.
            if (ListVehicleCameraConfig.ListConfig.Count(x => x.IsImage) > ListVehicleCameraConfig.CountImageChannel)
            {
                DisplayMessage.ShowMessageError("Số kênh xem ảnh tối đa được phép chọn phải nhỏ hơn hoặc bằng số kênh xem ảnh của phương tiện theo gói cước");
                return false;
            }

            if (ListVehicleCameraConfig.ListConfig.Count(x => x.IsVideo) > ListVehicleCameraConfig.CountVideoChannel)
            {
                DisplayMessage.ShowMessageError("Số kênh xem video tối đa được phép chọn phải nhỏ hơn hoặc bằng số kênh xem video của phương tiện theo gói cước");
                return false;
            }

            return true;
        }

        #endregion Private helpers
    }
}
