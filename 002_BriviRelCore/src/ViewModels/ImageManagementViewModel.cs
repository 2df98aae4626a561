/*
 * Keeps a list of photo file paths that the user adds from the camera or the gallery, can open one
 * at a time in a photo browser, and can delete after confirming. The constructor binds three
 * commands to private handlers, and each handler runs inside SafeExecute from the base class.
 * Adding a photo first checks camera and photo permissions, then shows an action sheet, then
 * passes the picked file to LoadPhotoAsync, which appends its path while under
 * MaxPhotoRequireForDelivery. Adding and deleting both adjust CurrentCountImage and recompute
 * IsShowSelectImageBtn, so the select button hides once the count reaches the limit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BriviRel.Core.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    public class ImageManagementViewModel : ViewModelBase
    {
        /// <summary>
        /// Full file paths of the chosen photos; because it is an ObservableCollection, bound views
        /// see each Add and Remove without the property itself being reassigned.
        /// </summary>
        private ObservableCollection<string> _listPhotoPath = new ObservableCollection<string>();
        /// <summary>
        /// Incremented on each accepted photo and decremented on each confirmed delete; this
        /// counter, not ListPhotoPath.Count, is what IsShowSelectImageBtn is computed from.
        /// </summary>
        public int CurrentCountImage;
        /// <summary>
        /// Starts true because the list starts empty, which is below any positive limit.
        /// </summary>
        private bool _isShowSelectImageBtn = true;


        public ImageManagementViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            SelectImageCommand = new DelegateCommand(SelectImage);
            DeleteImageCommand = new DelegateCommand<object>(DeleteImage);
            ViewImageCommand = new DelegateCommand<object>(ViewImage);
        }


        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
        }


        public ObservableCollection<string> ListPhotoPath
        {
            get => _listPhotoPath;
            set => SetProperty(ref _listPhotoPath, value);
        }

        public bool IsShowSelectImageBtn
        {
            get => _isShowSelectImageBtn;
            set => SetProperty(ref _isShowSelectImageBtn, value);
        }


        public DelegateCommand SelectImageCommand { get; set; }
        public DelegateCommand<object> DeleteImageCommand { get; set; }
        public DelegateCommand<object> ViewImageCommand { get; set; }


        /// <summary>
        /// Acts only when the command parameter is a path string; null or any other type does
        /// nothing. The path is wrapped in a one-item Photo list, and on Android the browser's
        /// action button closes it, while on other platforms no action handler is set.
        /// </summary>
        private void ViewImage(object obj)
        {
            SafeExecute(() =>
            {
                if (obj != null)
                {
                    if (obj is string item)
                    {
                        var data = new List<Photo> {new Photo {URL = item}};
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            var photoBrowser = new PhotoBrowser
                            {
                                Photos = data,
                                ActionButtonPressed = (index) => { PhotoBrowser.Close(); },
                                EnableGrid = true
                            };
                            photoBrowser.Show();
                            return;
                        }
                        else
                        {
                            var photoBrowser = new PhotoBrowser
                            {
                                Photos = data,
                                ActionButtonPressed = null,
                                EnableGrid = true
                            };
                            photoBrowser.Show();
                        }
                    }
                }
            });
        }


        /// <summary>
        /// If either permission is denied the handler returns with no dialog. Choosing cancel or
        /// dismissing the sheet leaves result null.
        /// </summary>
        private void SelectImage()
        {
            SafeExecute(async () =>
            {
                var isPermission = await CheckPermission();
                if (!isPermission)
                {
                    return;
                }
                else
                {
                    var selected = await PageDialog.DisplayActionSheetAsync("Chọn nguồn ảnh", Resources.MobileResource.Common_Button_Cancel, null, "Chụp ảnh", "Ảnh từ thư viện");
                    Xamarin.Essentials.FileResult result = null;
                    if (selected != null && selected != Resources.MobileResource.Common_Button_Cancel)
                    {
                        if (selected == "Chụp ảnh")
                        {
                            result = await Xamarin.Essentials.MediaPicker.CapturePhotoAsync();
                        }
                        else if (selected == "Ảnh từ thư viện")
                        {
                            result = await Xamarin.Essentials.MediaPicker.PickPhotoAsync();
                        }
                    }

                    // Called without await because LoadPhotoAsync is synchronous; a null result
                    // from cancel or a dismissed picker is dropped there.
                    LoadPhotoAsync(result);
                }
            });
        }


        /// <summary>
        /// Appends only while the list holds fewer paths than MaxPhotoRequireForDelivery, so extra
        /// picks are silently ignored. For example, with a limit of 3 and two paths stored, a third
        /// pick is added, the counter becomes 3 and 3 &lt; 3 is false, so the select button hides.
        /// </summary>
        private void LoadPhotoAsync(Xamarin.Essentials.FileResult photo)
        {
            if (photo == null)
            {
                return;
            }

            if (ListPhotoPath.Count < MobileSettingHelper.MaxPhotoRequireForDelivery)
            {
                var path = photo.FullPath;
                ListPhotoPath.Add(path);
                CurrentCountImage++;
                IsShowSelectImageBtn = (CurrentCountImage < MobileSettingHelper.MaxPhotoRequireForDelivery);
            }
        }

        /// <summary>
        /// Asks for confirmation first; Remove drops the first entry equal to the given path, and
        /// the counter and button flag are updated only when the user confirms.
        /// </summary>
        private void DeleteImage(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj != null)
                {
                    if (obj is string selected)
                    {
                        var result = await PageDialog.DisplayAlertAsync("Xác nhận xóa ảnh", "Bạn chắc chắn muốn xóa ảnh này?",
                            Resources.MobileResource.Common_Button_OK, Resources.MobileResource.Common_Button_Cancel);
                        if (result)
                        {
                            ListPhotoPath.Remove(selected);
                            CurrentCountImage--;
                            IsShowSelectImageBtn = (CurrentCountImage < MobileSettingHelper.MaxPhotoRequireForDelivery);
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Awaits the camera check and then the photo check in sequence, and returns true only when
        /// both are granted.
        /// </summary>
        private async Task<bool> CheckPermission()
        {
            var isCameraPermission = await PermissionHelper.CheckCameraPermissions();
            var isPhotoPermission = await PermissionHelper.CheckPhotoPermissions();
            if (isCameraPermission && isPhotoPermission)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
