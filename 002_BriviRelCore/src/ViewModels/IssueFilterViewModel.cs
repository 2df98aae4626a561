/*
 * Holds the filter that the support-issue list passes in: a date range, vehicle groups, one
 * vehicle and one support category. Each part falls back to "All", or to the last seven days, when
 * its key is missing. Initialize reads the incoming keys and loads the categories in the
 * background. The picker pages report back in two ways: dates and the category come through
 * aggregator events, and the vehicle and groups come through navigation parameters read in
 * OnNavigatedTo. ApplyFilter checks the range and returns the same six keys that Initialize reads,
 * so the next visit starts from the filter just applied. ResetFilter restores the defaults without
 * leaving the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// The filter of the support issues (IssueFilterPage): date range, vehicle group, vehicle and
    /// category. It takes and hands back the six keys SupportIssueViewModel sends.
    /// </summary>
    public class IssueFilterViewModel : ViewModelBase
    {
        /// <summary>
        /// Picker codes sent to SelectDateCalendar as "PickerType" and matched when the date comes
        /// back, so UpdateDate knows which end of the range to set.
        /// </summary>
        private const int FromDatePicker = 1;
        private const int ToDatePicker = 2;
        /// <summary>
        /// Tag sent with the category combobox; UpdateCombobox ignores any response carrying
        /// another type.
        /// </summary>
        private const short SupportCategoryCombobox = 1;

        private readonly ISupportIssueService _supportIssueService;
        /// <summary>
        /// Sorted by OrderNo once loaded. It stays empty until the background load ends, so opening
        /// the combobox before then offers only "All".
        /// </summary>
        private List<SupportCategoryResponse> listSupportCategory = new List<SupportCategoryResponse>();
        private List<VehicleGroupModel> listSelectedVehicleGroup = new List<VehicleGroupModel>();

        public IssueFilterViewModel(INavigationService navigationService, ISupportIssueService supportIssueService) : base(navigationService)
        {
            _supportIssueService = supportIssueService;
            // Subscribed here and removed in OnDestroy; without the unsubscribe, a destroyed
            // filter page would keep reacting to dates and combobox picks.
            EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);

            SelectFromDateCommand = new DelegateCommand(() => SelectDate(SelectedFromDate, FromDatePicker));
            SelectToDateCommand = new DelegateCommand(() => SelectDate(SelectedToDate, ToDatePicker));
            SelectVehicleCommand = new DelegateCommand(SelectVehicle);
            SelectSupportCategoryCommand = new DelegateCommand(SelectSupportCategory);
            ResetFilterCommand = new DelegateCommand(ResetFilter);
            ApplyFilterCommand = new DelegateCommand(ApplyFilter);
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            Title = "Lọc phản hồi";
            VehicleGroups = parameters.GetValue<int[]>("VehicleGroups");
            // A missing category or vehicle becomes an "All" entry built locally, with an empty
            // Code or a VehicleId of 0.
            SelectedSupportCategory = parameters.GetValue<SupportCategoryResponse>("SupportCategory") ?? AllCategories();
            SelectedVehicle = parameters.GetValue<Vehicle>("Vehicle") ?? AllVehicles();
            // The keys carry a trailing space and must match the ones written by ApplyFilter
            // character for character. Without them the range runs from midnight six days back to
            // now: a call on the 10th at 15:00 gives the 4th at 00:00 to the 10th at 15:00.
            SelectedFromDate = parameters.ContainsKey("FromDate ") ? parameters.GetValue<DateTime>("FromDate ") : DateTime.Now.Date.AddDays(-6);
            SelectedToDate = parameters.ContainsKey("ToDate ") ? parameters.GetValue<DateTime>("ToDate ") : DateTime.Now;
            ListSelectedVehicleGroup = parameters.GetValue<List<VehicleGroupModel>>("VehicleGroupFull") ?? new List<VehicleGroupModel>();

            // The category language follows the app's current culture. A null result becomes an
            // empty list, so SelectSupportCategory and UpdateCombobox can always enumerate it.
            RunOnBackground(async () => await _supportIssueService.GetListSupportCategory((int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English)),
                result => listSupportCategory = result?.OrderBy(x => x.OrderNo).ToList() ?? new List<SupportCategoryResponse>());
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Runs when VehicleLookUp goes back with a pick; only the keys that are present are
            // applied, so returning without a vehicle keeps the current one.
            if (parameters.TryGetValue("Vehicle", out Vehicle vehicle))
            {
                SelectedVehicle = vehicle;
            }
            if (parameters.TryGetValue("VehicleGroups", out int[] groups))
            {
                VehicleGroups = groups;
                // The full group list is refreshed together with the ids, so the joined names
                // match the groups sent back.
                ListSelectedVehicleGroup = parameters.GetValue<List<VehicleGroupModel>>("VehicleGroupFull") ?? new List<VehicleGroupModel>();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            EventAggregator.GetEvent<SelectDateEvent>().Unsubscribe(UpdateDate);
            EventAggregator.GetEvent<SelectComboboxEvent>().Unsubscribe(UpdateCombobox);
        }

        private DateTime selectedFromDate;
        public DateTime SelectedFromDate
        {
            get => selectedFromDate;
            set => SetProperty(ref selectedFromDate, value);
        }

        private DateTime selectedToDate;
        public DateTime SelectedToDate
        {
            get => selectedToDate;
            set => SetProperty(ref selectedToDate, value);
        }

        private Vehicle selectedVehicle;
        public Vehicle SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }

        private SupportCategoryResponse selectedSupportCategory;
        public SupportCategoryResponse SelectedSupportCategory
        {
            get => selectedSupportCategory;
            set => SetProperty(ref selectedSupportCategory, value);
        }

        /// <summary>The vehicle groups chosen; their names are shown joined.</summary>
        public List<VehicleGroupModel> ListSelectedVehicleGroup
        {
            get => listSelectedVehicleGroup;
            set
            {
                SetProperty(ref listSelectedVehicleGroup, value);
                RaisePropertyChanged(nameof(ListSelectedVehicleGroupName));
            }
        }

        /// <summary>
        /// Example: groups named A and B give "A, B"; an empty list gives the All label.
        /// </summary>
        public string ListSelectedVehicleGroupName => ListSelectedVehicleGroup == null || ListSelectedVehicleGroup.Count == 0
            ? MobileResource.Common_Label_All
            : string.Join(", ", ListSelectedVehicleGroup.Select(x => x.Name));

        public DelegateCommand SelectFromDateCommand { get; }

        public DelegateCommand SelectToDateCommand { get; }

        public DelegateCommand SelectVehicleCommand { get; }

        public DelegateCommand SelectSupportCategoryCommand { get; }

        public DelegateCommand ResetFilterCommand { get; }

        public DelegateCommand ApplyFilterCommand { get; }

        private static Vehicle AllVehicles() => new Vehicle { VehicleId = 0, PrivateCode = MobileResource.Common_Label_All };

        private static SupportCategoryResponse AllCategories() => new SupportCategoryResponse { Code = string.Empty, Name = MobileResource.Common_Label_All };

        private void SelectDate(DateTime date, int pickerType)
        {
            // The current date goes along so the calendar opens on it; the chosen date comes back
            // as a SelectDateEvent handled by UpdateDate.
            SafeExecute(async () => await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
            {
                { "DataPicker", date },
                { "PickerType", pickerType }
            }));
        }

        /// <summary>
        /// A date with any other picker type is ignored.
        /// </summary>
        private void UpdateDate(PickerDateResponse date)
        {
            if (date.PickerType == FromDatePicker)
            {
                // The time is dropped so the range starts at midnight.
                SelectedFromDate = date.Value.Date;
            }
            else if (date.PickerType == ToDatePicker)
            {
                // The end of the day chosen, so the issues of that day are kept.
                SelectedToDate = date.Value.Date.AddDays(1).AddTicks(-1);
            }
        }

        private void SelectVehicle()
        {
            // The groups already chosen are passed to the lookup, and null becomes an empty array;
            // the picked vehicle comes back through OnNavigatedTo.
            SafeExecute(async () => await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
            {
                { "IsShowSelectedAll", true },
                { "VehicleGroupsSelected", VehicleGroups ?? new int[0] }
            }, true, true));
        }

        /// <summary>Offers "All" and the categories in ComboboxPage.</summary>
        private void SelectSupportCategory()
        {
            SafeExecute(async () =>
            {
                // The All entry has an empty key, the same as AllCategories. It is marked selected
                // when the current category has no code; every other entry is marked by comparing
                // codes.
                var items = new List<ComboboxRequest> { new ComboboxRequest { Key = string.Empty, Value = MobileResource.Common_Label_All } };
                items.AddRange(listSupportCategory.Select(x => new ComboboxRequest { Key = x.Code, Value = x.Name, IsSelected = x.Code == SelectedSupportCategory.Code }));
                items[0].IsSelected = string.IsNullOrEmpty(SelectedSupportCategory.Code);
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
                {
                    { "dataCombobox", items },
                    { "ComboboxType", SupportCategoryCombobox },
                    { "Title", "Danh mục hỗ trợ" }
                }, true, true);
            });
        }

        public override void UpdateCombobox(ComboboxResponse param)
        {
            if (param?.ComboboxType == SupportCategoryCombobox)
            {
                var code = param.Key as string;
                // An unknown or empty key, including the All entry's, falls back to a new All
                // category.
                SelectedSupportCategory = listSupportCategory.FirstOrDefault(x => x.Code == code) ?? AllCategories();
            }
        }

        private void ResetFilter()
        {
            // The same defaults as Initialize, applied in place; nothing reaches the list until
            // ApplyFilter runs.
            SelectedFromDate = DateTime.Now.Date.AddDays(-6);
            SelectedToDate = DateTime.Now;
            SelectedVehicle = AllVehicles();
            SelectedSupportCategory = AllCategories();
            VehicleGroups = new int[0];
            ListSelectedVehicleGroup = new List<VehicleGroupModel>();
        }

        /// <summary>Hands the filter back to the issue list, which loads the issues again.</summary>
        private void ApplyFilter()
        {
            SafeExecute(async () =>
            {
                // Equal dates pass; only a start after the end is refused, and the page stays open
                // after the error message.
                if (SelectedFromDate > SelectedToDate)
                {
                    DisplayMessage.ShowMessageError("Từ ngày phải nhỏ hơn đến ngày", 5000);
                    return;
                }
                // The keys are the same ones read in Initialize, trailing spaces included, so
                // passing them back in restores this filter.
                await NavigationService.GoBackAsync(new NavigationParameters
                {
                    { "VehicleGroups", VehicleGroups ?? new int[0] },
                    { "SupportCategory", SelectedSupportCategory },
                    { "Vehicle", SelectedVehicle },
                    { "FromDate ", SelectedFromDate },
                    { "ToDate ", SelectedToDate },
                    { "VehicleGroupFull", ListSelectedVehicleGroup }
                }, true, true);
            });
        }
    }
}
