/*
 * Shows a route's cost breakdown and recomputes it as the user changes inputs. The breakdown
 * covers distance, toll, fuel and expense fees, plus a per-segment list and a short text summary
 * of the main roads. Initialize loads the route, vehicle, dates, granularity, locations and
 * selected expense types from navigation parameters. Later edits to the fuel norm or price, the
 * expense list, or the granularity update the shared DirectionDetail totals in place; a
 * granularity change also fetches a new route. Child pages are opened with the current selections,
 * and their results come back through OnNavigatedTo or the combobox event; GoBack hands the edited
 * state to the previous page.
 */
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// View model bound to the route detail page; DirectionDetail is the single object whose totals
    /// every calculation method reads and writes, and it is the object returned by GoBack.
    /// </summary>
    public class DirectionDetailForRouteViewModel : ViewModelBase
    {
        /// <summary>
        /// Typed as the interface although the constructor receives the concrete DirectionService.
        /// </summary>
        private readonly IDirectionService _directionService;

        /// <summary>
        /// Creates every command before the page can bind to it, and subscribes to
        /// SelectComboboxEvent so that choices made on the modal combobox page reach
        /// UpdateCombobox.
        /// </summary>
        public DirectionDetailForRouteViewModel(INavigationService navigationService,
                                                DirectionService directionService) :
            base(navigationService)
        {
            ToggleTollFeeDetailCommand = new DelegateCommand(ToggleTollFeeDetail);
            ToggleFuelFeeDetailCommand = new DelegateCommand(ToggleFuelFeeDetail);
            ToggleExpensesFeeDetailCommand = new DelegateCommand(ToggleExpensesFeeDetail);
            ToggleListDirectionRouteDetailCommand = new DelegateCommand(ToggleListDirectionRouteDetail);
            SelectVehicleTypeCommand = new DelegateCommand(SelectVehicleType);
            SelectExpensesTypeCommand = new DelegateCommand(SelectExpensesType);
            DeleteExpensesTypeCommand = new DelegateCommand<object>(DeleteExpensesType);
            CalculateDirectionExpensesCommand = new DelegateCommand<object>(CalculateDirectionExpenses);
            SelectGranularityCommand = new DelegateCommand(SelectGranularity);
            GoBackCommand = new DelegateCommand(GoBack);

            // The subscription is how SelectGranularity gets its result back, since the combobox
            // page does not return the choice as a navigation parameter here.
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);

            _directionService = directionService;
        }

        #region Init & Navigated Methods

        /// <summary>
        /// Fills the page only when every key is present and each reference value is non-null; if
        /// any check fails, nothing is assigned and the page keeps its defaults.
        /// </summary>
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            if (parameters.ContainsKey("DirectionDetail"))
            {
                DirectionRouteResponse directionDetail = parameters.GetValue<DirectionRouteResponse>("DirectionDetail");

                if (directionDetail != null)
                {
                    if (parameters.ContainsKey("ExpensesType"))
                    {
                        List<ExpensesTypeResponse> listExpensesType = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");

                        if (listExpensesType != null)
                        {
                            if (parameters.ContainsKey("Vehicle"))
                            {
                                Vehicle vehicle = parameters.GetValue<Vehicle>("Vehicle");

                                if (vehicle != null)
                                {
                                    if (parameters.ContainsKey("StartDate"))
                                    {
                                        DateTime startDate = parameters.GetValue<DateTime>("StartDate");

                                        if (parameters.ContainsKey("EndDate"))
                                        {
                                            DateTime endDate = parameters.GetValue<DateTime>("EndDate");

                                            if (parameters.ContainsKey("Granularity"))
                                            {
                                                Models.Granularity granularity = parameters.GetValue<Models.Granularity>("Granularity");

                                                if (granularity != null)
                                                {
                                                    if (parameters.ContainsKey("StartLocation"))
                                                    {
                                                        string startLocation = parameters.GetValue<string>("StartLocation");

                                                        if (startLocation != null)
                                                        {
                                                            if (parameters.ContainsKey("EndLocation"))
                                                            {
                                                                string endLocation = parameters.GetValue<string>("EndLocation");

                                                                if (endLocation != null)
                                                                {
                                                                    DirectionDetail = directionDetail;
                                                                    // IsFirstLoad is still true here, so the change
                                                                    // callbacks on DefaulConstantNorms and
                                                                    // DefaulFuelPrice do nothing and the fuel figures
                                                                    // already in directionDetail are kept as received.
                                                                    DefaulConstantNorms = directionDetail.DefaulConstantNorms.HasValue ? directionDetail.DefaulConstantNorms.Value : 0;
                                                                    DefaulFuelPrice = directionDetail.DefaulFuelPrice.HasValue ? directionDetail.DefaulFuelPrice.Value : 0;
                                                                    // From this point on, any change to the fuel norm or
                                                                    // fuel price recomputes the fuel totals.
                                                                    IsFirstLoad = false;
                                                                    ListSelectedExpensesTypes = listExpensesType.ToObservableCollection();
                                                                    SelectedGranularity = granularity;
                                                                    SelectedVehicle = vehicle;
                                                                    SelectedStartDate = startDate;
                                                                    SelectedEndDate = endDate;
                                                                    StartLocation = startLocation;
                                                                    EndLocation = endLocation;
                                                                    // Builds the segment list and road summary from the
                                                                    // same response that was just stored.
                                                                    GetDirectionRouteDetail(directionDetail);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the page is shown again, typically after SelectExpensesTypePage returns its
        /// list; the list replaces the current selection and the expense and grand totals are
        /// recomputed.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("ExpensesType"))
            {
                List<ExpensesTypeResponse> listExpensesType = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");

                if (listExpensesType != null)
                {
                    ListSelectedExpensesTypes = listExpensesType.ToObservableCollection();
                    CalculateDirectionExpensesOnChanged();
                }
            }
        }

        #endregion Init & Navigated Methods

        #region Property

        private string startLocation;
        public string StartLocation
        {
            get { return startLocation; }
            set { SetProperty(ref startLocation, value); }
        }

        private string endLocation;
        public string EndLocation
        {
            get { return endLocation; }
            set { SetProperty(ref endLocation, value); }
        }

        /// <summary>
        /// Private fields, despite their property-style names; they are filled once in Initialize
        /// and used only to build the route request in GetDirectionRouteByRoute.
        /// </summary>
        private DateTime SelectedStartDate;
        private DateTime SelectedEndDate;
        private Vehicle SelectedVehicle = new Vehicle();

        private ObservableCollection<ExpensesTypeResponse> listSelectedExpensesType = new ObservableCollection<ExpensesTypeResponse>();
        public ObservableCollection<ExpensesTypeResponse> ListSelectedExpensesTypes
        {
            get { return listSelectedExpensesType; }
            set { SetProperty(ref listSelectedExpensesType, value); }
        }

        private double defaulConstantNorms;
        public double DefaulConstantNorms
        {
            get { return defaulConstantNorms; }
            // Editing the fuel norm triggers a fuel recompute through the SetProperty callback,
            // which runs only when the value actually changes.
            set { SetProperty(ref defaulConstantNorms, value, () => CalculateDirectionDetailFuelOnChanged()); }
        }

        private double defaulFuelPrice;
        public double DefaulFuelPrice
        {
            get { return defaulFuelPrice; }
            set { SetProperty(ref defaulFuelPrice, value, () => CalculateDirectionDetailFuelOnChanged()); }
        }

        /// <summary>
        /// Guards CalculateDirectionDetailFuelOnChanged so the values assigned during Initialize do
        /// not overwrite the fuel totals delivered with the route.
        /// </summary>
        private bool IsFirstLoad = true;

        private DirectionRouteResponse directionDetail = new DirectionRouteResponse();
        public DirectionRouteResponse DirectionDetail
        {
            get { return directionDetail; }
            set { SetProperty(ref directionDetail, value); }
        }

        private ObservableCollection<DirectionRouteDetail> listDirectionRouteDetail = new ObservableCollection<DirectionRouteDetail>();
        public ObservableCollection<DirectionRouteDetail> ListDirectionRouteDetail
        {
            get { return listDirectionRouteDetail; }
            set { SetProperty(ref listDirectionRouteDetail, value); }
        }

        private bool isShowTollFeeDetail;
        public bool IsShowTollFeeDetail
        {
            get { return isShowTollFeeDetail; }
            set { SetProperty(ref isShowTollFeeDetail, value); }
        }

        private bool isShowFuelFeeDetail;
        public bool IsShowFuelFeeDetail
        {
            get { return isShowFuelFeeDetail; }
            set { SetProperty(ref isShowFuelFeeDetail, value); }
        }

        private bool isShowExpensesFeeDetail;
        public bool IsShowExpensesFeeDetail
        {
            get { return isShowExpensesFeeDetail; }
            set { SetProperty(ref isShowExpensesFeeDetail, value); }
        }

        private bool isShowListDirectionRouteDetail;
        public bool IsShowListDirectionRouteDetail
        {
            get { return isShowListDirectionRouteDetail; }
            set { SetProperty(ref isShowListDirectionRouteDetail, value); }
        }

        private Granularity selectedGranularity = new Granularity();
        public Granularity SelectedGranularity
        {
            get { return selectedGranularity; }
            set { SetProperty(ref selectedGranularity, value); }
        }

        private string directionRouteDetailSummary;
        public string DirectionRouteDetailSummary
        {
            get { return directionRouteDetailSummary; }
            set { SetProperty(ref directionRouteDetailSummary, value); }
        }

        /// <summary>
        /// Holds one of two labels that ToggleListDirectionRouteDetail switches between; this
        /// initial value matches the collapsed state.
        /// </summary>
        private string summaryOrDetailButton = "Chi tiết";
        public string SummaryOrDetailButton
        {
            get { return summaryOrDetailButton; }
            set { SetProperty(ref summaryOrDetailButton, value); }
        }

        #endregion Property

        #region Command

        public DelegateCommand ToggleTollFeeDetailCommand { get; set; }
        public DelegateCommand ToggleFuelFeeDetailCommand { get; set; }
        public DelegateCommand ToggleExpensesFeeDetailCommand { get; set; }
        public DelegateCommand ToggleListDirectionRouteDetailCommand { get; set; }
        public DelegateCommand SelectVehicleTypeCommand { get; set; }
        public DelegateCommand SelectGranularityCommand { get; set; }
        public DelegateCommand SelectExpensesTypeCommand { get; set; }
        public DelegateCommand<object> CalculateDirectionExpensesCommand { get; set; }
        public DelegateCommand<object> DeleteExpensesTypeCommand { get; set; }
        public DelegateCommand GoBackCommand { get; set; }

        #endregion Command

        #region Other Methods

        /// <summary>
        /// Handles only Granularity selections; it rebuilds SelectedGranularity from the combobox
        /// key and label and then requests a new route at that granularity.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse parameters)
        {
            if (parameters.ComboboxType == ComboboxType.Granularity)
            {
                SelectedGranularity = new Granularity
                {
                    GranularityID = (int)parameters.Key,
                    GranularityName = parameters.Value
                };

                GetDirectionRouteByRoute();
            }
        }

        /// <summary>
        /// Acts only when the command parameter is an expense item; it recomputes the total from
        /// the whole selected list rather than from that single item.
        /// </summary>
        private void CalculateDirectionExpenses(object obj)
        {
            if (obj is ExpensesTypeResponse)
            {
                CalculateDirectionExpensesOnChanged();
            }
        }

        /// <summary>
        /// Builds the request from the vehicle and dates captured in Initialize, the current
        /// company and user, and the selected granularity, whose ID is cast to GranularityEnums.
        /// </summary>
        private void GetDirectionRouteByRoute()
        {
            SafeExecute(() =>
            {
                var request = new DirectionRouteByRouteRequest
                {
                    VehiclePlate = SelectedVehicle.VehiclePlate,
                    VehicleId = SelectedVehicle.VehicleId,
                    XnCode = CurrentXNCode,
                    StartDate = SelectedStartDate,
                    EndDate = SelectedEndDate,
                    CompanyID = CurrentComanyID,
                    UserID = UserInfo.UserId,
                    GranularityType = (GranularityEnums)SelectedGranularity.GranularityID
                };

                // The service call runs in the background with a loading overlay. The callback
                // then updates the toll figures first and rebuilds the segment list and summary
                // from the new response.
                RunOnBackground(async () => await _directionService.GetListDirectionRouteByRoute(request),
                                (response) =>
                                {
                                    CalculateDirectionDetailTollOnChanged(response);
                                    GetDirectionRouteDetail(response);
                                }, showLoadingOverlay: true);
            });
        }

        /// <summary>
        /// Divides Distance by 1000 and rounds to two places, so 152340 becomes 152.34. TotalToll
        /// counts the toll entries, and a missing list counts as zero. The Sum over Tolls is
        /// reached only when that count is positive. TotalFee adds the new toll fee to the fuel and
        /// expense fees already stored.
        /// </summary>
        private void CalculateDirectionDetailTollOnChanged(DirectionRouteResponse directionRoute)
        {
            DirectionDetail.TotalDistance = Math.Round((directionRoute.Distance / 1000d), 2);
            DirectionDetail.TotalToll = directionRoute.TollList != null ? directionRoute.TollList.Count : 0;
            DirectionDetail.TotalTollFee = DirectionDetail.TotalToll > 0 ? directionRoute.TollList.Select(x => x.Tolls).ToList().Sum() : 0;
            DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee + DirectionDetail.TotalExpensesFee;
        }

        /// <summary>
        /// TotalFuel is the norm times the distance, rounded to two places, and the fuel fee is
        /// that amount times the price. With norm 0.1, distance 150 and price 20000, TotalFuel is
        /// 15 and TotalFuelFee is 300000. The norm and price are then copied into DirectionDetail
        /// so GoBack passes the edited values back.
        /// </summary>
        private void CalculateDirectionDetailFuelOnChanged()
        {
            if (!IsFirstLoad)
            {
                DirectionDetail.TotalFuel = Math.Round((DefaulConstantNorms * DirectionDetail.TotalDistance), 2);
                DirectionDetail.TotalFuelFee = DirectionDetail.TotalFuel * DefaulFuelPrice;
                DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee + DirectionDetail.TotalExpensesFee;

                DirectionDetail.DefaulConstantNorms = DefaulConstantNorms;
                DirectionDetail.DefaulFuelPrice = DefaulFuelPrice;
            }
        }

        /// <summary>
        /// Sums Fee over every selected expense type, giving 0 for an empty list, then recomputes
        /// TotalFee from the three component fees.
        /// </summary>
        private void CalculateDirectionExpensesOnChanged()
        {
            DirectionDetail.TotalExpensesFee = ListSelectedExpensesTypes.Select(x => x.Fee).ToList().Sum();
            DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee + DirectionDetail.TotalExpensesFee;
        }

        private void ToggleTollFeeDetail()
        {
            SafeExecute(() =>
            {
                IsShowTollFeeDetail = !IsShowTollFeeDetail;
            });
        }

        private void ToggleFuelFeeDetail()
        {
            SafeExecute(() =>
            {
                IsShowFuelFeeDetail = !IsShowFuelFeeDetail;
            });
        }

        private void ToggleExpensesFeeDetail()
        {
            SafeExecute(() =>
            {
                IsShowExpensesFeeDetail = !IsShowExpensesFeeDetail;
            });
        }

        /// <summary>
        /// Offers one combobox entry per GranularityEnums value, keyed by its integer value and
        /// labelled by its description. The modal page reports the choice through
        /// SelectComboboxEvent, not through a return value.
        /// </summary>
        private void SelectGranularity()
        {
            SafeExecute(async () =>
            {
                var dataCombobox = new List<ComboboxRequest>();

                foreach (GranularityEnums item in Enum.GetValues(typeof(GranularityEnums)))
                {
                    dataCombobox.Add(new ComboboxRequest
                    {
                        Key = (int)item,
                        Value = item.GetDescription()
                    });
                }

                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", useModalNavigation: true, animated: true, parameters: new NavigationParameters
                {
                    { "dataCombobox", dataCombobox },
                    { "ComboboxType", Utilities.ComboboxType.Granularity },
                    { "Title", "Chọn độ chi tiết đường đi" }
                });
            });
        }

        /// <summary>
        /// Keeps the button label in step with the expanded state, so it shows the close label when
        /// the list is open.
        /// </summary>
        private void ToggleListDirectionRouteDetail()
        {
            SafeExecute(() =>
            {
                IsShowListDirectionRouteDetail = !IsShowListDirectionRouteDetail;
                SummaryOrDetailButton = IsShowListDirectionRouteDetail ? "Đóng" : "Chi tiết";
            });
        }

        private void SelectVehicleType()
        {
            SafeExecute(async () =>
            {
                await NavigationService.NavigateAsync("SelectVehicleTypePage", useModalNavigation: false);
            });
        }

        /// <summary>
        /// Sends a new list holding the currently selected items, so the child page can start from
        /// the current selection; its result returns through OnNavigatedTo.
        /// </summary>
        private void SelectExpensesType()
        {
            SafeExecute(async () =>
            {
                var navigationParameters = new NavigationParameters
                {
                    { "ExpensesType", ListSelectedExpensesTypes.ToList() }
                };

                await NavigationService.NavigateAsync("SelectExpensesTypePage", useModalNavigation: false, parameters: navigationParameters);
            });
        }

        /// <summary>
        /// Rebuilds the route detail from a response in two passes: consecutive segment pairs for
        /// the detail list, then per-road distance totals for the summary text.
        /// </summary>
        private void GetDirectionRouteDetail(DirectionRouteResponse directionRoute)
        {
            ListDirectionRouteDetail.Clear();
            DirectionDetail.Segments = directionRoute.Segments != null ? directionRoute.Segments : null;

            // Pairs each segment with the next one, so segments A, B, C yield the rows A to B and
            // B to C; n segments give n minus 1 rows.
            for (int i = 0; i < DirectionDetail.Segments.Count - 1; i++)
            {
                ListDirectionRouteDetail.Add(new Models.DirectionRouteDetail
                {
                    Start = DirectionDetail.Segments[i].Name,
                    End = DirectionDetail.Segments[i + 1].Name,
                });
            }

            // Groups segments by road name and sums their distances, so a road that appears in
            // several segments is counted once with its full length.
            var segments = DirectionDetail.Segments.GroupBy(x => x.Name, x => x.Distance, (name, distance) => new
            {
                Key = name,
                Sum = distance.Sum()
            }).ToList();

            // Keys are unique because they come from the GroupBy above, so Add cannot meet a
            // duplicate.
            var d = new Dictionary<string, int>();

            foreach (var t in segments)
            {
                d.Add(t.Key, t.Sum);
            }

            // Keeps the two roads with the largest total distance; with a single road this holds
            // one entry, which is both First and Last.
            var roadDistanceData = d.OrderByDescending(x => x.Value).Take(2).ToList();
            var locationName = roadDistanceData.FirstOrDefault().Value;

            // Names only the main road when the second road is under 20 percent of its length, or
            // when there is only one road; without the Count check a single road would have a
            // ratio of 100 and be named twice. For example, 8000 against 1500 is 18.75 percent and
            // gives one name, while 8000 against 2000 is 25 percent and gives both.
            if (((double)roadDistanceData.LastOrDefault().Value / (double)locationName) * 100 < 20 || d.Count == 1)
            {
                DirectionRouteDetailSummary = "qua " + roadDistanceData.FirstOrDefault().Key;
            }
            else
            {
                DirectionRouteDetailSummary = "qua " + roadDistanceData.FirstOrDefault().Key + " và " + roadDistanceData.LastOrDefault().Key;
            }
        }

        /// <summary>
        /// Removing from the observable collection updates the bound list, and the totals are
        /// recomputed right after so the fees match what is shown.
        /// </summary>
        private void DeleteExpensesType(object obj)
        {
            SafeExecute(() =>
            {
                var expensesType = obj as ExpensesTypeResponse;

                if (expensesType != null)
                {
                    ListSelectedExpensesTypes.Remove(expensesType);
                    CalculateDirectionExpensesOnChanged();
                }
            });
        }

        /// <summary>
        /// Returns the edited DirectionDetail, a new list of the selected expense types and the
        /// current granularity to the previous page through non-modal back navigation.
        /// </summary>
        public void GoBack()
        {
            SafeExecute(async () =>
            {
                var navigationParameters = new NavigationParameters
                {
                   { "DirectionDetail", DirectionDetail },
                   { "ExpensesType", ListSelectedExpensesTypes.ToList() },
                   { "Granularity", SelectedGranularity }
                };

                await NavigationService.GoBackAsync(navigationParameters, useModalNavigation: false);
            });
        }

        #endregion Other Methods
    }
}
