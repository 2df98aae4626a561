/*
 * Base view model for pages hosted as tabs. It implements Prism's active-aware contract, so
 * derived classes learn when their tab is selected or deselected. It also routes menu selections
 * passed in navigation parameters. When a HomeMenuItemViewModel arrives under "MenuItem", Navigate
 * maps its MenuKey to one of two actions. Either it switches tabs, with the tab name picked by app
 * type and cluster setting, or it pushes a page modally inside a navigation page while a
 * processing indicator is shown.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;
using System;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels.Base
{
    public class TabbedPageChildVMBase : ViewModelBase, IActiveAware
    {
        public event EventHandler IsActiveChanged;

        public TabbedPageChildVMBase(INavigationService navigationService)
            : base(navigationService)
        {
            // Removing before adding keeps the handler attached once; derived classes override
            // OnIsActiveChanged rather than subscribing themselves.
            IsActiveChanged -= OnIsActiveChanged;
            IsActiveChanged += OnIsActiveChanged;
        }

        /// <summary>
        /// Empty hook raised after IsActive changes; read IsActive inside an override to learn the
        /// new state.
        /// </summary>
        public virtual void OnIsActiveChanged(object sender, EventArgs e)
        {
        }

        private bool _isActive;

        public bool IsActive
        {
            get => _isActive;
            // The callback runs only when SetProperty sees a different value, so setting the same
            // state twice raises no event.
            set => SetProperty(ref _isActive, value, RaiseIsActiveChanged);
        }

        public override void OnDestroy()
        {
            // Detached before the base teardown so a destroyed page no longer reacts to tab
            // activation.
            IsActiveChanged -= OnIsActiveChanged;
            base.OnDestroy();
        }

        void RaiseIsActiveChanged()
        {
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only a value obtained as a HomeMenuItemViewModel triggers navigation; a missing
            // parameter does nothing.
            if (parameters.ContainsKey("MenuItem") && parameters.TryGetValue("MenuItem", out HomeMenuItemViewModel selected))
            {
                Navigate(selected);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it. The tab cases await SelectTabAsync
        /// directly, while the page cases hand their work to SafeExecute. Keys outside the listed
        /// cases fall to the default branch.
        /// </summary>
        protected async void Navigate(HomeMenuItemViewModel selected)
        {
            switch (selected.MenuKey)
            {
                // Tab cases pick the tab name by app type, and the VMS app uses its own tab names.
                case "ListVehiclePage":
                    if (App.AppType == AppType.VMS)
                    {
                        await NavigationService.SelectTabAsync("ListVehiclePageVMS", null);
                    }
                    else
                    {
                        await NavigationService.SelectTabAsync("ListVehiclePage", null);
                    }
                    break;
                // Six possible tabs: app type picks the suffix and the cluster setting picks
                // clustered or not. For example, Moto with EnableShowCluster false selects
                // OnlinePageNoClusterMoto.
                case "OnlinePage":
                    if (App.AppType == AppType.Moto)
                    {
                        if (MobileUserSettingHelper.EnableShowCluster)
                        {
                            await NavigationService.SelectTabAsync("OnlinePageMoto", null);
                        }
                        else
                        {
                            await NavigationService.SelectTabAsync("OnlinePageNoClusterMoto", null);
                        }
                    }
                    else if (App.AppType == AppType.VMS)
                    {
                        if (MobileUserSettingHelper.EnableShowCluster)
                        {
                            await NavigationService.SelectTabAsync("OnlinePageVMS", null);
                        }
                        else
                        {
                            await NavigationService.SelectTabAsync("OnlinePageNoClusterVMS", null);
                        }
                    }
                    else
                    {
                        if (MobileUserSettingHelper.EnableShowCluster)
                        {
                            await NavigationService.SelectTabAsync("OnlinePage", null);
                        }
                        else
                        {
                            await NavigationService.SelectTabAsync("OnlinePageNoCluster", null);
                        }
                    }
                    break;
                case "RoutePage":
                    if (App.AppType == AppType.VMS)
                        await NavigationService.SelectTabAsync("RoutePageVMS", null);
                    else
                        await NavigationService.SelectTabAsync("RoutePage", null);
                    break;
                case "MessagesOnlinePage":
                    SafeExecute(async () =>
                    {
                        // The HUD stays up while the awaited navigation runs and closes when the
                        // using block ends; the third argument pushes the page modally.
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            await NavigationService.NavigateAsync($"NavigationPage/{selected.MenuKey}", null, true);
                        }
                    });
                    break;
                // Both keys open MonitorVideoListPage, but only when the photo and storage
                // permission checks both return true. Otherwise nothing is navigated and no
                // message is shown here.
                case "CameraManagingPage":
                case "MonitorVideoListPage":
                    SafeExecute(async () =>
                    {
                        var permissionReadWrite = await PermissionHelper.CheckPhotoPermissions();
                        var permissionStorage = await PermissionHelper.CheckStoragePermissions();
                        if (permissionReadWrite && permissionStorage)
                        {
                            using (new HUDService(MobileResource.Common_Message_Processing))
                            {
                                await NavigationService.NavigateAsync("NavigationPage/MonitorVideoListPage", null, true);
                            }
                        }
                    });
                    break;
                // Three keys share one destination, PlaybackVideoPage.
                case "CameraTimeChart":
                case "CameraRestream":
                case "PlaybackVideoPage":
                    SafeExecute(async () =>
                    {
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            await NavigationService.NavigateAsync("NavigationPage/PlaybackVideoPage", null, true);
                        }
                    });
                    break;
                case "ExportVideoPage":
                    SafeExecute(async () =>
                    {
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            // Uses BaseNavigationPage as the wrapper rather than NavigationPage.
                            await NavigationService.NavigateAsync($"BaseNavigationPage/{selected.MenuKey}", null, true);
                        }
                    });
                    break;
                case "RankDriverPage":
                    SafeExecute(async () =>
                    {
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            //Nếu là lái xe => xem bản thân luôn
                            if (UserInfo.UserType == UserType.Driver)
                            {
                                await NavigationService.NavigateAsync($"NavigationPage/{selected.MenuKey}", null, true);
                            }
                            else
                            //Nếu là user thì xem bảng xếp hạng
                            {
                                await NavigationService.NavigateAsync("NavigationPage/RankNotDriverPage", null, true);
                            }
                        }
                    });
                    break;
                case "DriverBehaviorSummaryReportPage":
                    SafeExecute(async () =>
                    {
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            await NavigationService.NavigateAsync("NavigationPage/DriverBehaviorSummaryReportPage", null, true);
                        }
                    });
                    break;
                case "FavoritesConfigurationsPage":
                    SafeExecute(async () =>
                    {
                        using (new HUDService(MobileResource.Common_Message_Processing))
                        {
                            // Passes IsFromVehicleDetail as false for this entry point.
                            await NavigationService.NavigateAsync("BaseNavigationPage/FavoritesConfigurationsPage",
                                                                           new NavigationParameters { { "IsFromVehicleDetail", false } }, true);
                        }
                    });
                    break;
                case "SupportClientPage":
                    // If no support command is set, the null-conditional call makes this choice do
                    // nothing.
                    PushSupportPageCommand?.Execute(null);
                    break;
                default:
                    // Any other key is pushed as NavigationPage/{MenuKey}, so a new menu entry
                    // works here only if a page is registered under exactly that name. This branch
                    // is queued on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SafeExecute(async () =>
                        {
                            using (new HUDService(MobileResource.Common_Message_Processing))
                            {
                                await NavigationService.NavigateAsync($"NavigationPage/{selected.MenuKey}", null, true);
                            }
                        });
                    });
                    break;
            }
        }
    }
}
