namespace BriviRel.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using BriviRel.Entities;
    using BriviRel.Service;
    using Prism.Commands;
    using Prism.Navigation;
    using Syncfusion.Data.Extensions;
    using Xamarin.Forms;
    using Syncfusion.ListView.XForms;
    using System;
    using System.Linq;
    using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

    /// <summary>
    /// Alert filter select type view model.
    /// </summary>
    public class AlertFilterSelectTypeViewModel : ViewModelBase
    {
        private readonly IAlertService _alertService;

        /// <summary>
        /// Keeps its value across navigations, because OnNavigatedTo only overwrites it when a
        /// non-empty value arrives.
        /// </summary>
        private string _selectedAlert = string.Empty;

        /// <summary>
        /// Gets the go back command.
        /// </summary>
        /// <value>The go back command.</value>
        public ICommand GoBackCommand { get; private set; }

        /// <summary>
        /// Gets the tap list alert command.
        /// </summary>
        /// <value>The tap list alert command.</value>
        public ICommand TapListAlertCommand { get; private set; }

        /// <summary>
        /// Gets the selected all alert company command.
        /// </summary>
        /// <value>The selected all alert company command.</value>
        public ICommand SelectedAllAlertCompanyCommand { get; private set; }

        /// <summary>
        /// Gets the search alert command.
        /// </summary>
        /// <value>The search alert command.</value>
        public ICommand SearchAlertCommand { get; private set; }

        private bool _isExistData;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:BriviRel.Core.ViewModels.AlertFilterSelectTypeViewModel"/> is exist data.
        /// </summary>
        /// <value><c>true</c> if is exist data; otherwise, <c>false</c>.</value>
        public bool IsExistData
        {
            get => _isExistData;
            set
            {
                SetProperty(ref _isExistData, value);
            }
        }

        private bool _isAllAlertCompanySelected;

        /// <summary>
        /// Gets or sets a value indicating whether this 
        /// <see cref="T:BriviRel.Core.ViewModels.AlertFilterSelectTypeViewModel"/> is all alert
        /// company selected.
        /// </summary>
        /// <value><c>true</c> if is all alert company selected; otherwise,
        /// <c>false</c>.</value>
        public bool IsAllAlertCompanySelected
        {
            get => _isAllAlertCompanySelected;
            set
            {
                SetProperty(ref _isAllAlertCompanySelected, value);
            }
        }

        /// <summary>
        /// The unfiltered entries. SearchAlert always filters from these, never from the list on
        /// screen.
        /// </summary>
        private List<AlertTypeObject> _alertListOrigin = new List<AlertTypeObject>();

        private ObservableCollection<AlertTypeObject> _alertList
        = new ObservableCollection<AlertTypeObject>();

        /// <summary>
        /// Gets or sets the alert list.
        /// </summary>
        /// <value>The alert list.</value>
        public ObservableCollection<AlertTypeObject> AlertList
        {
            get => _alertList;
            set
            {
                SetProperty(ref _alertList, value);
            }
        }

        private CancellationTokenSource cts;

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="T:BriviRel.Core.ViewModels.AlertFilterSelectTypeViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="alertService">Alert service.</param>
        public AlertFilterSelectTypeViewModel(
            INavigationService navigationService,
            IAlertService alertService)
            : base(navigationService)
        {
            GoBackCommand = new DelegateCommand(GoBack);
            _alertService = alertService;
            TapListAlertCommand = new DelegateCommand<ItemTappedEventArgs>(SelectedRow);
            SearchAlertCommand = new DelegateCommand<TextChangedEventArgs>(SearchAlert);
            SelectedAllAlertCompanyCommand = new DelegateCommand(SelectedAllAlertCompany);
        }

        /// <summary>
        /// When on is navigated to
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The current type id is read under the "AlertTime" key. A missing or empty value
            // keeps the earlier choice.
            if (parameters.TryGetValue("AlertTime", out string seletetedAlert) && !string.IsNullOrEmpty(seletetedAlert))
            {
                _selectedAlert = seletetedAlert;
            }
            GetData();
        }

        /// <summary>
        /// Returns without parameters, so the caller's current type is left as it was.
        /// </summary>
        private async void SelectedAllAlertCompany()
        {
            await NavigationService.GoBackAsync();
        }

        private void SearchAlert(TextChangedEventArgs arg)
        {
            // Debounce: each text change cancels the pending search. Only a change that is
            // followed by 500 ms with no further typing reaches the filter. A cancelled Task.Delay
            // throws, which ends that task before it filters.
            if (cts != null)
            {
                cts.Cancel(true);
            }

            cts = new CancellationTokenSource();
            Task.Run(async () =>
            {
                await Task.Delay(500, cts.Token);
                // Null text is treated as empty. Contains with an empty string matches every name,
                // so clearing the box brings back all entries.
                var SeachValue = arg.NewTextValue?.ToLower() ?? string.Empty;
                // The match ignores case through ToLower. Sorting by Id puts the Id 0 entry ahead
                // of any positive ids.
                var dataSearch = _alertListOrigin.Where(obj => obj.AlertName.ToLower().Contains(SeachValue)).OrderBy(obj => obj.Id);
                // The whole collection is replaced rather than edited, so the binding is notified
                // through the property setter.
                var searchResult = dataSearch.ToObservableCollection();
                Device.BeginInvokeOnMainThread(() => AlertList = searchResult);
            }, cts.Token);
        }

        private void GetData()
        {
            RunOnBackground(
                async () => await _alertService.GetAlertTypeAsync(UserInfo.CompanyId),
                result =>
                {
                    // Counts only the service results. The entry added below for all types does
                    // not affect IsExistData.
                    if (result.Count > 0)
                    {
                        IsExistData = true;
                    }
                    else
                    {
                        IsExistData = false;
                    }
                    // Id 0 marks the all-types entry. SelectedRow turns it into a null result.
                    AlertList.Add(new AlertTypeObject()
                    {
                        Id = 0,
                        AlertName = Resources.MobileResource.AlertConfig_Label_All,
                        IsSelected = false,
                    });
                    // A separate instance is added to each list, so the displayed entries and the
                    // search source never share objects.
                    _alertListOrigin.Add(new AlertTypeObject()
                    {
                        Id = 0,
                        AlertName = Resources.MobileResource.AlertConfig_Label_All,
                        IsSelected = false,
                    });
                    result.ForEach(obj =>
                    {
                        AlertList.Add(new AlertTypeObject()
                        {
                            Id = obj.Id,
                            AlertName = obj.Name,
                            IsSelected = false,
                        });
                        _alertListOrigin.Add(new AlertTypeObject()
                        {
                            Id = obj.Id,
                            AlertName = obj.Name,
                            IsSelected = false,
                        });
                    });

                    // Marking happens only after both lists are filled. Only the first entry with
                    // a matching id is marked.
                    if (!string.IsNullOrEmpty(_selectedAlert))
                    {
                        foreach (var alertType in AlertList)
                        {
                            // Convert.ToInt32 throws FormatException if the stored value is not
                            // numeric.
                            if (alertType.Id == Convert.ToInt32(_selectedAlert))
                            {
                                alertType.IsSelected = true;
                                break;
                            }
                        }
                    }
                });
        }

        private void SelectedRow(ItemTappedEventArgs row)
        {
            SafeExecute(async () =>
            {
                var alertType = row.ItemData as AlertTypeObject;
                // A tap whose item is not an AlertTypeObject does nothing.
                if (alertType != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    // The caller receives the object itself for a real type and null for the Id 0
                    // entry.
                    parameters.Add("AlertType", alertType.Id != 0 ? alertType : null);
                    await NavigationService.GoBackAsync(parameters);
                }
            });
        }

        private async void GoBack()
        {
            await NavigationService.GoBackAsync();
        }
    }

    /// <summary>
    /// Alert type object.
    /// </summary>
    public class AlertTypeObject : BaseModel
    {
        private int _id;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id
        {
            get => _id;
            set
            {
                SetProperty(ref _id, value);
            }
        }

        private string _name;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string AlertName
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
            }
        }

        private bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether <see
        /// cref="T:BriviRel.Core.ViewModels.AlertTypeObject"/> is selected.
        /// </summary>
        /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
