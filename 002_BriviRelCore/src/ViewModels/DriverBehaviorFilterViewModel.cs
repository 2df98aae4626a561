/*
 * Backs a filter screen for driver-behavior records. It keeps a FilterObject and lets the user
 * pick a behavior type, vehicle groups and vehicle plates on separate picker pages. Picks come
 * back by two routes: combobox events handled by UpdateCombobox and UpdateMultiCombobox, and
 * navigation parameters from the vehicle-group lookup read in OnNavigatedTo. Initialize loads the
 * vehicle groups and copies an incoming filter into the bound display properties. Apply and reset
 * both go back to the previous page with Filter under the FilterParams key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Extensions;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    public class DriverBehaviorFilterViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of the vehicle-group list. Initialize uses it to fill VehicleGroupModels.
        /// </summary>
        private readonly IVehicleOnlineService _vehicleOnlineService;
        public DriverBehaviorFilterViewModel(INavigationService navigationService, IVehicleOnlineService vehicleOnlineService) : base(navigationService)
        {
            _vehicleOnlineService = vehicleOnlineService;
            // The picker pages report their choices through these two events. The matching
            // Unsubscribe calls in OnDestroy pair with these Subscribe calls, so a destroyed page
            // stops reacting to later picks.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);

            SelectBehaviorTypeCommand = new DelegateCommand(SelectBehaviorType);
            SetFilterCommand = new DelegateCommand(SetFilter);
            ResetFilterCommand = new DelegateCommand(ResetFilter);
            SelectListVehicleCommand = new DelegateCommand(SelectListVehicle);
            SelectVehicleGroupFilterCommand = new DelegateCommand(SelectVehicleGroupFilter);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
        }
        /// <summary>
        /// Groups are loaded before the incoming filter is read. OnNavigatedTo later relies on
        /// VehicleGroupModels to turn group ids into names.
        /// </summary>
        public override async void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // VehicleGroupModels starts as an empty list, so the first Initialize always fetches.
            // Later calls skip the fetch once groups are held.
            if (VehicleGroupModels == null || !VehicleGroupModels.Any())
            {
                VehicleGroupModels = await _vehicleOnlineService.GetListVehicleGroupAsync(UserInfo.UserId, CurrentComanyID);
            }

            if (parameters.TryGetValue("FilterParams", out FilterObject filterAlertLog))
            {
                // This writes the backing field directly, so no change notice is raised for Filter
                // itself. The display properties below are set one by one so the view shows the
                // passed-in choices.
                filter = filterAlertLog;
                SelectedBehaviorName = Filter.SelectedBehaviorName;
                SelectedVehicleGroupName = Filter.SelectedVehicleGroupName;
                SelectedVehicleName = Filter.SelectedVehicleName;
                MinSpeed = Filter.MinSpeed;
                MaxSpeed = Filter.MaxSpeed;
            }
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The group lookup page sends back the full chosen groups under VehicleGroupFull. Only
            // their ids are kept in the filter.
            if (parameters.TryGetValue("VehicleGroupFull", out List<VehicleGroupModel> vehicleGroups))
            {
                Filter.VehicleGroup = vehicleGroups.Select(s => s.PK_VehicleGroupID)?.ToList();
                // Names come from VehicleGroupModels in that list's order, not in pick order. For
                // example, ids 7 and 4 with names B and A held in order A, B give "A,B".
                Filter.SelectedVehicleGroupName = string.Join(",", VehicleGroupModels.Where(s => Filter.VehicleGroup.Contains(s.PK_VehicleGroupID)).Select(s => s.Name));
                SelectedVehicleGroupName = Filter.SelectedVehicleGroupName;
                // Plates are filled from the chosen groups only when groups exist and
                // VehiclePlates is an existing but empty list. A null plate list, or one the user
                // already filled, is left as is.
                if (Filter != null && Filter.VehicleGroup != null && Filter.VehicleGroup.Any() && Filter.VehiclePlates != null && !Filter.VehiclePlates.Any())
                {
                    // Vehicles with an excluded MessageId are dropped; the rest are matched by
                    // the chosen groups, or by the hidden-feature test when no group is chosen.
                    StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive &&
                                               x.MessageId != (int)MessageType.AlarmListener &&
                                               x.MessageId != (int)MessageType.LogInOut &&
                                               x.MessageId != 3 &&
                                               x.MessageId != 2 &&
                                               (Filter.VehicleGroup != null && Filter.VehicleGroup.Any()
                                               ? x.GroupIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Exists(g => Filter.VehicleGroup.Contains(Convert.ToInt32(g)))
                                               : !x.Flags.IsHiddenAllFeature()))
                                       .ToList().ForEach(s => { Filter.VehiclePlates.Add(s.VehiclePlate); });
                }
            }
        }
        /// <summary>
        /// Only BehaviorType picks are handled here. The key is turned into a string and then an
        /// int, so it must hold the integer value that SelectBehaviorType put in.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param.ComboboxType == (int)ComboboxType.BehaviorType)
            {
                Filter.BehaviorType = (AICAMEventType)Convert.ToInt32(param.Key.ToString());
                // The description text of the enum value is what the view shows as the selected
                // behavior.
                Filter.SelectedBehaviorName = Filter.BehaviorType.ToDescription();
                SelectedBehaviorName = Filter.SelectedBehaviorName;
            }
        }

        /// <summary>
        /// Handles the vehicle multi-select. A null or empty selection leaves the earlier plates
        /// and display text untouched, so clearing every pick does not clear the filter.
        /// </summary>
        public override void UpdateMultiCombobox(ComboboxMultiResponse param)
        {
            if (param.ComboboxType == (int)ComboboxType.ListState)
            {
                var VehiclePlateStatesResponses = param.ListData;
                if(VehiclePlateStatesResponses != null && VehiclePlateStatesResponses.Count > 0)
                {
                    // The list is rebuilt rather than appended to, so the result is exactly the
                    // returned picks. Keys are plates because SelectListVehicle puts plates in
                    // Key.
                    Filter.VehiclePlates = new List<string>();
                    foreach (ComboboxMtResponse x in VehiclePlateStatesResponses)
                    {
                        Filter.VehiclePlates.Add(x.Key.ToString());
                    }

                    // Plates are joined with a comma and a space. For example, P1 and P2 give "P1,
                    // P2", while group names use a bare comma.
                    Filter.SelectedVehicleName = string.Join(", ", Filter.VehiclePlates);
                    SelectedVehicleName = Filter.SelectedVehicleName;
                }
            }
        }

        #region [ Propeties ]
        public FilterObject Filter
        {
            get => filter;
            set
            {
                SetProperty(ref filter, value);
            }
        }

        public string SelectedVehicleGroupName
        {
            get => selectedVehicleGroupName;
            set
            {
                SetProperty(ref selectedVehicleGroupName, value);
            }
        }

        public string SelectedVehicleName
        {
            get => selectedVehicleName;
            set
            {
                SetProperty(ref selectedVehicleName, value);
            }
        }
        public string SelectedBehaviorName
        {
            get => selectedBehaviorName;
            set
            {
                SetProperty(ref selectedBehaviorName, value);
            }
        }
        /// <summary>
        /// MinSpeed and MaxSpeed are edited apart from Filter. They reach Filter only when
        /// SetFilter runs.
        /// </summary>
        public int? MinSpeed
        {
            get => minSpeed;
            set
            {
                SetProperty(ref minSpeed, value);
            }
        }
        public int? MaxSpeed
        {
            get => maxSpeed;
            set
            {
                SetProperty(ref maxSpeed, value);
            }
        }
        /// <summary>
        /// All five commands are set up in the constructor and never change.
        /// </summary>
        public DelegateCommand SelectBehaviorTypeCommand { get; }
        public DelegateCommand SetFilterCommand { get; }
        public DelegateCommand ResetFilterCommand { get; }
        public DelegateCommand SelectListVehicleCommand { get; }
        public DelegateCommand SelectVehicleGroupFilterCommand { get; }
        #endregion

        #region [ Methods ]
        private FilterObject filter;
        private string selectedVehicleGroupName;
        private string selectedVehicleName;
        private string selectedBehaviorName;
        private int? minSpeed;
        private int? maxSpeed;
        /// <summary>
        /// Starts empty rather than null, which makes the check in Initialize trigger the first
        /// fetch.
        /// </summary>
        List<VehicleGroupModel> VehicleGroupModels = new List<VehicleGroupModel>();

        /// <summary>
        /// Clears the filter through FilterObject.ResetFilter, then returns it at once. The display
        /// properties on this page are not cleared, since the page is left.
        /// </summary>
        private void ResetFilter()
        {
            SafeExecute(async () =>
            {
                Filter.ResetFilter();
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "FilterParams", Filter }
                });
            });
        }
        /// <summary>
        /// The speed bounds are copied in first so the returned filter carries the edited values.
        /// Other fields were already written into Filter as each pick came back.
        /// </summary>
        private void SetFilter()
        {
            SafeExecute(async () =>
            {
                Filter.MinSpeed = MinSpeed;
                Filter.MaxSpeed = MaxSpeed;
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "FilterParams", Filter }
                });
            });
        }
        private void SelectBehaviorType()
        {
            SafeExecute(async () =>
            {
                // Offers five behavior types. Each key is the enum's integer value, which
                // UpdateCombobox casts back, and each value is the enum description shown in the
                // list.
                var behaviorTypes = new List<ComboboxRequest>
                    {
                          new ComboboxRequest { Key = (int)AICAMEventType.ViOlateSpeeding, Value = AICAMEventType.ViOlateSpeeding.ToDescription() },
                          new ComboboxRequest { Key = (int)AICAMEventType.NoSeatbelt, Value = AICAMEventType.NoSeatbelt.ToDescription() },
                          new ComboboxRequest { Key = (int)AICAMEventType.Smoking, Value = AICAMEventType.Smoking.ToDescription() },
                          new ComboboxRequest { Key = (int)AICAMEventType.PhoneCalling, Value = AICAMEventType.PhoneCalling.ToDescription() },
                          new ComboboxRequest { Key = (int)AICAMEventType.SleepyDriving, Value = AICAMEventType.SleepyDriving.ToDescription()}
                    };

                // The result does not come from this await. It arrives later through
                // SelectComboboxEvent.
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
                {
                    { "dataCombobox", behaviorTypes },
                    { "ComboboxType", ComboboxType.BehaviorType },
                    { "Title", "Chọn trạng thái ẩn" }
                }, true, true);
            });
        }

        /// <summary>
        /// Lists vehicles using the same rule as OnNavigatedTo: some message ids are left out, then
        /// vehicles are kept by chosen groups, or by the hidden-feature flag when no group is
        /// chosen.
        /// </summary>
        private void SelectListVehicle()
        {

            SafeExecute(async () =>
            {
                List<ComboboxRequest> vehicleState = new List<ComboboxRequest>();
                StaticSettings.ListVehicleOnline.Where(x => x.MessageId != (int)MessageType.Comprehensive &&
                                               x.MessageId != (int)MessageType.AlarmListener &&
                                               x.MessageId != (int)MessageType.LogInOut &&
                                               x.MessageId != 3 &&
                                               x.MessageId != 2 &&
                                               (Filter.VehicleGroup != null && Filter.VehicleGroup.Any()
                                               ? x.GroupIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().Exists(g => Filter.VehicleGroup.Contains(Convert.ToInt32(g)))
                                               : !x.Flags.IsHiddenAllFeature()))
                                       .ToList().ForEach(s =>
                                       {
                                           // Key holds the plate, which is what
                                           // UpdateMultiCombobox stores. Value holds the private
                                           // code the user sees.
                                           vehicleState.Add(new ComboboxRequest { Key = s.VehiclePlate, Value = s.PrivateCode });
                                       });

                // An empty array means nothing is preselected. Otherwise the current plates are
                // boxed to objects to match the picker's SelectedDatas parameter.
                var selectedIDs = new object[0];
                if (Filter.VehiclePlates != null && Filter.VehiclePlates.Any())
                {
                    selectedIDs = Filter.VehiclePlates.Select(x => (object)x).ToArray();
                }

                // The picker also offers a select-all option. Its result comes back through
                // SelectMultiComboboxEvent, not through this call.
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxMultiSelectPage", new NavigationParameters
                {
                    { "dataCombobox", vehicleState },
                    { "ComboboxType", (int)ComboboxType.ListState },
                    { "Title", MobileResource.SupportClient_Title_SelectVehicle},
                    { "SelectedDatas", selectedIDs },
                    { "IsShowSelectedAll", true }
                }, true, true);
            });
        }
        private void SelectVehicleGroupFilter()
        {
            SafeExecute(async () =>
            {
                // The current group ids are passed so the lookup page can preselect them. This
                // reads Filter.VehicleGroup directly, so that list must be set before this command
                // runs.
                var para = new NavigationParameters
                {
                    { "VehicleGroupsSelected", Filter.VehicleGroup.ToArray()},
                };
                // The chosen groups come back under VehicleGroupFull and are handled in
                // OnNavigatedTo.
                await NavigationService.NavigateAsync("BaseNavigationPage/VehicleGroupLookUp", parameters: para, true, true);
            });
        }
        #endregion
    }
}
