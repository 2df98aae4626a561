/*
 * Builds the list of online vehicles that have camera video and returns the one the user taps.
 * Initialize filters StaticSettings.ListVehicleOnline once into listVehicleOrigin, sorted by
 * PrivateCode. Each search rebuilds ListVehicle from that full list. A tap turns the VehicleOnline
 * into a CameraLookUpVehicleModel and goes back with it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// VehicleCameraLookup's view model: offers the vehicles online that have a camera package (not
    /// hidden), narrowed by the search, and goes back with the tapped one as "Vehicle"
    /// (a CameraLookUpVehicleModel), as the camera pages that open it read it.
    /// </summary>
    public class VehicleCameraLookupViewModel : ViewModelBase
    {
        /// <summary>
        /// The full filtered list. Only Initialize assigns it, so a search can always return to the
        /// whole set after an earlier search narrowed it.
        /// </summary>
        private List<VehicleOnline> listVehicleOrigin = new List<VehicleOnline>();

        private ObservableCollection<VehicleOnline> listVehicle = new ObservableCollection<VehicleOnline>();
        public ObservableCollection<VehicleOnline> ListVehicle
        {
            get => listVehicle;
            set
            {
                // HasVehicle is computed from the count and has no notice of its own, so it is
                // raised after every reassignment; without it the empty state would not follow a
                // search.
                SetProperty(ref listVehicle, value);
                RaisePropertyChanged(nameof(HasVehicle));
            }
        }

        public bool HasVehicle => ListVehicle.Count > 0;

        public ICommand SearchVehicleCommand { get; }

        public ICommand TapListVehicleCommand { get; }

        public VehicleCameraLookupViewModel(INavigationService navigationService) : base(navigationService)
        {
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(SelectVehicle);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // A null ListVehicleOnline gives an empty list rather than an exception. A vehicle is
            // dropped if it is hidden from all features or if CheckVehcleHasVideo on its plate
            // returns false.
            listVehicleOrigin = (StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>())
                .Where(x => !x.Flags.IsHiddenAllFeature() && CheckVehcleHasVideo(x.VehiclePlate))
                .OrderBy(x => x.PrivateCode).ToList();
            ListVehicle = listVehicleOrigin.ToObservableCollection();
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // Null args or blank text shows the whole list. Each keystroke filters
            // listVehicleOrigin, not the list on screen, so deleting characters widens the result
            // again. A vehicle stays when UnSignContains matches the text in either PrivateCode or
            // VehiclePlate.
            ListVehicle = string.IsNullOrWhiteSpace(text)
                ? listVehicleOrigin.ToObservableCollection()
                : listVehicleOrigin.Where(x => x.PrivateCode.UnSignContains(text) || x.VehiclePlate.UnSignContains(text)).ToObservableCollection();
        }

        private void SelectVehicle(ItemTappedEventArgs args)
        {
            // Null args, or a tapped item that is not a VehicleOnline, do nothing.
            if (args?.ItemData is VehicleOnline vehicle)
            {
                // Only the id, plate, private code and icon are carried into the returned model.
                var model = new CameraLookUpVehicleModel { VehicleId = vehicle.VehicleId, VehiclePlate = vehicle.VehiclePlate, PrivateCode = vehicle.PrivateCode, IconImage = vehicle.IconImage };
                SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "Vehicle", model } }, true, true));
            }
        }
    }
}
