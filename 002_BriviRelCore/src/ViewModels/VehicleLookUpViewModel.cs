/*
 * Picks one vehicle for the page that opened it. Initialize chooses the source list: the passed
 * "VehicleStatusSelected" vehicles, or all online vehicles when none are passed. It drops hidden
 * vehicles unless the type is NonHidden, keeps only vehicles in the passed groups, sorts by
 * PrivateCode and maps the result to Vehicle objects held in listVehicleOrigin. The search
 * rebuilds ListVehicle from that list. A tap on a row or on the All label goes back through
 * GoBackWith.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// VehicleLookUp's view model: offers the vehicles that the asking page passes
    /// ("VehicleStatusSelected", else all online), narrowed by "VehicleGroupsSelected" and by
    /// the search, and goes back with the tapped one as "Vehicle"; "All" goes back with
    /// VehicleId 0. Only VehicleLookUpType.NonHidden offers hidden vehicles too.
    /// </summary>
    public class VehicleLookUpViewModel : ViewModelBase
    {
        /// <summary>
        /// Turns the filtered VehicleOnline items into the Vehicle objects that the list binds to.
        /// </summary>
        private readonly IMapper mapper;

        private List<Vehicle> listVehicleOrigin = new List<Vehicle>();

        private ObservableCollection<Vehicle> listVehicle = new ObservableCollection<Vehicle>();
        public ObservableCollection<Vehicle> ListVehicle
        {
            get => listVehicle;
            set
            {
                SetProperty(ref listVehicle, value);
                // HasVehicle is derived from the count, so it is raised on every reassignment.
                RaisePropertyChanged(nameof(HasVehicle));
            }
        }

        public bool HasVehicle => ListVehicle.Count > 0;

        private bool isShowSelectedAll;
        /// <summary>The "All" choice is offered.</summary>
        public bool IsShowSelectedAll
        {
            get => isShowSelectedAll;
            set => SetProperty(ref isShowSelectedAll, value);
        }

        public ICommand SearchVehicleCommand { get; }

        public ICommand TapListVehicleCommand { get; }

        public VehicleLookUpViewModel(INavigationService navigationService, IMapper mapper) : base(navigationService)
        {
            this.mapper = mapper;
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectVehicle);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // When the parameter is absent, lookUpType takes the enum's default value.
            var lookUpType = parameters.GetValue<VehicleLookUpType>(nameof(VehicleLookUpType));
            // Either key turns on the "All" choice.
            IsShowSelectedAll = parameters.GetValue<bool>("IsShowSelectedAll") || parameters.GetValue<bool>("IsShowAllVehicle");
            var groups = parameters.GetValue<int[]>("VehicleGroupsSelected") ?? new int[0];
            var vehicles = parameters.GetValue<List<VehicleOnline>>("VehicleStatusSelected");
            // An empty passed list is treated the same as a missing one, so the lookup falls back
            // to every online vehicle rather than offering nothing.
            if (vehicles == null || vehicles.Count == 0)
            {
                vehicles = StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>();
            }

            // This filter is deferred: it and the group filter run only when ToList is called
            // below.
            var offered = vehicles.Where(x => lookUpType == VehicleLookUpType.NonHidden || !x.Flags.IsHiddenAllFeature());
            if (groups.Length > 0)
            {
                // A vehicle stays if any entry of its comma-separated GroupIDs parses to a
                // selected id. For example, "2,5" with groups [5] stays. A null GroupIDs never
                // matches. With no groups passed, this filter is skipped and every offered vehicle
                // stays.
                offered = offered.Where(x => (x.GroupIDs ?? string.Empty).Split(',').Any(g => int.TryParse(g, out var id) && groups.Contains(id)));
            }
            listVehicleOrigin = mapper.MapListProperties<Vehicle>(offered.OrderBy(x => x.PrivateCode).ToList());
            ListVehicle = listVehicleOrigin.ToObservableCollection();
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // A blank search shows the full list; otherwise a vehicle stays when UnSignContains
            // matches its PrivateCode or its VehiclePlate.
            ListVehicle = string.IsNullOrWhiteSpace(text)
                ? listVehicleOrigin.ToObservableCollection()
                : listVehicleOrigin.Where(x => x.PrivateCode.UnSignContains(text) || x.VehiclePlate.UnSignContains(text)).ToObservableCollection();
        }

        private void SelectVehicle(ItemTappedEventArgs args)
        {
            // Null args, or a tapped item that is not a Vehicle, do nothing.
            if (args?.ItemData is Vehicle vehicle)
            {
                GoBackWith(vehicle);
            }
        }

        /// <summary>The "All" label: every vehicle, handed back as VehicleId 0.</summary>
        public void TapSelectedAllVehicle()
        {
            GoBackWith(new Vehicle { VehicleId = 0, PrivateCode = MobileResource.Common_Label_All });
        }

        private void GoBackWith(Vehicle vehicle)
        {
            // A row tap and All both go back under the same "Vehicle" key, so the caller can tell
            // them apart only by VehicleId 0.
            SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "Vehicle", vehicle } }, true, true));
        }
    }
}
