/*
 * Loads the vehicle types in the background into a full list and a shown copy. The shown copy is
 * narrowed by name as the search text changes. A tap goes back with the tapped type as
 * "VehicleType".
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>The vehicle types of the cost estimate, searched by name; the tapped one goes back as "VehicleType".</summary>
    public class SelectVehicleTypeViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        /// <summary>
        /// The full list as loaded. Searches always filter this list and never the shown one, so
        /// deleting text brings rows back.
        /// </summary>
        private List<VehicleTypeResponse> ListVehicleTypesOrigin = new List<VehicleTypeResponse>();
        private ObservableCollection<VehicleTypeResponse> listVehicleTypes = new ObservableCollection<VehicleTypeResponse>();

        public SelectVehicleTypeViewModel(INavigationService navigationService, IDirectionService directionService) : base(navigationService)
        {
            _directionService = directionService;
            SearchCommand = new DelegateCommand<TextChangedEventArgs>(Search);
            SelectVehicleTypeCommand = new DelegateCommand<ItemTappedEventArgs>(SelectVehicleType);
        }

        public ObservableCollection<VehicleTypeResponse> ListVehicleTypes
        {
            get => listVehicleTypes;
            set => SetProperty(ref listVehicleTypes, value);
        }

        public DelegateCommand<TextChangedEventArgs> SearchCommand { get; }

        public DelegateCommand<ItemTappedEventArgs> SelectVehicleTypeCommand { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            RunOnBackground(async () => await _directionService.GetListVehicleType(), response =>
            {
                // A null answer becomes an empty list, so later searches still have a list to
                // filter.
                ListVehicleTypesOrigin = response ?? new List<VehicleTypeResponse>();
                ListVehicleTypes = ListVehicleTypesOrigin.ToObservableCollection();
            });
        }

        private void Search(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // Empty or white-space text shows every type, and a type with a null name never
            // matches a non-empty search. Example: the text "xe" keeps only types whose Name
            // UnSignContains "xe".
            ListVehicleTypes = (string.IsNullOrWhiteSpace(text) ? ListVehicleTypesOrigin : ListVehicleTypesOrigin.FindAll(x => x.Name != null && x.Name.UnSignContains(text)))
                .ToObservableCollection();
        }

        private void SelectVehicleType(ItemTappedEventArgs args)
        {
            // A tap on anything other than a VehicleTypeResponse does nothing, and the navigation
            // runs inside SafeExecute.
            SafeExecute(async () =>
            {
                if (args?.ItemData is VehicleTypeResponse vehicleType)
                {
                    await NavigationService.GoBackAsync(new NavigationParameters { { "VehicleType", vehicleType } });
                }
            });
        }
    }
}
