/*
 * Builds the list of vehicles that camera settings can be copied to. The user ticks vehicles one
 * by one or all at once, filters by private code, then submits a request that copies the camera
 * configuration from the vehicle received in Initialize to the ticked ones. GetListVehicle fills
 * ListVehicleOrigin from static settings. Search narrows it into the displayed ListVehicle. Tick
 * state lives on each item's IsSelected. IsSelectedAllVehicle, validation and the submitted ID
 * list are all computed from the displayed list only.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using System.Threading;
using System.Threading.Tasks;
using System;
using BriviRel.Service;
using BriviRel.Service.Utilities;
using BriviRel.Core.Extensions;

namespace BriviRel.Core.ViewModels
{
    public class SelectMultiVehicleViewModel : ViewModelBase
    {
        #region Private Members
        private readonly IMapper _mapper;
        private readonly IChangeCameraChannelService _changeCameraChannelService;
        /// <summary>
        /// Full sorted vehicle list; Search always filters from here.
        /// </summary>
        private List<VehicleOnline> ListVehicleOrigin = new List<VehicleOnline>();
        private CancellationTokenSource cts;

        #endregion
        public SelectMultiVehicleViewModel(INavigationService navigationService, IMapper mapper, IChangeCameraChannelService changeCameraChannelService) : base(navigationService)
        {
            _mapper = mapper;
            _changeCameraChannelService = changeCameraChannelService;
            SelectListVehicleCommand = new DelegateCommand(SelectListVehicle);
            CheckListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(CheckListVehicle);
            CheckAllListVehicleCommand = new DelegateCommand(CheckAllListVehicle);
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Chọn phương tiện sao chép";
            // The source vehicle for the copy; if the parameter is missing, SelectedVehicle stays
            // a new empty VehicleOnline.
            if (parameters.ContainsKey("Vehicle") && parameters.TryGetValue("Vehicle", out VehicleOnline vehicle))
            {
                SelectedVehicle = vehicle;
            }
            GetListVehicle();
        }

        #region Properties
        private ObservableCollection<VehicleOnline> listVehicle = new ObservableCollection<VehicleOnline>();
        public ObservableCollection<VehicleOnline> ListVehicle
        {
            get { return listVehicle; }
            set { SetProperty(ref listVehicle, value); }
        }

        private VehicleOnline SelectedVehicle = new VehicleOnline();

        private bool isSelectedAllVehicle;
        public bool IsSelectedAllVehicle
        {
            get { return isSelectedAllVehicle; }
            set { SetProperty(ref isSelectedAllVehicle, value); }
        }

        #endregion

        #region Command
        public DelegateCommand SelectListVehicleCommand { get; set; }
        public DelegateCommand<ItemTappedEventArgs> CheckListVehicleCommand { get; set; }
        public DelegateCommand CheckAllListVehicleCommand { get; set; }
        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; set; }

        #endregion

        #region Handle Data

        private void GetListVehicle()
        {
            // The list is built only when both static lists are non-null and non-empty; otherwise
            // ListVehicle stays the empty collection it started as.
            if (StaticSettings.ListMelleVioPackage != null && StaticSettings.ListMelleVioPackage.Count > 0 && StaticSettings.ListVehicleOnline != null && StaticSettings.ListVehicleOnline.Count > 0)
            {
                var compactListPackage = _mapper.MapListProperties<PackageMelleVioDataCompact>(StaticSettings.ListMelleVioPackage);
                // Vehicles flagged as hiding all features are excluded. The rest are inner-joined
                // to packages by VehiclePlate: a vehicle with no package entry is dropped, and one
                // whose plate appears in two package entries yields two rows. Each row is a new
                // VehicleOnline carrying only ID, private code, plate and icon.
                IEnumerable<VehicleOnline> joinListVehicle = _mapper.MapListProperties<VehicleOnline>(StaticSettings.ListVehicleOnline.Where(s => !s.Flags.IsHiddenAllFeature()).ToList()).Join(compactListPackage, vehicleOnline => vehicleOnline.VehiclePlate, vehiclePackage => vehiclePackage.VehiclePlate, (vehicleOnline, vehiclePackage) =>
                {
                    return new VehicleOnline()
                    {
                        VehicleId = vehicleOnline.VehicleId,
                        PrivateCode = vehicleOnline.PrivateCode,
                        VehiclePlate = vehicleOnline.VehiclePlate,
                        IconImage = vehicleOnline.IconImage
                    };
                });
                ListVehicleOrigin = joinListVehicle.OrderBy(x => x.PrivateCode).ToList();
                ListVehicle = ListVehicleOrigin.ToObservableCollection();
            }
        }

        /// <summary>
        /// Toggles the tapped item, then sets the select-all flag only if every displayed item is
        /// now ticked.
        /// </summary>
        private void CheckListVehicle(ItemTappedEventArgs args)
        {
            SafeExecute(() =>
            {
                if (args.ItemData is VehicleOnline item)
                {
                    item.IsSelected = !item.IsSelected;
                    IsSelectedAllVehicle = ListVehicle.All(x => x.IsSelected);
                };
            });
        }

        /// <summary>
        /// The flag is flipped first and then copied to each displayed item, so vehicles hidden by
        /// the current filter keep their previous tick state.
        /// </summary>
        private void CheckAllListVehicle()
        {
            SafeExecute(() =>
            {
                IsSelectedAllVehicle = !IsSelectedAllVehicle;
                foreach (var item in ListVehicle)
                {
                    item.IsSelected = IsSelectedAllVehicle;
                }
            });
        }

        /// <summary>
        /// The HUDService lives for the whole using block and is disposed when it ends, including
        /// when an exception escapes. Only ticked vehicles in the displayed list become target IDs,
        /// so ticked vehicles hidden by the filter are not sent. On success the page goes back
        /// before the success message is shown.
        /// </summary>
        private void SelectListVehicle()
        {
            SafeExecute(async () =>
            {
                using (new HUDService())
                {
                    if (Validate())
                    {
                        var request = new CopyVehicleCameraConfigRequest()
                        {
                            FromVehicleID = SelectedVehicle.VehicleId,
                            CompanyID = CurrentComanyID,
                            XNCode = CurrentXNCode,
                            UserID = UserInfo.UserId,
                            ListToVehicleID = ListVehicle.Where(x => x.IsSelected).Select(x => x.VehicleId).ToList()
                        };
                        var result = await _changeCameraChannelService.CopyVehicleCameraConfig(request);
                        if (result)
                        {
                            await NavigationService.GoBackAsync();
                            DisplayMessage.ShowMessageSuccess("Sao chép cấu hình phương tiện thành công", 5000);
                        }
                        else
                        {
                            DisplayMessage.ShowMessageError("Sao chép cấu hình phương tiện thất bại", 5000);
                        }
                    }
                }
            });
        }
        #endregion

        /// <summary>
        /// Same 500 ms debounce as elsewhere: each change cancels the pending delay; whitespace
        /// returns a full copy, otherwise PrivateCode is matched with UnSignContains, skipping null
        /// codes.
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
                return string.IsNullOrWhiteSpace(args.NewTextValue) ?
                    ListVehicleOrigin.ToList() :
                    ListVehicleOrigin.FindAll(x => x.PrivateCode != null && x.PrivateCode.UnSignContains(args.NewTextValue));
            },
            response =>
            {
                ListVehicle = response.ToObservableCollection();
                // All returns true on an empty sequence, so a search that matches nothing sets the
                // select-all flag to true.
                IsSelectedAllVehicle = ListVehicle.All(x => x.IsSelected);
            },
            null,
            null,
            null,
            false);
        }

        /// <summary>
        /// Checks only the displayed list, so ticks on vehicles hidden by the current filter do not
        /// count.
        /// </summary>
        private bool Validate()
        {
            if (!ListVehicle.Any(x => x.IsSelected))
            {
                DisplayMessage.ShowMessageError("Vui lòng chọn phương tiện cần sao chép", 5000);
                return false;
            }
            return true;
        }
    }
}
