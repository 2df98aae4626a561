/*
 * Lets the user tick several vehicles that have camera video and returns them together. Initialize
 * reads the plates passed in, builds one CameraLookUpVehicleModel per eligible vehicle with
 * IsSelected already set, and keeps these models in listVehicleOrigin. The search shows subsets of
 * those same model objects, and a tap flips the flag on the object itself. Confirm therefore reads
 * the ticks from listVehicleOrigin, so a vehicle ticked earlier still goes back when the current
 * search hides it.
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
    /// VehicleCameraMultiSelect's view model: the vehicles online with a camera package (not hidden),
    /// those whose plates the asking page passes ("ListVehicleSelected", plates joined by commas)
    /// ticked; a tap ticks or unticks, the search narrows, and Confirm goes back with the ticked ones
    /// as "ListVehicleSelected" (CameraLookUpVehicleModel).
    /// </summary>
    public class VehicleCameraMultiSelectViewModel : ViewModelBase
    {
        /// <summary>
        /// The ticks live here, on the model objects, not in the filtered ListVehicle.
        /// </summary>
        private List<CameraLookUpVehicleModel> listVehicleOrigin = new List<CameraLookUpVehicleModel>();

        private ObservableCollection<CameraLookUpVehicleModel> listVehicle = new ObservableCollection<CameraLookUpVehicleModel>();
        public ObservableCollection<CameraLookUpVehicleModel> ListVehicle
        {
            get => listVehicle;
            set
            {
                SetProperty(ref listVehicle, value);
                // HasVehicle depends on the count and has no notice of its own, so it is raised
                // with every new list.
                RaisePropertyChanged(nameof(HasVehicle));
            }
        }

        public bool HasVehicle => ListVehicle.Count > 0;

        public ICommand SearchVehicleCommand { get; }

        public ICommand TapListVehicleCommand { get; }

        public ICommand ConfirmCommand { get; }

        public VehicleCameraMultiSelectViewModel(INavigationService navigationService) : base(navigationService)
        {
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicle);
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(args =>
            {
                if (args?.ItemData is CameraLookUpVehicleModel vehicle)
                {
                    // The tapped object is also in listVehicleOrigin, so ConfirmCommand sees the
                    // change without any list being rebuilt.
                    vehicle.IsSelected = !vehicle.IsSelected;
                }
            });
            // The ticked vehicles go back as a List in PrivateCode order. With nothing ticked the
            // page still goes back, with an empty list.
            ConfirmCommand = new DelegateCommand(() => SafeExecute(async () =>
                await NavigationService.GoBackAsync(new NavigationParameters { { "ListVehicleSelected", listVehicleOrigin.Where(x => x.IsSelected).ToList() } }, true, true)));
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // A missing parameter is treated as an empty string so Split does not fail. Entries
            // are trimmed, so "A1, B2" yields "A1" and "B2". Matching against VehiclePlate is
            // exact and case-sensitive.
            var selected = (parameters.GetValue<string>("ListVehicleSelected") ?? string.Empty).Split(',').Select(x => x.Trim()).ToList();
            // This uses the same eligibility filter as the single-choice camera lookup, and each
            // vehicle is marked ticked if its plate is in the parsed list.
            listVehicleOrigin = (StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>())
                .Where(x => !x.Flags.IsHiddenAllFeature() && CheckVehcleHasVideo(x.VehiclePlate))
                .OrderBy(x => x.PrivateCode)
                .Select(x => new CameraLookUpVehicleModel { VehicleId = x.VehicleId, VehiclePlate = x.VehiclePlate, PrivateCode = x.PrivateCode, IconImage = x.IconImage, IsSelected = selected.Contains(x.VehiclePlate) })
                .ToList();
            ListVehicle = listVehicleOrigin.ToObservableCollection();
        }

        private void SearchVehicle(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // A blank search shows every model; otherwise a model stays when UnSignContains
            // matches its PrivateCode or its VehiclePlate.
            ListVehicle = string.IsNullOrWhiteSpace(text)
                ? listVehicleOrigin.ToObservableCollection()
                : listVehicleOrigin.Where(x => x.PrivateCode.UnSignContains(text) || x.VehiclePlate.UnSignContains(text)).ToObservableCollection();
        }
    }
}
