/*
 * Loads the company's alert types and ticks those whose ids are in the rule's AlertTypeIDs. The
 * user can filter the types by name and tick them one by one or all at once. Next then writes the
 * ticked ids back into the rule and passes the rule on to AlertVehicleSettingPage. listOrigin
 * holds every type with its tick, while ListAlertCompanyConfig shows the filtered subset of those
 * same objects. IsAllAlertCompanySelected is worked out again after each change to what is shown
 * or ticked.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BriviRel.Core.Resources;
using BriviRel.Entities.RequestEntity.Alert;
using BriviRel.Service;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// First step of a rule for receiving alerts ("AlertConfigRequest"): tick the alert types, then
    /// go on to the vehicles. The types the rule holds come ticked.
    /// </summary>
    public class AlertConfigSettingViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;
        /// <summary>
        /// Every type found, filtered or not; the rows shown are these same objects, so changing
        /// the filter text never loses a tick.
        /// </summary>
        private List<AlertTypeObject> listOrigin = new List<AlertTypeObject>();

        public AlertConfigSettingViewModel(INavigationService navigationService, IAlertService alertService) : base(navigationService)
        {
            _alertService = alertService;
            GoBackCommand = new DelegateCommand(() => SafeExecute(async () => await NavigationService.GoBackAsync()));
            SearchAlertCommand = new DelegateCommand<TextChangedEventArgs>(args => Filter(args?.NewTextValue));
            TapListAlertCompanyCommand = new DelegateCommand<ItemTappedEventArgs>(Tap);
            SelectedAllAlertCompanyCommand = new DelegateCommand(SelectAll);
            GoToSelectVehicle = new DelegateCommand(Next);
        }

        public AlertUserConfigurationsRequest AlertConfigRequest { get; set; }

        private ObservableCollection<AlertTypeObject> listAlertCompanyConfig = new ObservableCollection<AlertTypeObject>();
        public ObservableCollection<AlertTypeObject> ListAlertCompanyConfig
        {
            get => listAlertCompanyConfig;
            set => SetProperty(ref listAlertCompanyConfig, value);
        }

        private bool isExistData;
        public bool IsExistData
        {
            get => isExistData;
            set => SetProperty(ref isExistData, value);
        }

        private bool isAllAlertCompanySelected;
        public bool IsAllAlertCompanySelected
        {
            get => isAllAlertCompanySelected;
            set => SetProperty(ref isAllAlertCompanySelected, value);
        }

        public ICommand GoBackCommand { get; }

        public ICommand SearchAlertCommand { get; }

        public ICommand TapListAlertCompanyCommand { get; }

        public ICommand SelectedAllAlertCompanyCommand { get; }

        public ICommand GoToSelectVehicle { get; }

        public override void Initialize(INavigationParameters parameters)
        {
            AlertConfigRequest = parameters.GetValue<AlertUserConfigurationsRequest>("AlertConfigRequest");
            // Ids are compared as text: "3,7" splits into "3" and "7", so type 7 comes ticked.
            // With no rule or no ids, the split gives one empty string, which matches no id.
            var selected = (AlertConfigRequest?.AlertTypeIDs ?? string.Empty).Split(',');
            RunOnBackground(() => _alertService.GetAlertTypeAsync(CurrentComanyID), result =>
            {
                listOrigin = result.Select(x => new AlertTypeObject { Id = x.Id, AlertName = x.Name, IsSelected = selected.Contains(x.Id.ToString()) }).ToList();
                // False when the company has no alert types at all, as opposed to a filter that
                // matches nothing.
                IsExistData = listOrigin.Count > 0;
                Filter(null);
            });
        }

        /// <summary>The later steps hand the rule back when the user steps back to this one.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.TryGetValue("AlertConfigRequest", out AlertUserConfigurationsRequest request) && request != null)
            {
                AlertConfigRequest = request;
            }
        }

        private void Filter(string text)
        {
            // The match ignores case and the spaces around the typed text: "speed " finds "Over
            // Speed". Empty or whitespace text shows every type.
            ListAlertCompanyConfig = listOrigin.Where(x => string.IsNullOrWhiteSpace(text) || x.AlertName.ToLower().Contains(text.Trim().ToLower())).ToObservableCollection();
            UpdateAllSelected();
        }

        private void Tap(ItemTappedEventArgs args)
        {
            if (args?.ItemData is AlertTypeObject alertType)
            {
                alertType.IsSelected = !alertType.IsSelected;
                UpdateAllSelected();
            }
        }

        /// <summary>Ticks every type shown, or unticks them when all were ticked.</summary>
        private void SelectAll()
        {
            // Only the rows shown change; types hidden by the filter keep their ticks.
            var select = !IsAllAlertCompanySelected;
            foreach (var alertType in ListAlertCompanyConfig)
            {
                alertType.IsSelected = select;
            }
            UpdateAllSelected();
        }

        private void UpdateAllSelected()
        {
            // An empty list counts as not all ticked, so the select-all box clears when the filter
            // matches nothing.
            IsAllAlertCompanySelected = ListAlertCompanyConfig.Count > 0 && ListAlertCompanyConfig.All(x => x.IsSelected);
        }

        private void Next()
        {
            // Ticks are read from the whole list, not from the filtered rows, so ticked types
            // hidden by the filter still go into the rule.
            var selected = listOrigin.Where(x => x.IsSelected).Select(x => x.Id.ToString()).ToList();
            // A page opened without "AlertConfigRequest" shows this same message, since there is
            // no rule to fill.
            if (selected.Count == 0 || AlertConfigRequest == null)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Get("AlertConfig_Label_Required_Alert"));
                return;
            }
            // The rule is changed in place and handed on, so this page and the next step hold one
            // instance until OnNavigatedTo takes back the one the later step returns.
            AlertConfigRequest.AlertTypeIDs = string.Join(",", selected);
            SafeExecute(async () => await NavigationService.NavigateAsync("AlertVehicleSettingPage", new NavigationParameters { { "AlertConfigRequest", AlertConfigRequest } }));
        }
    }
}
