using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using Prism.Commands;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using Prism;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Base of the app's view models: the services every page uses and the navigation hooks, which
    /// the subclasses override.
    /// </summary>
    public class ViewModelBase : BindableBase, IInitialize, INavigationAware, IDestructible
    {
        public ViewModelBase(INavigationService navigationService) : this(navigationService, null) { }

        public ViewModelBase(INavigationService navigationService, IPageDialogService pageDialog)
        {
            NavigationService = navigationService;
            PageDialog = pageDialog ?? PrismApplicationBase.Current.Container.Resolve<IPageDialogService>();
            EventAggregator = PrismApplicationBase.Current.Container.Resolve<IEventAggregator>();
            DisplayMessage = PrismApplicationBase.Current.Container.Resolve<IDisplayMessage>();
            ClosePageCommand = new DelegateCommand(() => SafeExecute(ClosePage));
            PushMenuItemLookUpPageCommand = new DelegateCommand(() => OpenPage("NavigationPage/MenuItemLookUpPage"));
            SelectCompanyCommand = new DelegateCommand(() => OpenPage("BaseNavigationPage/CompanyLookUpKeyword"));
            PushToNoticePageCommand = new DelegateCommand(() => OpenPage("NavigationPage/NotificationPage"));
            PushToAleartPageCommand = new DelegateCommand(() => OpenPage("NavigationPage/AlertOnlinePage"));
            PushToSOSPageCommand = new DelegateCommand(() => OpenPage("NavigationPage/SOSPage"));
            PushSupportPageCommand = new DelegateCommand(() => OpenPage("NavigationPage/SupportClientPage"));
            SelectVehicleGroupCommand = new DelegateCommand(() => OpenPage("BaseNavigationPage/VehicleGroupLookUp",
                new NavigationParameters { { "VehicleGroupsSelected", VehicleGroups ?? new int[0] } }));
            SelectVehicleCommand = new DelegateCommand(() => OpenPage("BaseNavigationPage/VehicleLookUp",
                new NavigationParameters { { nameof(VehicleLookUpType), VehicleLookUpType.SearchSingle } }));
        }

        public INavigationService NavigationService { get; }

        public IPageDialogService PageDialog { get; }

        public IEventAggregator EventAggregator { get; }

        public IDisplayMessage DisplayMessage { get; }

        public ICommand ClosePageCommand { get; }

        /// <summary>What ClosePageCommand does: goes back.</summary>
        protected virtual async Task ClosePage() => await NavigationService.GoBackAsync();

        /// <summary>Title bar: the search of the menu.</summary>
        public ICommand PushMenuItemLookUpPageCommand { get; }

        /// <summary>Title bar: the choice of the company to work in.</summary>
        public ICommand SelectCompanyCommand { get; }

        public ICommand PushToNoticePageCommand { get; }

        public ICommand PushToAleartPageCommand { get; }

        public ICommand PushToSOSPageCommand { get; }

        public ICommand PushSupportPageCommand { get; }

        /// <summary>Opens the choice of vehicle groups; the groups chosen come back as "VehicleGroups".</summary>
        public ICommand SelectVehicleGroupCommand { get; }

        /// <summary>Opens the choice of one vehicle; the vehicle chosen comes back as "Vehicle".</summary>
        public ICommand SelectVehicleCommand { get; }

        private int[] vehicleGroups;
        /// <summary>The vehicle groups chosen to filter the vehicles by; none means all.</summary>
        public int[] VehicleGroups
        {
            get => vehicleGroups;
            set => SetProperty(ref vehicleGroups, value);
        }

        private VehicleStatusGroup vehicleStatusSelected;
        /// <summary>The status group chosen to filter the vehicles by; All means none.</summary>
        public VehicleStatusGroup VehicleStatusSelected
        {
            get => vehicleStatusSelected;
            set => SetProperty(ref vehicleStatusSelected, value);
        }

        private List<VehicleOnline> listVehicleStatus;
        /// <summary>The vehicles that pass the chosen status and groups, which the vehicle pickers offer.</summary>
        public List<VehicleOnline> ListVehicleStatus
        {
            get => listVehicleStatus;
            set => SetProperty(ref listVehicleStatus, value);
        }

        /// <summary>The signed-in user.</summary>
        public LoginResponse UserInfo => StaticSettings.User;

        /// <summary>The company the user works in: the one chosen, else the user's own.</summary>
        public int CurrentComanyID => Settings.CurrentCompany?.FK_CompanyID > 0 ? Settings.CurrentCompany.FK_CompanyID : UserInfo?.CompanyId ?? 0;

        public int CurrentXNCode => Settings.CurrentCompany?.FK_CompanyID > 0 ? Settings.CurrentCompany.XNCode : UserInfo?.XNCode ?? 0;

        /// <summary>Whether the device is online.</summary>
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        /// <summary>Opens the page modally, over the page shown.</summary>
        private void OpenPage(string name, INavigationParameters parameters = null)
        {
            SafeExecute(async () => await NavigationService.NavigateAsync(name, parameters, true));
        }

        public virtual void Initialize(INavigationParameters parameters) { }

        public virtual void OnNavigatedFrom(INavigationParameters parameters) { }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!appeared)
            {
                appeared = true;
                OnPushed();
                OnPageAppearingFirstTime();
            }
        }

        private bool appeared;

        /// <summary>Called once, when the page is first shown.</summary>
        public virtual void OnPushed() { }

        /// <summary>Called once, the first time the page is navigated to.</summary>
        public virtual void OnPageAppearingFirstTime() { }

        public void Destroy() => OnDestroy();

        public virtual void OnDestroy() { }

        /// <summary>Whether the user holds the permission with this id.</summary>
        public bool CheckPermision(int permission) => UserInfo?.Permissions?.Contains(permission) == true;

        /// <summary>Whether the vehicle has a camera package (its plate with "_C" among StaticSettings.ListBACameraPackage): live and recorded video.</summary>
        public bool CheckVehcleHasVideo(string vehiclePlate)
        {
            var plate = vehiclePlate.Contains("_C") ? vehiclePlate : vehiclePlate + "_C";
            return StaticSettings.ListBACameraPackage?.Exists(x => x.VehiclePlate == plate) == true;
        }

        /// <summary>Whether the vehicle's camera takes photos: the camera package holds them.</summary>
        public bool CheckVehcleHasImage(string vehiclePlate) => CheckVehcleHasVideo(vehiclePlate);

        /// <summary>Whether the vehicle sends the photos QCVN 31 asks for: unless its service package leaves them out (as OnlinePageNoCluster's check).</summary>
        public bool CheckVehcleHasIsQcvn31(string vehiclePlate) => StaticSettings.ListMelleVioPackage?.FirstOrDefault(x => x.VehiclePlate == vehiclePlate)?.ServerServiceInfoEnt.IncludeQcvn31 != false;

        /// <summary>Runs the action while IsBusy is set; an error is written to the debug log.</summary>
        public async void TryExecute(Func<Task> action)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            await SafeExecute(action);
            IsBusy = false;
        }

        public Task RunOnBackground(Func<Task> action) => SafeExecute(action);

        /// <summary>
        /// Runs the call, then hands its result to result; a failure goes to onError, else to the
        /// debug log. A cancelled token drops the result. IsBusy is set while it runs when showLoading,
        /// isShowHud (or indicator), fullScreenLoading or showLoadingOverlay is set. runOnUI is kept for the
        /// callers, as jumpThread: the result is always handed on where the call was made, the UI thread.
        /// </summary>
        public async void RunOnBackground<T>(Func<Task<T>> execute, Action<T> result, Action<Exception> onError = null, Action onFinally = null, CancellationTokenSource cancellation = null, bool showLoading = false, bool isShowHud = false, bool runOnUI = true, bool indicator = false, bool fullScreenLoading = false, bool showLoadingOverlay = false, bool jumpThread = true)
        {
            showLoading |= isShowHud | indicator | fullScreenLoading | showLoadingOverlay;
            if (showLoading)
            {
                IsBusy = true;
            }
            try
            {
                var response = await execute();
                if (cancellation?.IsCancellationRequested != true)
                {
                    result?.Invoke(response);
                }
            }
            catch (Exception ex)
            {
                if (onError != null)
                {
                    onError(ex);
                }
                else
                {
                    Debug.WriteLine(ex);
                }
            }
            finally
            {
                if (showLoading)
                {
                    IsBusy = false;
                }
                onFinally?.Invoke();
            }
        }

        /// <summary>As RunOnBackground, with IsBusy set while the call runs when autoLoading is set.</summary>
        public void RunOnBackground<T>(Func<Task<T>> action, Action<T> onSuccess, bool autoLoading)
        {
            RunOnBackground(action, onSuccess, showLoading: autoLoading);
        }

        /// <summary>Calls the support hotline, once the user agrees.</summary>
        protected async void CallHotLine()
        {
            await SafeExecute(async () =>
            {
                if (await PageDialog.DisplayAlertAsync(Resources.MobileResource.Common_Label_Notification, MobileSettingHelper.HotlineGps,
                    Resources.MobileResource.Common_Label_Contact, Resources.MobileResource.Common_Message_Skip))
                {
                    Xamarin.Essentials.PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                }
            });
        }

        /// <summary>Takes the item chosen in ComboboxPage (SelectComboboxEvent), for the view models that subscribe.</summary>
        public virtual void UpdateCombobox(ComboboxResponse param) { }

        /// <summary>Takes the items chosen in ComboboxMultiSelectPage (SelectMultiComboboxEvent), for the view models that subscribe.</summary>
        public virtual void UpdateMultiCombobox(ComboboxMultiResponse param) { }

        /// <summary>Runs the action; an error is written to the debug log instead of ending the app.</summary>
        public void SafeExecute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }

        /// <summary>Runs the action; an error is written to the debug log instead of ending the app.</summary>
        public async Task SafeExecute(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
    }
}
