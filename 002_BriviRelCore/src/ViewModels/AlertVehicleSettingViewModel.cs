/*
 * Builds the vehicle step of an alert rule. Initialize reads the rule passed as
 * "AlertConfigRequest" and loads the vehicles into listOrigin, with those named in its VehicleIDs
 * already ticked. Filter then derives the shown ListVehicle from the chosen groups and the search
 * text. Ticks live on shared VehicleObject instances, so a vehicle filtered out of view keeps its
 * tick and still counts when CheckedIds writes the ids back. Going back returns the rule with the
 * current ticks, and going on needs at least one tick before AlertTimeSettingPage opens.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities.RequestEntity.Alert;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Second step of a rule for receiving alerts ("AlertConfigRequest"): tick the vehicles, found
    /// by group and by plate or code, then go on to the hours. The vehicles the rule holds come ticked.
    /// </summary>
    public class AlertVehicleSettingViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds every eligible vehicle in PrivateCode order. ListVehicle only ever holds a subset
        /// of these same objects, so a tick made in the shown list is also a tick here.
        /// </summary>
        private List<VehicleObject> listOrigin = new List<VehicleObject>();
        private string searchText;

        public AlertVehicleSettingViewModel(INavigationService navigationService) : base(navigationService)
        {
            SearchVehicleCommand = new DelegateCommand<TextChangedEventArgs>(args =>
            {
                // A null event leaves searchText null, which Filter treats as no text condition.
                searchText = args?.NewTextValue;
                Filter();
            });
            TapListVehicleCommand = new DelegateCommand<ItemTappedEventArgs>(Tap);
            SelectedAllVehicleCommand = new DelegateCommand(SelectAll);
            GoBackToSelectAlertCommand = new DelegateCommand(GoBack);
            TapVehicle = new DelegateCommand(Next);
        }

        public AlertUserConfigurationsRequest AlertConfigRequest { get; set; }

        private ObservableCollection<VehicleObject> listVehicle = new ObservableCollection<VehicleObject>();
        public ObservableCollection<VehicleObject> ListVehicle
        {
            get => listVehicle;
            set => SetProperty(ref listVehicle, value);
        }

        private bool isExistData;
        public bool IsExistData
        {
            get => isExistData;
            set => SetProperty(ref isExistData, value);
        }

        private bool isAllVehicleSelected;
        public bool IsAllVehicleSelected
        {
            get => isAllVehicleSelected;
            set => SetProperty(ref isAllVehicleSelected, value);
        }

        public ICommand SearchVehicleCommand { get; }

        public ICommand TapListVehicleCommand { get; }

        public ICommand SelectedAllVehicleCommand { get; }

        public ICommand GoBackToSelectAlertCommand { get; }

        public ICommand TapVehicle { get; }

        /// <summary>The company's vehicles that are not hidden everywhere.</summary>
        public override void Initialize(INavigationParameters parameters)
        {
            AlertConfigRequest = parameters.GetValue<AlertUserConfigurationsRequest>("AlertConfigRequest");
            // VehicleIDs is a comma-separated id list: "12,40" gives ["12","40"], so vehicles 12
            // and 40 start ticked. A null or empty value gives [""], which no id's text equals, so
            // no vehicle starts ticked.
            var selected = (AlertConfigRequest?.VehicleIDs ?? string.Empty).Split(',');
            listOrigin = (StaticSettings.ListVehicleOnline ?? new List<Entities.VehicleOnline>())
                .Where(x => !x.Flags.IsHiddenAllFeature())
                .OrderBy(x => x.PrivateCode)
                .Select(x => new VehicleObject
                {
                    VehicleId = x.VehicleId,
                    VehiclePlate = x.VehiclePlate,
                    PrivateCode = x.PrivateCode,
                    VehicleGroups = x.GroupIDs,
                    IsChecked = selected.Contains(x.VehicleId.ToString())
                }).ToList();
            // Reflects the whole list, not the filtered one, so it stays true while a search shows
            // nothing.
            IsExistData = listOrigin.Count > 0;
            Filter();
        }

        /// <summary>The group picker answers with the groups chosen; the next step hands the rule back.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The group picker's answer replaces VehicleGroups, and the list is filtered again at
            // once.
            if (parameters.TryGetValue("VehicleGroups", out int[] groups))
            {
                VehicleGroups = groups;
                Filter();
            }
            if (parameters.TryGetValue("AlertConfigRequest", out AlertUserConfigurationsRequest request) && request != null)
            {
                AlertConfigRequest = request;
            }
        }

        private void Filter()
        {
            // A vehicle passes when no groups are chosen or one of its comma-separated GroupIDs
            // parses to a chosen id. It must also match the search: the text is blank, or
            // UnSignContains finds it in the plate or private code. For example, GroupIDs "3,7"
            // passes with VehicleGroups [7] and is hidden with [5]; entries that don't parse as
            // ints never match.
            ListVehicle = listOrigin.Where(x => (VehicleGroups == null || VehicleGroups.Length == 0
                    || (x.VehicleGroups ?? string.Empty).Split(',').Any(g => int.TryParse(g, out var id) && VehicleGroups.Contains(id)))
                && (string.IsNullOrWhiteSpace(searchText) || x.VehiclePlate.UnSignContains(searchText) || x.PrivateCode.UnSignContains(searchText)))
                .ToObservableCollection();
            // The shown set has changed, so the select-all state is recomputed against it.
            UpdateAllSelected();
        }

        private void Tap(ItemTappedEventArgs args)
        {
            if (args?.ItemData is VehicleObject vehicle)
            {
                vehicle.IsChecked = !vehicle.IsChecked;
                UpdateAllSelected();
            }
        }

        /// <summary>Ticks every vehicle shown, or unticks them when all were ticked.</summary>
        private void SelectAll()
        {
            // Select-all acts only on the vehicles shown; ticks on filtered-out vehicles are left
            // as they are.
            var select = !IsAllVehicleSelected;
            foreach (var vehicle in ListVehicle)
            {
                vehicle.IsChecked = select;
            }
            UpdateAllSelected();
        }

        private void UpdateAllSelected()
        {
            // An empty shown list counts as not all selected.
            IsAllVehicleSelected = ListVehicle.Count > 0 && ListVehicle.All(x => x.IsChecked);
        }

        /// <summary>
        /// Reads listOrigin, not ListVehicle, so ticked vehicles hidden by the filter are included.
        /// Ids come in PrivateCode order, for example "40,12".
        /// </summary>
        private string CheckedIds() => string.Join(",", listOrigin.Where(x => x.IsChecked).Select(x => x.VehicleId));

        private void GoBack()
        {
            // Writes back the ticks even when none are left, so the previous step gets the rule as
            // it now stands.
            if (AlertConfigRequest != null)
            {
                AlertConfigRequest.VehicleIDs = CheckedIds();
            }
            SafeExecute(async () => await NavigationService.GoBackAsync(new NavigationParameters { { "AlertConfigRequest", AlertConfigRequest } }));
        }

        private void Next()
        {
            var ids = CheckedIds();
            // An empty id list means nothing is ticked; the message is shown and the rule is left
            // unchanged.
            if (string.IsNullOrEmpty(ids) || AlertConfigRequest == null)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Get("AlertConfig_Label_Required_Vehicle"));
                return;
            }
            AlertConfigRequest.VehicleIDs = ids;
            SafeExecute(async () => await NavigationService.NavigateAsync("AlertTimeSettingPage", new NavigationParameters { { "AlertConfigRequest", AlertConfigRequest } }));
        }
    }
}
