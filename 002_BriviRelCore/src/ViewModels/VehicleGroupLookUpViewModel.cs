/*
 * Shows the company's vehicle groups, each with a count of its visible vehicles, lets the user
 * tick groups and returns the ticked ones. Initialize reads the preselected ids and then loads the
 * groups in the background. In the callback, each group becomes a VehicleGroupLookUpItem, and its
 * count comes from parsing each vehicle's comma-separated GroupIDs. Searching and ticking both
 * work on the items held in listVehicleGroupOrigin, and Confirm reads from that list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// VehicleGroupLookUp's view model: lists the company's vehicle groups with their number of
    /// vehicles, ticks those in "VehicleGroupsSelected", and on confirm goes back with the ticked
    /// ones as "VehicleGroups" (their ids) and "VehicleGroupFull" (the groups).
    /// </summary>
    public class VehicleGroupLookUpViewModel : ViewModelBase
    {
        private readonly IVehicleOnlineService vehicleOnlineService;

        /// <summary>
        /// This stays empty until the background load finishes, so a confirm before then goes back
        /// with an empty array and an empty list.
        /// </summary>
        private List<VehicleGroupLookUpItem> listVehicleGroupOrigin = new List<VehicleGroupLookUpItem>();

        private ObservableCollection<VehicleGroupLookUpItem> listVehicleGroup = new ObservableCollection<VehicleGroupLookUpItem>();
        public ObservableCollection<VehicleGroupLookUpItem> ListVehicleGroup
        {
            get => listVehicleGroup;
            set
            {
                SetProperty(ref listVehicleGroup, value);
                // HasVehicleGroup is derived from the count, so it is raised on every
                // reassignment.
                RaisePropertyChanged(nameof(HasVehicleGroup));
            }
        }

        public bool HasVehicleGroup => ListVehicleGroup.Count > 0;

        public ICommand SearchVehicleGroupCommand { get; }

        public ICommand SelectedTapGroupCommand { get; }

        public ICommand ConfirmCommand { get; }

        public VehicleGroupLookUpViewModel(INavigationService navigationService, IVehicleOnlineService vehicleOnlineService) : base(navigationService)
        {
            this.vehicleOnlineService = vehicleOnlineService;
            SearchVehicleGroupCommand = new DelegateCommand<TextChangedEventArgs>(SearchVehicleGroup);
            SelectedTapGroupCommand = new DelegateCommand<ItemTappedEventArgs>(SelectGroup);
            ConfirmCommand = new DelegateCommand(Confirm);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // A missing parameter means no group starts ticked.
            var selected = parameters.GetValue<int[]>("VehicleGroupsSelected") ?? new int[0];
            // Groups are fetched for UserInfo.UserId and CurrentComanyID. A null result becomes an
            // empty list, so the page shows no groups instead of failing.
            RunOnBackground(() => vehicleOnlineService.GetListVehicleGroupAsync(UserInfo.UserId, CurrentComanyID), groups =>
            {
                // The counts leave out hidden vehicles and read the online list as it is when the
                // callback runs.
                var vehicles = (StaticSettings.ListVehicleOnline ?? new List<VehicleOnline>()).Where(x => !x.Flags.IsHiddenAllFeature()).ToList();
                // A vehicle whose GroupIDs is "3,7" counts once toward group 3 and once toward
                // group 7. Count tests each vehicle a single time, so a repeated id in one vehicle
                // does not count it twice.
                listVehicleGroupOrigin = (groups ?? new List<VehicleGroupModel>()).Select(group => new VehicleGroupLookUpItem
                {
                    Group = group,
                    NumberOfVehicle = vehicles.Count(x => GroupIds(x).Contains(group.PK_VehicleGroupID)),
                    IsSelected = selected.Contains(group.PK_VehicleGroupID)
                }).ToList();
                ListVehicleGroup = listVehicleGroupOrigin.ToObservableCollection();
            }, showLoading: true);
        }

        private static IEnumerable<int> GroupIds(VehicleOnline vehicle)
        {
            // Entries that do not parse are dropped, and surrounding spaces are allowed, so "3,x,
            // 7" gives 3 and 7. A null GroupIDs gives no ids.
            return (vehicle.GroupIDs ?? string.Empty).Split(',').Where(x => int.TryParse(x, out _)).Select(int.Parse);
        }

        private void SearchVehicleGroup(TextChangedEventArgs args)
        {
            var text = args?.NewTextValue;
            // Only the item's Name is searched, and each search starts from the full list, not
            // from the last result.
            ListVehicleGroup = string.IsNullOrWhiteSpace(text)
                ? listVehicleGroupOrigin.ToObservableCollection()
                : listVehicleGroupOrigin.Where(x => x.Name.UnSignContains(text)).ToObservableCollection();
        }

        private void SelectGroup(ItemTappedEventArgs args)
        {
            // Null args, or a tapped item that is not a VehicleGroupLookUpItem, do nothing.
            if (args?.ItemData is VehicleGroupLookUpItem item)
            {
                // The flag changes on the shared item object, so the tick survives later searches
                // and is seen by Confirm.
                item.IsSelected = !item.IsSelected;
            }
        }

        /// <summary>The ticked groups count whether or not the search shows them.</summary>
        private void Confirm()
        {
            SafeExecute(async () =>
            {
                // The ticked groups keep the order in which the service returned them.
                var selected = listVehicleGroupOrigin.Where(x => x.IsSelected).Select(x => x.Group).ToList();
                // Both parameters carry the same groups in the same order: an int[] of
                // PK_VehicleGroupID and the List of VehicleGroupModel.
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "VehicleGroups", selected.Select(x => x.PK_VehicleGroupID).ToArray() },
                    { "VehicleGroupFull", selected }
                }, true, true);
            });
        }
    }
}
