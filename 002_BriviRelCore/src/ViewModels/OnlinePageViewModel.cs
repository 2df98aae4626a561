using System.Collections.ObjectModel;
using System.Windows.Input;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The live map tab (OnlinePage with clusters, OnlinePageNoCluster without): the search text of
    /// the picked vehicle, the map's type, the groups and status it filters by, and the pages its
    /// buttons open. The pages draw the vehicles themselves; a picked vehicle or groups come back
    /// to the page as "Vehicle" or "VehicleGroups".
    /// </summary>
    public class OnlinePageViewModel : ViewModelBase
    {
        public OnlinePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            CameraIdledCommand = new DelegateCommand<CameraIdledEventArgs>(CameraIdled);
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            PushDirectionPageCommand = new DelegateCommand(() => Open("NavigationPage/DirectionPage"));
            NavigateToSettingsCommand = new DelegateCommand(() => Open("NavigationPage/SettingsPage"));
            ChangeMapTypeCommand = new DelegateCommand(ChangeMapType);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public ObservableCollection<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();

        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();

        /// <summary>Keeps where the map came to rest, where it opens next time.</summary>
        public ICommand CameraIdledCommand { get; }

        /// <summary>Opens the vehicle search among the vehicles of the chosen groups and status.</summary>
        public ICommand SelectVehicleCommand { get; }

        public ICommand PushDirectionPageCommand { get; }

        /// <summary>Opens the settings (the map's and the landmarks' among them).</summary>
        public ICommand NavigateToSettingsCommand { get; }

        /// <summary>Switches the map between street and satellite (hybrid).</summary>
        public ICommand ChangeMapTypeCommand { get; }

        private string carSearch;
        /// <summary>The code of the vehicle picked on the map.</summary>
        public string CarSearch
        {
            get => carSearch;
            set => SetProperty(ref carSearch, value);
        }

        private MapType mapType = MapType.Street;
        public MapType MapType
        {
            get => mapType;
            set
            {
                if (SetProperty(ref mapType, value))
                {
                    RaisePropertyChanged(nameof(BackgroundMapType));
                    RaisePropertyChanged(nameof(ColorMapType));
                }
            }
        }

        /// <summary>The map-type button: the primary colour while the satellite map is shown, else white.</summary>
        public Color BackgroundMapType => (Color)ConverterValue.ToColorResource(MapType == MapType.Hybrid ? "PrimaryColor" : "WhiteColor", MapType == MapType.Hybrid ? Color.Blue : Color.White);

        public Color ColorMapType => (Color)ConverterValue.ToColorResource(MapType == MapType.Hybrid ? "WhiteColor" : "PrimaryColor", MapType == MapType.Hybrid ? Color.White : Color.Blue);

        /// <summary>Shows the settings button on the map.</summary>
        public bool IsShowConfigLanmark => true;

        private void CameraIdled(CameraIdledEventArgs args)
        {
            MobileUserSettingHelper.LatCurrentScreenMap = args.Position.Target.Latitude;
            MobileUserSettingHelper.LngCurrentScreenMap = args.Position.Target.Longitude;
            MobileUserSettingHelper.Mapzoom = args.Position.Zoom;
        }

        private void ChangeMapType()
        {
            MapType = MapType == MapType.Street ? MapType.Hybrid : MapType.Street;
        }

        private void SelectVehicle()
        {
            Open("BaseNavigationPage/VehicleLookUp", new NavigationParameters
            {
                { nameof(VehicleLookUpType), VehicleLookUpType.SearchSingle },
                { "VehicleGroupsSelected", VehicleGroups ?? new int[0] },
                { "VehicleStatusSelected", ListVehicleStatus }
            });
        }

        private void Open(string name, INavigationParameters parameters = null)
        {
            SafeExecute(async () => await NavigationService.NavigateAsync(name, parameters, true));
        }
    }
}
