/*
 * Drives a screen where the user marks one vehicle from the online vehicle list and sends an SOS
 * alert for it. Vehicles from StaticSettings.ListVehicleOnline are copied into VehicleCopy items
 * that are held in two places: ListVehicleOrigin keeps the full set and ListVehicle holds what is
 * shown after search filtering. Tapping an item toggles its IsVisible flag and clears it on the
 * other shown items, and SendSOS sends for the first marked item after the user confirms. The list
 * is rebuilt on Initialize and whenever SelectedCompanyEvent fires, and OnDestroy removes that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class SOSViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;
        /// <summary>
        /// Cancels the pending delayed search; a new source replaces it on every text change.
        /// </summary>
        private System.Threading.CancellationTokenSource cts;

        public ICommand TapListVehicleCommand { get; private set; }
        public ICommand SearchVehicleCommand { get; private set; }
        public ICommand SendSOSCommand { get; private set; }

        /// <summary>
        /// Unfiltered list that every search filters, so clearing the search text brings back all
        /// vehicles.
        /// </summary>
        List<VehicleCopy> ListVehicleOrigin = new List<VehicleCopy>();
        public SOSViewModel(INavigationService navigationService,
            IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectedVehicle);
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            SendSOSCommand = new DelegateCommand(SendSOS);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            GetListVehicleSOS();

            // Subscribing here lets the list follow company changes; OnDestroy unsubscribes so the
            // event no longer reaches this view model.
            EventAggregator.GetEvent<SelectedCompanyEvent>().Subscribe(OnCompanyChange);
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectedCompanyEvent>().Unsubscribe(OnCompanyChange);
        }

        private System.Collections.ObjectModel.ObservableCollection<VehicleCopy> listVehicle = new System.Collections.ObjectModel.ObservableCollection<VehicleCopy>();
        public System.Collections.ObjectModel.ObservableCollection<VehicleCopy> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }

        private void OnCompanyChange(int obj)
        {
            GetListVehicleSOS();
        }

        private void GetListVehicleSOS()
        {
            // Vehicles whose flags hide all features are left out of the SOS list.
            IEnumerable<VehicleOnline> listVehicleOnline = StaticSettings.ListVehicleOnline.Where(x => !x.Flags.IsHiddenAllFeature());
            List<VehicleCopy> listVehicleTmp = new List<VehicleCopy>();
            if (listVehicleOnline != null)
            {
                foreach (VehicleOnline vehicle in listVehicleOnline)
                {
                    VehicleCopy vehicleCopy = new VehicleCopy();
                    vehicleCopy.VehiclePlate = vehicle.VehiclePlate;
                    vehicleCopy.PrivateCode = vehicle.PrivateCode;
                    vehicleCopy.VehicleId = vehicle.VehicleId;
                    // Every rebuilt item starts unmarked, so a reload also clears the selection.
                    vehicleCopy.IsVisible = false;

                    listVehicleTmp.Add(vehicleCopy);
                }
            }
            // Both lists receive the same VehicleCopy objects, so marks set through ListVehicle
            // still show on those items in later search results.
            ListVehicleOrigin = listVehicleTmp;
            ListVehicle = listVehicleTmp.ToObservableCollection();
        }

        private void SelectedVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(() =>
            {
                if (args.ItemData is VehicleCopy tappedItem)
                {
                    foreach (var item in ListVehicle)
                    {
                        if (item.VehicleId == tappedItem.VehicleId)
                        {
                            // The new flag comes from the tapped item's current state. Example: A
                            // is marked and B is tapped, so A becomes false and B true; tapping B
                            // again sets B false.
                            item.IsVisible = !tappedItem.IsVisible;
                        }
                        else
                        {
                            item.IsVisible = false;
                        }
                    }
                }
            });
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            // Debounce: each keystroke cancels the previous wait, so filtering runs only after the
            // text has stayed unchanged for 500 ms.
            if (cts != null)
            {
                cts.Cancel(true);
            }
            cts = new System.Threading.CancellationTokenSource();
            System.Threading.Tasks.Task.Run(async () =>
            {
                // When cancelled, this delay throws, so the task ends Canceled and the
                // continuation leaves the list unchanged.
                await System.Threading.Tasks.Task.Delay(500, cts.Token);
                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    return ListVehicleOrigin.ToList();
                }
                else
                {
                    // A vehicle matches if its plate or private code contains the text according
                    // to UnSignContains; null fields never match.
                    return ListVehicleOrigin.FindAll(vg => (vg.VehiclePlate != null && vg.VehiclePlate.UnSignContains(args.NewTextValue))
                             || (vg.PrivateCode != null && vg.PrivateCode.UnSignContains(args.NewTextValue)));
                }
            }, cts.Token).ContinueWith(task =>
            {
                // ListVehicle is a bound property, so it is replaced on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only a search that finished without cancellation or error updates the shown
                    // list.
                    if (task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                    {
                        var ListVehicleTmp = task.Result.ToList();
                        ListVehicle = ListVehicleTmp.ToObservableCollection();
                    }
                });
            });
        }

        private void SendSOS()
        {
            SafeExecute(async () =>
            {
                // Only the shown list is searched for the marked item.
                VehicleCopy itemSend = ListVehicle.FirstOrDefault(x => x.IsVisible == true);
                if (itemSend != null)
                {
                    var completed = await PageDialog.DisplayAlertAsync(MobileResource.SOS_Title_Confirm_Send_SOS,
                                             MobileResource.SOS_Message_Confirm_Send_SOS,
                                             MobileResource.Common_Button_Send,
                                             MobileResource.Common_Message_Skip);
                    if (completed)
                    {
                        DependencyService.Get<IHUDProvider>().DisplayProgress("");
                        bool ok = false;
                        try
                        {
                            // The live vehicle is looked up again to get its current coordinates;
                            // if it is no longer present, ok stays false and the failure message
                            // is shown.
                            VehicleOnline vehicle = StaticSettings.ListVehicleOnline.FirstOrDefault(x => x.VehicleId == itemSend.VehicleId);
                            if (vehicle != null)
                            {
                                ok = await _alertService.SendAlertSOS(new AlertSOSRequest()
                                {
                                    CompanyID = CurrentComanyID,
                                    UserID = UserInfo.UserId,
                                    XnCode = CurrentXNCode,
                                    VehicleID = (int)vehicle.VehicleId,
                                    VehiclePlate = vehicle.VehiclePlate,
                                    Lat = (double)vehicle.Lat,
                                    Lng = (double)vehicle.Lng
                                });
                            }
                        }
                        finally
                        {
                            // The progress HUD is dismissed even if sending throws.
                            DependencyService.Get<IHUDProvider>().Dismiss();
                        }
                        if (ok)
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.SOS_Message_Send_SOS_Success, 5000);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageInfo(MobileResource.SOS_Message_Send_SOS_Failed, 5000);
                        }
                        // The page closes after either the success or the failure message.
                        await NavigationService.GoBackAsync();
                    }
                }
                else
                {
                    // No item is marked, so the user is asked to pick a vehicle first.
                    DisplayMessage.ShowMessageInfo(MobileResource.SOS_Message_Select_Vehicle, 5000);
                }
            });
        }
    }
}
