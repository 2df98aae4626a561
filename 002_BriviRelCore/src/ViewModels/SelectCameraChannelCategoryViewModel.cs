/*
 * Shows the current company's camera channel categories. The user can filter them by name, tap one
 * to go back with it, or add, edit and delete categories. GetListCameraChannelCategory fetches the
 * list in the background and stores the unfiltered result in ListCameraChannelCategoryOrigin. It
 * then publishes a copy to the bound ListCameraChannelCategory. Search only ever filters that
 * stored copy. The list is fetched again on Initialize, after a successful delete, and whenever
 * navigation back to this page carries the reload key. Add and edit both open
 * ModifyCameraChannelCategoryPage under the same "CameraChannelCategory" parameter key.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using System.Threading;
using System.Threading.Tasks;
using System;
using BriviRel.Service;

namespace BriviRel.Core.ViewModels
{
    public class SelectCameraChannelCategoryViewModel : ViewModelBase
    {
        #region Private Members
        private readonly IChangeCameraChannelService _changeCameraChannelService;
        /// <summary>
        /// Token source for the pending debounced search; each keystroke cancels the previous one
        /// and replaces it.
        /// </summary>
        private CancellationTokenSource cts;
        /// <summary>
        /// Received in Initialize and returned unchanged on selection, so the previous page gets it
        /// back alongside the chosen category; stays an empty instance if the parameter was not
        /// supplied.
        /// </summary>
        private CameraConfig SelectedVehicleCameraConfig = new CameraConfig();
        /// <summary>
        /// Unfiltered result of the last fetch; Search filters this rather than the displayed
        /// collection, so clearing the search text restores every item.
        /// </summary>
        private List<CameraChannelCategoryResponse> ListCameraChannelCategoryOrigin = new List<CameraChannelCategoryResponse>();
        private ObservableCollection<CameraChannelCategoryResponse> listCameraChannelCategory = new ObservableCollection<CameraChannelCategoryResponse>();

        #endregion
        public SelectCameraChannelCategoryViewModel(INavigationService navigationService, IChangeCameraChannelService changeCameraChannelService) : base(navigationService)
        {
            _changeCameraChannelService = changeCameraChannelService;

            SelectCameraChannelCategoryCommand = new DelegateCommand<ItemTappedEventArgs>(SelectCameraChannelCategory);
            AddCameraChannelCategoryCommand = new DelegateCommand(AddCameraChannelCategory);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
            EditCameraChannelCategoryCommand = new DelegateCommand<object>(EditCameraChannelCategory);
            DeleteCameraChannelCategoryCommand = new DelegateCommand<object>(DeleteCameraChannelCategory);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Chọn tên kênh camera";
            // The vehicle camera config parameter is optional; without it the default empty config
            // is kept.
            if (parameters.ContainsKey("VehicleCameraConfig") && parameters.TryGetValue("VehicleCameraConfig", out CameraConfig _vehicleCameraConfig))
            {
                SelectedVehicleCameraConfig = _vehicleCameraConfig;
            }

            GetListCameraChannelCategory();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only the key's presence is checked and its value is ignored, so any navigation that
            // adds this key triggers a full re-fetch.
            if (parameters.ContainsKey(nameof(CommonConstant.IsReloadCameraChannelCategory)))
            {
                GetListCameraChannelCategory();
            }
        }

        #region Properties
        public ObservableCollection<CameraChannelCategoryResponse> ListCameraChannelCategory
        {
            get { return listCameraChannelCategory; }
            set { SetProperty(ref listCameraChannelCategory, value); }
        }

        #endregion

        #region Command
        public DelegateCommand<ItemTappedEventArgs> SelectCameraChannelCategoryComman { get; set; }
        public DelegateCommand<ItemTappedEventArgs> SelectCameraChannelCategoryCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }
        public DelegateCommand<object> EditCameraChannelCategoryCommand { get; set; }
        public DelegateCommand AddCameraChannelCategoryCommand { get; set; }
        public DelegateCommand<object> DeleteCameraChannelCategoryCommand { get; set; }
        /// <summary>
        /// Runs in order: type check, permission check, confirmation dialog, service call, then one
        /// message per result; a non-category argument does nothing at all.
        /// </summary>
        private void DeleteCameraChannelCategory(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is CameraChannelCategoryResponse selected)
                {
                    // The permission is checked before the confirmation dialog, so a user without
                    // the right never sees the dialog and only gets the error message.
                    if (CheckPermision(1418))
                    {
                        if (await PageDialog.DisplayAlertAsync("Xác nhận xóa", "Bạn chắc chắc muốn xóa kênh này?", MobileResource.Common_Button_OK, MobileResource.Common_Button_Cancel))
                        {
                            var request = new DeleteCameraChannelCategoryRequest()
                            {
                                ChannelId = selected.ChannelCategoryID,
                                UserID = UserInfo.UserId,
                                CompanyID = CurrentComanyID
                            };
                            var result = await _changeCameraChannelService.DeleteCameraChannelCategory(request);
                            // Success reloads the list so the removed item disappears;
                            // Error_BadRequest gets its own message, distinct from the generic
                            // failure message used for any other result.
                            if (result == CameraChannelCategoryResult.Success)
                            {
                                GetListCameraChannelCategory();
                                DisplayMessage.ShowMessageSuccess("Xóa kênh thành công", 5000);
                            }
                            else if (result == CameraChannelCategoryResult.Error_BadRequest)
                            {
                                DisplayMessage.ShowMessageError("Kênh đã gán phương tiện không thể xóa lúc này", 5000);
                            }
                            else
                            {
                                DisplayMessage.ShowMessageError("Xóa kênh thất bại", 5000);
                            }
                        }
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Bạn không có quyền xóa kênh", 5000);
                    }
                }
            });
        }
        #endregion

        #region Handle Data
        /// <summary>
        /// Any language setting other than Vietnamese requests the English names. On completion
        /// both the stored and the displayed lists are replaced by the full result, so any search
        /// text still in the box is not reapplied after a reload.
        /// </summary>
        private void GetListCameraChannelCategory()
        {
            RunOnBackground(async () =>
            {
                return await _changeCameraChannelService.GetListCameraChannelCategory(CurrentComanyID, (int)((Settings.CurrentLanguage == Utilities.CultureCountry.Vietnamese) ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English));
            },
            result =>
            {
                ListCameraChannelCategoryOrigin = result;
                ListCameraChannelCategory = ListCameraChannelCategoryOrigin.ToObservableCollection();
            });
        }

        /// <summary>
        /// Taps on items that are not categories are ignored; otherwise the page goes back with the
        /// tapped item and the stored vehicle config under the keys the caller reads.
        /// </summary>
        void SelectCameraChannelCategory(ItemTappedEventArgs args)
        {
            SafeExecute(async () =>
            {
                if (args.ItemData is CameraChannelCategoryResponse item)
                {
                    var navigationParams = new NavigationParameters()
                    {
                        { "CameraChannelCategory", item},
                        { "VehicleCameraConfig", SelectedVehicleCameraConfig },
                    };
                    await NavigationService.GoBackAsync(navigationParams);
                };
            });
        }

        /// <summary>
        /// Debounces typing by 500 ms: each change cancels the previous delay, so only the last
        /// change in a quick burst is filtered. For example, typing "a" then "b" within 500 ms
        /// cancels the "a" wait, and only "ab" is matched.
        /// </summary>
        private void Search(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();
            RunOnBackground(async () =>
            {
                await Task.Delay(500, cts.Token);
                // Whitespace-only text returns a copy of the whole list; otherwise names are
                // matched with UnSignContains and items with a null Name are skipped.
                return string.IsNullOrWhiteSpace(args.NewTextValue) ?
                    ListCameraChannelCategoryOrigin.ToList() :
                    ListCameraChannelCategoryOrigin.FindAll(x => x.Name != null && x.Name.UnSignContains(args.NewTextValue));
            },
            response =>
            {
                ListCameraChannelCategory = response.ToObservableCollection();
            },
            null,
            null,
            null,
            false);
        }

        /// <summary>
        /// Passes a new, empty category under the same key edit uses, so the modify page receives a
        /// blank item to fill in.
        /// </summary>
        private void AddCameraChannelCategory()
        {
            SafeExecute(async () =>
            {
                if (CheckPermision(1416))
                {
                    var navigationParams = new NavigationParameters()
                    {
                        { "CameraChannelCategory", new CameraChannelCategoryResponse() },
                    };
                    await NavigationService.NavigateAsync("ModifyCameraChannelCategoryPage", navigationParams, false, true);
                }
                else
                {
                    DisplayMessage.ShowMessageError("Bạn không có quyền thêm kênh", 5000);
                }
            });
        }

        /// <summary>
        /// Passes the tapped list item itself rather than a copy; argument types other than a
        /// category do nothing.
        /// </summary>
        private void EditCameraChannelCategory(object obj)
        {
            SafeExecute(async () =>
            {
                if (obj is CameraChannelCategoryResponse item)
                {
                    if (CheckPermision(1417))
                    {
                        var navigationParams = new NavigationParameters()
                        {
                            { "CameraChannelCategory", item },
                        };
                        await NavigationService.NavigateAsync("ModifyCameraChannelCategoryPage", navigationParams, false, true);
                    }
                    else
                    {
                        DisplayMessage.ShowMessageError("Bạn không có quyền sửa kênh", 5000);
                    }
                }
            });
        }
        #endregion
    }
}
