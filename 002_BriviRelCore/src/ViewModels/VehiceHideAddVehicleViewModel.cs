/*
 * Lets the user pick several vehicles to hide and passes them on to the hide-reason page. On
 * Initialize, a background task copies vehicles from StaticSettings.ListVehicleOnline that carry
 * neither hidden flag, sorts them and maps them to CameraLookUpVehicleModel. On the main thread
 * the result becomes both ListVehicleOrigin, the full set, and ListVehicle, what the list shows.
 * Search replaces only ListVehicle with a filtered copy. Selection lives on the shared model
 * objects, so selections made while filtered remain in ListVehicleOrigin. Row taps and the
 * select-all flag keep each other in step through OnPropertyChanged.
 */
using BriviRel.Core.Events;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Utilities;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class VehiceHideAddVehicleViewModel : ViewModelBase
    {
        /// <summary>
        /// Token source of the latest search; each keystroke cancels it and makes a new one.
        /// </summary>
        private CancellationTokenSource cts;
        private readonly IMapper _mapper;
        private bool isSelectAllVehicle;
        /// <summary>
        /// Full, unfiltered list. Select-all, row-tap recomputation, search and the final selection
        /// all read this list, not the filtered ListVehicle.
        /// </summary>
        List<CameraLookUpVehicleModel> ListVehicleOrigin = new List<CameraLookUpVehicleModel>();
        private List<CameraLookUpVehicleModel> listVehicle = new List<CameraLookUpVehicleModel>();

        public VehiceHideAddVehicleViewModel(INavigationService navigationService, IMapper mapper) : base(navigationService)
        {
            _mapper = mapper;
            SelectVehicleRowCommand = new DelegateCommand<object>(OnSelectVehicleRow);
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            GotoSelectReasonHideCommand = new DelegateCommand(GotoSelectReasonHide);
        }
        /// <summary>
        /// Loading starts before base.Initialize and runs asynchronously, so the lists may still be
        /// empty when the page first appears.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            InitVehicleData();
            base.Initialize(parameters);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            Title = "Chọn phương tiện ẩn";
        }
        /// <summary>
        /// Both the select-all control and OnSelectVehicleRow set IsSelectAllVehicle, and each
        /// change runs SelectAllVehicle. SetProperty raises the event only when the value actually
        /// changes.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(IsSelectAllVehicle))
            {
                SelectAllVehicle();
            }
        }
        public List<CameraLookUpVehicleModel> ListVehicle
        {
            get { return listVehicle; }
            set
            {
                SetProperty(ref listVehicle, value);
            }
        }
        public bool IsSelectAllVehicle
        {
            get { return isSelectAllVehicle; }
            set
            {
                SetProperty(ref isSelectAllVehicle, value);
            }
        }
        #region Command
        public ICommand SelectVehicleRowCommand { get; set; }
        public ICommand SearchVehicleCommand { get; set; }
        public ICommand GotoSelectReasonHideCommand { get; set; }

        #endregion
        #region Private

        /// <summary>
        /// Get dữ liệu danh mục
        /// </summary>
        private void InitVehicleData()
        {
            // Work runs on a thread-pool task; the continuation moves to the main thread because
            // it assigns bound properties.
            Task<List<Vehicle>>.Run(() =>
            {
                return GetListVehicle();
            }).ContinueWith((task) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A canceled task matches neither branch and leaves the lists unchanged.
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        try
                        {
                            // Clearing first means a null or empty result leaves both lists empty
                            // rather than stale.
                            ListVehicleOrigin.Clear();
                            ListVehicle.Clear();

                            if (task.Result != null && task.Result.Count > 0)
                            {
                                // Highest SortOrder first, then PrivateCode ascending; e.g. (1,
                                // C), (5, B), (5, A) come out as A, B, C.
                                var listMapper = task.Result.OrderByDescending(x => x.SortOrder).ThenBy(x => x.PrivateCode).ToList();
                                var lisCam = _mapper.MapListProperties<CameraLookUpVehicleModel>(listMapper);
                                // Both properties refer to the same mapped list; search later
                                // assigns a new filtered list to ListVehicle only.
                                ListVehicleOrigin = lisCam;
                                ListVehicle = lisCam;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
                        }
                    }
                    else if (task.IsFaulted)
                    {
                        
                        Logger.WriteError(MethodBase.GetCurrentMethod().Name, task.Exception);
                    }
                });
            });
        }

        /// <summary>
        /// Vehicles already flagged by either hidden flag are left out. If reading the cache
        /// throws, the error is logged and whatever was collected so far is returned.
        /// </summary>
        public List<Vehicle> GetListVehicle()
        {
            List<Vehicle> listVehicle = new List<Vehicle>();
            try
            {
                foreach (var item in StaticSettings.ListVehicleOnline.Where(x => !x.Flags.IsHiddenAllFeature() && !x.Flags.IsHiddenOnlinePage()).ToList())
                {
                    listVehicle.Add(AddListVehicle(item));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteError(MethodBase.GetCurrentMethod().Name,ex);
            }
            return listVehicle.Distinct().ToList();
        }

        private Vehicle AddListVehicle(VehicleOnline listOnline)
        {
            return new Vehicle
            {
                VehicleId = listOnline.VehicleId,
                VehiclePlate = listOnline.VehiclePlate,
                PrivateCode = listOnline.PrivateCode,
                GroupIDs = listOnline.GroupIDs,
                Imei = listOnline.Imei,
                IconImage = listOnline.IconImage,
                VehicleTime = listOnline.VehicleTime,
                Velocity = listOnline.Velocity,
                SortOrder = listOnline.SortOrder,
                IconCode = listOnline.IconCode,
                IsEnableAcc = listOnline.IsEnableAcc,
                IsDuplicateIMEI = listOnline.IsDuplicateIMEI,
            };
        }

        /// <summary>
        /// Turning select-all on selects every vehicle in the full list, including ones the current
        /// search hides. Turning it off clears everything only when all are selected. E.g. with
        /// three vehicles all selected, tapping one deselects it, OnSelectVehicleRow sets the flag
        /// to false, and since not all are selected the other two stay selected; unchecking the
        /// control with all three selected clears all three.
        /// </summary>
        private void SelectAllVehicle()
        {
            if (IsSelectAllVehicle)
            {
                foreach (var item in ListVehicleOrigin)
                {
                    item.IsSelected = true;
                }
            }
            else
            {
                if (ListVehicleOrigin.All(s => s.IsSelected))
                {
                    foreach (var item in ListVehicleOrigin)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Only Syncfusion ItemTappedEventArgs carrying a CameraLookUpVehicleModel are handled;
        /// anything else is ignored. The select-all flag is recomputed from the full list after the
        /// toggle.
        /// </summary>
        private void OnSelectVehicleRow(object args)
        {
            if (args is Syncfusion.ListView.XForms.ItemTappedEventArgs eventArgs)
            {
                if (eventArgs.ItemData is CameraLookUpVehicleModel vehicleModel)
                {
                    vehicleModel.IsSelected = !vehicleModel.IsSelected;
                    IsSelectAllVehicle = ListVehicleOrigin.All(s => s.IsSelected);
                }
            }
        }

        /// <summary>
        /// Debounces typing: each call cancels the previous token and waits 500 ms, and a cancelled
        /// wait throws before any filtering runs. A blank query yields a copy of the full list.
        /// Otherwise a vehicle is kept when its PrivateCode matches through UnSignContains, and a
        /// vehicle with a null PrivateCode never matches.
        /// </summary>
        private void SearchVehicle(TextChangedEventArgs args)
        {
            if (cts != null)
                cts.Cancel(true);
            cts = new CancellationTokenSource();
            this.RunOnBackground(async () =>
            {
                await Task.Delay(500, cts.Token);

                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                    return ListVehicleOrigin.ToList();
                return ListVehicleOrigin.FindAll(vg => vg.PrivateCode != null && vg.PrivateCode.UnSignContains(args.NewTextValue));
            }, (List<CameraLookUpVehicleModel> response) =>
            {
                ListVehicle = response;
            });
        }

        /// <summary>
        /// Chọn lí do ẩn xe
        /// </summary>
        private void GotoSelectReasonHide()
        {
            // With nothing selected, an error is shown and navigation is skipped. Selected
            // vehicles are taken from the full list, so ones selected and then filtered out by
            // search are still passed under the ListVehicleSelected key.
            SafeExecute(async () =>
            {
                if (!ListVehicleOrigin.Any(s => s.IsSelected))
                {
                    DisplayMessage.ShowMessageError(MobileResource.InsuranceInfor_Message_Select_Vehicle, 5000);
                    return;
                }

                var listSelected = ListVehicleOrigin.Where(s => s.IsSelected).ToList();
                await NavigationService.NavigateAsync("VehicleHideAddPage", new NavigationParameters
                {
                    { "ListVehicleSelected", listSelected }
                }, false, true);
            });
        }

        #endregion
    }
}
