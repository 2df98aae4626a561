/*
 * Lets the user pick several entries from a list passed in through navigation parameters, with
 * search, tap-to-toggle and a select-all switch. OnNavigatedTo loads DataFull, marks the entries
 * whose keys appear in the caller's SelectedDatas, and copies the list into DataSearch, which the
 * page shows. Typing rebuilds DataSearch from DataFull after a 500 ms pause. Taps and select-all
 * change IsSelected on the rows in DataSearch. ConfirmCommand collects the entries of DataFull
 * whose IsSelected is set, publishes them as a SelectMultiComboboxEvent and navigates back.
 */
using BriviRel.Entities;
using BriviRel.Utilities;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace BriviRel.Core.ViewModels
{
    public class ComboboxPageMultiSelectViewModel : ViewModelBase
    {
        #region Binding
        bool _isShowSelectAll;
        public bool IsShowSelectAll
        {
            get
            {
                return _isShowSelectAll;
            }
            set
            {
                SetProperty(ref _isShowSelectAll, value);
            }
        }
        /// <summary>
        /// SelectedValueCommand sets this to whether every shown row is selected, and
        /// OnPropertyChanged reacts to its changes by updating the rows.
        /// </summary>
        bool _isSelectAll;
        public bool IsSelectAll
        {
            get
            {
                return _isSelectAll;
            }
            set
            {
                SetProperty(ref _isSelectAll, value);
            }
        }
        /// <summary>
        /// The rows on screen: all of DataFull after navigation, or the result of the latest
        /// search.
        /// </summary>
        private ObservableCollection<ComboboxRequest> _dataSearch;
        public ObservableCollection<ComboboxRequest> DataSearch
        {
            get
            {
                return _dataSearch;
            }
            set
            {
                SetProperty(ref _dataSearch, value);
            }
        }
        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                SetProperty(ref _searchText, value);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Token source of the pending search; each new keystroke cancels it, so only text left
        /// unchanged for 500 ms is searched.
        /// </summary>
        CancellationTokenSource cts;
        /// <summary>
        /// Searches filter this list, not DataSearch, so clearing the text brings back every entry.
        /// </summary>
        public List<ComboboxRequest> DataFull = new List<ComboboxRequest>();
        /// <summary>
        /// Keys the caller marked as already chosen; they are compared with each entry's Key as
        /// trimmed strings.
        /// </summary>
        private object[] SelectedDatas;
        #endregion
        #region Constructor
        public short ComboboxType { get; set; }
        public ComboboxPageMultiSelectViewModel(INavigationService navigationService) : base(navigationService)
        {

        }
        #endregion
        #region Overrides
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                if (parameters.TryGetValue("SelectedDatas", out object[] selectedDatas))
                {
                    SelectedDatas = selectedDatas;
                }
                if (parameters.TryGetValue("IsShowSelectedAll", out bool showAll))
                {
                    IsShowSelectAll = showAll;
                }
                if (parameters.ContainsKey("dataCombobox"))
                {
                    var data = parameters.GetValue<List<ComboboxRequest>>("dataCombobox");
                    if (data != null)
                    {
                        DataFull = data;
                        // Without preselected keys, the incoming IsSelected values and the
                        // incoming order are kept as they are.
                        if (SelectedDatas != null && SelectedDatas.Count() > 0)
                        {
                            // loc ra item check
                            DataFull.ToList().ForEach(x =>
                            {
                                // Both sides go through ToString().Trim(), so a selected value "
                                // 12" and an int Key 12 both become "12" and match.
                                if (SelectedDatas.FirstOrDefault(y => y.ToString().Trim() == x.Key.ToString().Trim()) != null)
                                {
                                    x.IsSelected = true;
                                }
                                else
                                {
                                    x.IsSelected = false;
                                }
                            });
                            // OrderByDescending on a bool puts selected entries first and keeps
                            // the list order within each group, e.g. [A, B*, C, D*] becomes [B*,
                            // D*, A, C].
                            DataFull = DataFull.OrderByDescending(vg => vg.IsSelected).ToList();
                        }
                        DataSearch = DataFull.ToObservableCollection();
                        // ComboboxType and Title are read only when a non-null list came in;
                        // ComboboxType is later copied into every confirmed response.
                        ComboboxType = parameters.GetValue<short>("ComboboxType");
                        Title = parameters.GetValue<string>("Title");
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(IsSelectAll))
            {
                // Select-all acts on DataSearch only, so after a search it marks just the rows
                // that were found.
                if (IsSelectAll)
                {
                    foreach (var item in DataSearch)
                    {
                        item.IsSelected = true;
                    }
                }
                else
                {
                    // Rows are cleared only when all are still selected. A tap that unselects one
                    // row sets IsSelectAll to false, and the other rows stay selected: with 3 rows
                    // all selected, tapping one leaves 2 selected. Turning the switch off from a
                    // fully selected list clears every row.
                    if (DataSearch.All(s => s.IsSelected == true))
                    {
                        foreach (var item in DataSearch)
                        {
                            item.IsSelected = false;
                        }
                    }
                }
            }
        }
        #endregion
        public ICommand SelectAllRowCommand
        {
            get
            {
                return new Command(() =>
                {
                    SafeExecute(() =>
                    {
                        // Only flips the flag; the rows are updated by OnPropertyChanged.
                        IsSelectAll = !IsSelectAll;
                    });
                });
            }
        }
        public ICommand SearchValueCommmand
        {
            get
            {
                return new Command<TextChangedEventArgs>((arg) =>
                {
                    SearchValue(arg);
                });
            }
        }
        void SearchValue(TextChangedEventArgs args)
        {
            if (cts != null)
            {
                // Cancelling makes the earlier Task.Delay throw, so that run ends as Canceled and
                // its continuation skips the update.
                cts.Cancel(true);
            }
            cts = new CancellationTokenSource();

            async Task<List<ComboboxRequest>> LoadSearch()
            {
                // If another keystroke arrives within these 500 ms, this run is cancelled.
                await Task.Delay(500, cts.Token);

                if (string.IsNullOrWhiteSpace(args.NewTextValue))
                {
                    // Empty or whitespace text returns a copy of the full list.
                    return DataFull.ToList();
                }

                // Entries with a null Value never match a non-empty search.
                return DataFull.FindAll(vg => vg.Value != null && vg.Value.UnSignContains(args.NewTextValue));
            }

            // The continuation runs on every outcome, so it checks the status itself. It replaces
            // DataSearch on the main thread because the page is bound to it.
            _ = Task.Run(() => LoadSearch(), cts.Token).ContinueWith(task =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (task.Status == TaskStatus.RanToCompletion)
                    {
                        var dataSearch = task.Result;
                        DataSearch = dataSearch.ToObservableCollection();
                    }
                });
            });
        }

        public Command SelectedValueCommand
        {
            get
            {
                return new Command<ItemTappedEventArgs>((args) =>
                {
                    try
                    {
                        if (args == null)
                        {
                            return;
                        }
                        if (args.ItemData is ComboboxRequest item)
                        {
                            if (item.IsSelected)
                            {
                                item.IsSelected = false;
                            }
                            else
                            {
                                item.IsSelected = true;
                            }
                        }
                        // Recomputes the switch after every tap; it becomes true once the last
                        // unselected shown row is tapped.
                        IsSelectAll = DataSearch.All(s => s.IsSelected == true);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
                    }
                }
                );
            }
        }
        public Command ConfirmCommand
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {

                        // Selection is read from DataFull, so rows hidden by the current search
                        // still count if they were selected earlier.
                        var data = DataFull.FindAll(g => g.IsSelected);
                        ComboboxMultiResponse request = new ComboboxMultiResponse
                        {
                            ComboboxType = ComboboxType
                        };
                        var listData = new List<ComboboxMtResponse>();
                        foreach (var item in data)
                        {
                            listData.Add(new ComboboxMtResponse() { Key = item.Key, Value = item.Value, ComboboxType = ComboboxType });
                        }

                        request.ListData = listData;

                        // Listeners of SelectMultiComboboxEvent get the chosen keys and values,
                        // each tagged with ComboboxType, before the page goes back.
                        EventAggregator.GetEvent<SelectMultiComboboxEvent>().Publish(request);
                        await NavigationService.GoBackAsync(null, true, true);

                    }
                    catch (Exception ex)
                    {
                        Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
                    }
                });
            }
        }
    }
}
