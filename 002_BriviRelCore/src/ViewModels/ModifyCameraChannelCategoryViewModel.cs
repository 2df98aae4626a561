/*
 * Adds or edits one camera channel category, and which one it does depends on whether the passed
 * category already has an ID. Initialize takes the "CameraChannelCategory" parameter. An ID of
 * Guid.Empty means a new category, and any other ID means an edit. IsUpdate exposes that choice
 * for binding. Saving validates the code and name, calls the add or edit service method and, on
 * success, goes back with "IsReloadCameraChannelCategory" set to true. A duplicate or any other
 * failure keeps the page open and shows an error.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using BriviRel.Entities;
using System.Linq;
using BriviRel.Service;
using BriviRel.Entities.Enums;

namespace BriviRel.Core.ViewModels
{
    public class ModifyCameraChannelCategoryViewModel : ViewModelBase
    {
        #region Ctor

        private readonly IChangeCameraChannelService _changeCameraChannelService;

        public ModifyCameraChannelCategoryViewModel(INavigationService navigationService, IChangeCameraChannelService changeCameraChannelService) : base(navigationService)
        {
            _changeCameraChannelService = changeCameraChannelService;

            SaveCameraChannelCategoryCommand = new DelegateCommand(SaveCameraChannelCategory);
        }

        #endregion Ctor

        #region Private Field
        private bool isUpdate;
        /// <summary>
        /// Starts as an empty instance, so without a parameter its ID stays Guid.Empty and a save
        /// goes through the add branch.
        /// </summary>
        private CameraChannelCategoryResponse selectedCameraChannelCategory = new CameraChannelCategoryResponse();
        #endregion Private Field

        #region Overrides

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey("CameraChannelCategory") && parameters.TryGetValue("CameraChannelCategory", out CameraChannelCategoryResponse cameraChannelCategory))
            {
                SelectedCameraChannelCategory = cameraChannelCategory;

                // Guid.Empty marks a category that has not been created yet, so IsUpdate is false
                // only in that case.
                IsUpdate = SelectedCameraChannelCategory.ChannelCategoryID != Guid.Empty;
            }
        }

        #endregion Overrides

        #region Public Properties

        public CameraChannelCategoryResponse SelectedCameraChannelCategory
        {
            get => selectedCameraChannelCategory;
            set => SetProperty(ref selectedCameraChannelCategory, value);
        }

        public bool IsUpdate
        {
            get => isUpdate;
            set => SetProperty(ref isUpdate, value);
        }

        #endregion Public Properties

        #region Commands

        public DelegateCommand SaveCameraChannelCategoryCommand { get; set; }

        #endregion Commands

        /// <summary>
        /// The HUD covers validation, the service call and the back navigation, and it is removed
        /// when the using block ends.
        /// </summary>
        private void SaveCameraChannelCategory()
        {
            SafeExecute(async () =>
            {
                using (new HUDService())
                {
                    if (Validate())
                    {
                        // Prepared once for both branches, but used only when the result is
                        // Success.
                        NavigationParameters param = new NavigationParameters
                        {
                            { "IsReloadCameraChannelCategory", true },
                        };

                        // Uses the same Guid.Empty test as IsUpdate, but reads the ID again at
                        // save time.
                        if (SelectedCameraChannelCategory.ChannelCategoryID == Guid.Empty)//add
                        {
                            AddCameraChannelCategoryRequest request = new AddCameraChannelCategoryRequest
                            {
                                ChannelCategoryCode = SelectedCameraChannelCategory.Code,
                                ChannelCategoryName = SelectedCameraChannelCategory.Name,
                                UserID = UserInfo.UserId,
                                CompanyID = CurrentComanyID,
                                LanguageID = (int)(Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                            };

                            CameraChannelCategoryResult Result = await _changeCameraChannelService.AddCameraChannelCategory(request);

                            switch (Result)
                            {
                                case CameraChannelCategoryResult.Success:
                                    // Navigates back before the success message is shown.
                                    await NavigationService.GoBackAsync(param);

                                    DisplayMessage.ShowMessageSuccess("Thêm kênh thành công");
                                    break;
                                // Duplicate covers a code or a name already in use, and the page
                                // stays open so the user can change it.
                                case CameraChannelCategoryResult.Duplicate:
                                    DisplayMessage.ShowMessageError("Tên hoặc mã kênh này đã tồn tại trên hệ thống");
                                    break;
                                // Any result other than Success or Duplicate is reported as a
                                // plain failure.
                                default:
                                    DisplayMessage.ShowMessageError("Thêm kênh thất bại");
                                    break;
                            }
                        }
                        else //edit
                        {
                            EditCameraChannelCategoryRequest request = new EditCameraChannelCategoryRequest
                            {
                                ChannelID = SelectedCameraChannelCategory.ChannelCategoryID,
                                UserID = UserInfo.UserId,
                                CompanyID = CurrentComanyID,
                                ChannelName = SelectedCameraChannelCategory.Name,
                                ChannelCode = SelectedCameraChannelCategory.Code,
                                LanguageID = (int)(Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)
                            };

                            // Same result handling as the add branch, with the messages for
                            // editing.
                            CameraChannelCategoryResult Result = await _changeCameraChannelService.EditCameraChannelCategory(request);

                            switch (Result)
                            {
                                case CameraChannelCategoryResult.Success:
                                    await NavigationService.GoBackAsync(param);

                                    DisplayMessage.ShowMessageSuccess("Sửa kênh thành công");
                                    break;
                                case CameraChannelCategoryResult.Duplicate:
                                    DisplayMessage.ShowMessageError("Tên hoặc mã kênh này đã tồn tại trên hệ thống");
                                    break;
                                default:
                                    DisplayMessage.ShowMessageError("Sửa kênh thất bại");
                                    break;
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Checks run in this order: code empty, code characters, name empty, name characters. Only
        /// the first failure is shown.
        /// </summary>
        private bool Validate()
        {
            // IsNullOrEmpty lets a code made only of spaces pass this check.
            if (string.IsNullOrEmpty(SelectedCameraChannelCategory.Code))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập mã kênh");
                return false;
            }

            // Runs only after the null check above, so the Contains calls in CheckDangerousChar
            // always get a non-null string.
            if (CheckDangerousChar(SelectedCameraChannelCategory.Code))
            {
                DisplayMessage.ShowMessageError("Mã kênh không được chứa các kí tự ['\"<>/&]");
                return false;
            }

            if (string.IsNullOrEmpty(SelectedCameraChannelCategory.Name))
            {
                DisplayMessage.ShowMessageError("Vui lòng nhập tên kênh");
                return false;
            }

            if (CheckDangerousChar(SelectedCameraChannelCategory.Name))
            {
                DisplayMessage.ShowMessageError("Tên kênh không được chứa các kí tự ['\"<>/&]");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any listed character appears. The source string includes the
        /// square brackets themselves, so '[' and ']' are rejected along with the others. Example:
        /// "A/B" returns true and "AB1" returns false.
        /// </summary>
        private bool CheckDangerousChar(string str)
        {
            char[] listKeyword = "['\"<>/&]".ToCharArray();

            foreach (var keyword in listKeyword)
            {
                if (str.Contains(keyword))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
