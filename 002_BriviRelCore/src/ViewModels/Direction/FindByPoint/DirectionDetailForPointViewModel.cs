/*
 * Shows and recalculates the cost breakdown of a route between two map points: distance, tolls,
 * fuel and extra expenses, plus a short summary of the main roads used. Initialize takes the route
 * and its settings from navigation parameters, and each later change feeds back into the shared
 * DirectionDetail object. A vehicle type or granularity change fetches a new route through the
 * direction service, which refreshes the tolls and segments. A change to norms, fuel price or
 * expenses only recomputes the matching fee. Every recalculation rebuilds TotalFee as fuel plus
 * toll plus expenses, and GoBack returns the current state to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviRel.Core.Models;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using BriviRel.Utilities.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.Data.Extensions;

namespace BriviRel.Core.ViewModels.Direction.FindByPoint
{
    public class DirectionDetailForPointViewModel : ViewModelBase
    {
        private readonly IDirectionService _directionService;
        /// <summary>
        /// Expense types chosen for this route; their Fee values are summed into TotalExpensesFee.
        /// </summary>
        private ObservableCollection<ExpensesTypeResponse> listSelectedExpensesType = new ObservableCollection<ExpensesTypeResponse>();
        /// <summary>
        /// Stays true until Initialize has taken a complete set of parameters, so the fuel
        /// recalculation triggered while the norms and price are first assigned does nothing.
        /// </summary>
        private bool IsFirstLoad = true;
        private double defaulConstantNorms;
        private double defaulFuelPrice;
        private DirectionRouteResponse directionDetail = new DirectionRouteResponse();
        private ObservableCollection<DirectionRouteDetail> listDirectionRouteDetail = new ObservableCollection<DirectionRouteDetail>();
        private bool isShowTollFeeDetail;
        private bool isShowFuelFeeDetail;
        private bool isShowExpensesFeeDetail;
        private bool isShowListDirectionRouteDetail;
        private string directionRouteDetailSummary;
        private string selectedStartLocation;
        private string selectedEndLocation;
        private VehicleTypeResponse selectedVehicleType = new VehicleTypeResponse();
        private Granularity selectedGranularity = new Granularity();
        /// <summary>
        /// Initial label matches the collapsed state of the segment list;
        /// ToggleListDirectionRouteDetail switches it between this text and the close text.
        /// </summary>
        private string summaryOrDetailButton = "Chi tiết";

        /// <summary>
        /// Commands are created before the service is stored; the combobox event subscription
        /// routes picker results to UpdateCombobox.
        /// </summary>
        public DirectionDetailForPointViewModel(INavigationService navigationService, DirectionService directionService) : base(navigationService)
        {
            ToggleTollFeeDetailCommand = new DelegateCommand(ToggleTollFeeDetail);
            ToggleFuelFeeDetailCommand= new DelegateCommand(ToggleFuelFeeDetail);
            ToggleExpensesFeeDetailCommand= new DelegateCommand(ToggleExpensesFeeDetail);
            ToggleListDirectionRouteDetailCommand = new DelegateCommand(ToggleListDirectionRouteDetail);
            SelectVehicleTypeCommand = new DelegateCommand(SelectVehicleType);
            SelectExpensesTypeCommand = new DelegateCommand(SelectExpensesType);
            DeleteExpensesTypeCommand = new DelegateCommand<object>(DeleteExpensesType);
            CalculateDirectionExpensesCommand = new DelegateCommand<object>(CalculateDirectionExpenses);
            SelectGranularityCommand = new DelegateCommand(SelectGranularity);
            GoBackCommand = new DelegateCommand(GoBack);
            EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
            _directionService = directionService;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Each parameter is required and checked for null in turn; if any one is missing or
            // null, nothing on the page is set.
            if (parameters.ContainsKey("DirectionDetail"))
            {
                var directionDetailResponse = parameters.GetValue<DirectionRouteResponse>("DirectionDetail");

                if (directionDetailResponse != null && parameters.ContainsKey("ExpensesType"))
                {
                    var expensesType = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");
                    if (expensesType != null && parameters.ContainsKey("StartLocation"))
                    {
                        var startLocation = parameters.GetValue<string>("StartLocation");
                        if (startLocation != null && parameters.ContainsKey("EndLocation"))
                        {
                            var endLocation = parameters.GetValue<string>("EndLocation");
                            if (endLocation != null && parameters.ContainsKey("VehicleType"))
                            {
                                var vehicleType = parameters.GetValue<VehicleTypeResponse>("VehicleType");
                                if (vehicleType != null && parameters.ContainsKey("Granularity"))
                                {
                                    var granularity = parameters.GetValue<Granularity>("Granularity");
                                    if (granularity != null)
                                    {
                                        DirectionDetail = directionDetailResponse;
                                        SelectedStartLocation = startLocation;
                                        SelectedEndLocation = endLocation;
                                        // IsFirstLoad is still true here, so the setter callbacks
                                        // for norms and price do not overwrite the fuel totals
                                        // that came with the route; null values become 0.
                                        DefaulConstantNorms = directionDetailResponse.DefaulConstantNorms != null ? directionDetailResponse.DefaulConstantNorms.Value : 0;
                                        DefaulFuelPrice = directionDetailResponse.DefaulFuelPrice != null ? directionDetailResponse.DefaulFuelPrice.Value : 0;
                                        // From here on, edits to norms or price recompute the fuel
                                        // fee.
                                        IsFirstLoad = false;
                                        ListSelectedExpensesTypes = expensesType.ToObservableCollection();
                                        SelectedVehicleType = vehicleType;
                                        SelectedGranularity = granularity;
                                        // Builds the segment list and road summary from the
                                        // segments of the received route.
                                        GetDirectionRouteDetail(directionDetailResponse);

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Expense types take precedence: when both keys are present, only the expenses are
            // recomputed and the vehicle type is ignored.
            if (parameters.ContainsKey("ExpensesType"))
            {
                var response = parameters.GetValue<List<ExpensesTypeResponse>>("ExpensesType");
                if (response != null)
                {
                    ListSelectedExpensesTypes = response.ToObservableCollection();
                    CalculateDirectionExpensesOnChanged();
                    return;
                }
            }

            // A new vehicle type changes the toll category, so the whole route is requested again
            // rather than just recomputed.
            if (parameters.ContainsKey("VehicleType"))
            {
                var response = parameters.GetValue<VehicleTypeResponse>("VehicleType");
                if (response != null)
                {
                    SelectedVehicleType = response;
                    GetDirectionRouteByPoint();
                    return;
                }
            }
        }

        public ObservableCollection<ExpensesTypeResponse> ListSelectedExpensesTypes
        {
            get => listSelectedExpensesType;
            set => SetProperty(ref listSelectedExpensesType, value);
        }
        public double DefaulConstantNorms
        {
            get => defaulConstantNorms;
            // Prism's SetProperty runs the callback only when the value actually changes, so
            // assigning the same number does not trigger a recalculation.
            set => SetProperty(ref defaulConstantNorms, value, () => CalculateDirectionDetailFuelOnChanged());
        }
        public double DefaulFuelPrice
        {
            get => defaulFuelPrice;
            set => SetProperty(ref defaulFuelPrice, value, () => CalculateDirectionDetailFuelOnChanged());
        }
        public DirectionRouteResponse DirectionDetail
        {
            get => directionDetail;
            set => SetProperty(ref directionDetail, value);
        }
        public ObservableCollection<DirectionRouteDetail> ListDirectionRouteDetail
        {
            get => listDirectionRouteDetail;
            set => SetProperty(ref listDirectionRouteDetail, value);
        }
        public bool IsShowTollFeeDetail
        {
            get => isShowTollFeeDetail;
            set => SetProperty(ref isShowTollFeeDetail, value);
        }
        public bool IsShowFuelFeeDetail
        {
            get => isShowFuelFeeDetail;
            set => SetProperty(ref isShowFuelFeeDetail, value);
        }
        public bool IsShowExpensesFeeDetail
        {
            get => isShowExpensesFeeDetail;
            set => SetProperty(ref isShowExpensesFeeDetail, value);
        }
        public bool IsShowListDirectionRouteDetail
        {
            get => isShowListDirectionRouteDetail;
            set => SetProperty(ref isShowListDirectionRouteDetail, value);
        }
        public VehicleTypeResponse SelectedVehicleType
        {
            get => selectedVehicleType;
            set => SetProperty(ref selectedVehicleType, value);
        }
        public Granularity SelectedGranularity
        {
            get => selectedGranularity;
            set => SetProperty(ref selectedGranularity, value);
        }
        public string DirectionRouteDetailSummary
        {
            get => directionRouteDetailSummary;
            set => SetProperty(ref directionRouteDetailSummary, value);
        }
        public string SummaryOrDetailButton
        {
            get => summaryOrDetailButton;
            set => SetProperty(ref summaryOrDetailButton, value);
        }
        public string SelectedStartLocation
        {
            get => selectedStartLocation;
            set => SetProperty(ref selectedStartLocation, value);
        }
        public string SelectedEndLocation
        {
            get => selectedEndLocation;
            set => SetProperty(ref selectedEndLocation, value);
        }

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

        /// <summary>
        /// Receives the result of the combobox picker opened by SelectGranularity; only the Level
        /// combobox type is handled here, and the key is cast to int to form the granularity ID.
        /// </summary>
        public override void UpdateCombobox(ComboboxResponse parameters)
        {
            if (parameters.ComboboxType == (int)ComboboxType.Level)
            {
                SelectedGranularity = new Granularity() { GranularityID = (int)parameters.Key, GranularityName = parameters.Value };
                GetDirectionRouteByPoint();
            }
        }

        private void CalculateDirectionExpenses(object obj)
        {
            // Recomputes only when the command parameter is an expense type; any other parameter
            // is ignored.
            if(obj is ExpensesTypeResponse response)
            {
                CalculateDirectionExpensesOnChanged();
            }
        }

        /// <summary>
        /// Re-requests the route for the current endpoints, BOT type code and granularity; the
        /// granularity ID is cast straight to GranularityEnums.
        /// </summary>
        private void GetDirectionRouteByPoint()
        {
            SafeExecute(() =>
            {
                var request = new DirectionRouteByPointRequest() {
                    CompanyID = CurrentComanyID,
                    From = new GeoPoint() { Lat = DirectionDetail.From.Lat, Lng = DirectionDetail.From.Lng },
                    To = new GeoPoint() { Lat = DirectionDetail.To.Lat, Lng = DirectionDetail.To.Lng },
                    BOTTypeCode = SelectedVehicleType.BotTypeCode,
                    GranularityType = (GranularityEnums)SelectedGranularity.GranularityID
                };
                // On success the tolls are updated before the segments are rebuilt; fuel totals
                // are not recomputed in this path.
                RunOnBackground(async () => { return await _directionService.GetListDirectionRouteByPoint(request); },
                               (response) =>
                               {
                                   CalculateDirectionDetailTollOnChanged(response);
                                   GetDirectionRouteDetail(response);
                               }, null, null, null, true);
            });
        }

        /// <summary>
        /// Distance is divided by 1000 and rounded to two decimals; the toll count is the number of
        /// toll entries, and a route without a toll list gets count and fee 0.
        /// </summary>
        private void CalculateDirectionDetailTollOnChanged(DirectionRouteResponse directionRoute)
        {
            DirectionDetail.TotalDistance = Math.Round(directionRoute.Distance / 1000, 2);
            DirectionDetail.TotalToll = directionRoute.TollList != null ? directionRoute.TollList.Count : 0;
            // The fee is the sum of each entry's Tolls; for example, two tolls of 35000 and 40000
            // give 75000.
            DirectionDetail.TotalTollFee = DirectionDetail.TotalToll > 0 ? directionRoute.TollList.Select(x => x.Tolls).ToList().Sum() : 0;
            DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee + DirectionDetail.TotalExpensesFee;
        }

        /// <summary>
        /// Fuel = norms × distance rounded to two decimals, and fee = fuel × price, e.g. 0.1 × 150
        /// = 15, then 15 × 20000 = 300000.
        /// </summary>
        private void CalculateDirectionDetailFuelOnChanged()
        {
            if (!IsFirstLoad)
            {
                DirectionDetail.TotalFuel = Math.Round(DefaulConstantNorms * DirectionDetail.TotalDistance, 2);
                DirectionDetail.TotalFuelFee = DirectionDetail.TotalFuel * DefaulFuelPrice;
                DirectionDetail.TotalFee = DirectionDetail.TotalFuelFee + DirectionDetail.TotalTollFee + DirectionDetail.TotalExpensesFee;
                // Writes the edited norms and price back into DirectionDetail so GoBack carries
                // them to the previous page.
                DirectionDetail.DefaulConstantNorms = DefaulConstantNorms;
                DirectionDetail.DefaulFuelPrice = DefaulFuelPrice;
            }
        }

        /// <summary>
        /// Sums the Fee of every selected expense type, so an empty list gives 0, then rebuilds the
        /// grand total.
        /// </summary>
        private void CalculateDirectionExpensesOnChanged()
        {
            DirectionDetail.TotalExpensesFee = ListSelectedExpensesTypes.Select(x=>x.Fee).ToList().Sum();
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
        /// Offers every GranularityEnums value by its description; the choice comes back through
        /// SelectComboboxEvent to UpdateCombobox, not through a return value here.
        /// </summary>
        private void SelectGranularity()
        {
            SafeExecute(async () =>
            {
                var comboboxRequests = new List<ComboboxRequest>();
                foreach (GranularityEnums granularityEnums in Enum.GetValues(typeof(GranularityEnums)))
                {
                    comboboxRequests.Add(new ComboboxRequest() { Key = (int)granularityEnums, Value = granularityEnums.GetDescription() });
                }
                await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters() {
                        { "dataCombobox", comboboxRequests },
                        { "ComboboxType", ComboboxType.Level },
                        { "Title", "Chọn độ chi tiết đường đi" }
                    }, true, true);
            });
        }

        private void ToggleListDirectionRouteDetail()
        {
            SafeExecute(() =>
            {
                IsShowListDirectionRouteDetail = !IsShowListDirectionRouteDetail;
                // Keeps the button label in step with the visibility flag.
                SummaryOrDetailButton = IsShowListDirectionRouteDetail ? "Đóng" : "Chi tiết";
            });
        }

        private void SelectVehicleType()
        {
            SafeExecute(async () =>
            {
                // A chosen vehicle type comes back to this page as the "VehicleType" parameter
                // handled in OnNavigatedTo.
                await NavigationService.NavigateAsync("SelectVehicleTypePage", null, false, true);
            });
        }
        private void SelectExpensesType()
        {
            SafeExecute(async () =>
            {
                // Passes a copy of the current selection, so the picker page starts from what is
                // already chosen; the new selection is handled in OnNavigatedTo.
                var parameter = ListSelectedExpensesTypes.ToList();
                await NavigationService.NavigateAsync("SelectExpensesTypePage", new NavigationParameters()
                {
                    {"ExpensesType",parameter },
                }, false, true);
            });
        }

        /// <summary>
        /// Pairs consecutive segments into start/end entries, so n segments give n − 1 entries:
        /// segments A, B, C give A→B and B→C.
        /// </summary>
        private void GetDirectionRouteDetail(DirectionRouteResponse directionRoute)
        {
            ListDirectionRouteDetail.Clear();
            // Replaces the stored segments with those of the given route, which after a new
            // request may differ from the ones shown before.
            DirectionDetail.Segments = directionRoute.Segments != null ? directionRoute.Segments : null;
            for (int i = 0; i < DirectionDetail.Segments.Count - 1; i++)
            {
                ListDirectionRouteDetail.Add(new DirectionRouteDetail()
                {
                    Start = DirectionDetail.Segments[i].Name,
                    End = DirectionDetail.Segments[i + 1].Name
                });
            }

            // Sort to get popular road
            var listGroupByPopularRoad = DirectionDetail.Segments.GroupBy(x => x.Name).Select(name => new
            {
                Key = name.Key,
                Sum = name.Select(distance => distance.Distance).Sum()
            }).ToList();

            // Grouping has already made the road names unique, so Add cannot hit a duplicate key;
            // the distance totals are held as int.
            Dictionary<string, int> dict = new Dictionary<string, int>();
            foreach (var item in listGroupByPopularRoad)
            {
                dict.Add(item.Key, item.Sum);
            }

            // Keeps the two roads with the greatest total distance; with a single road the list
            // has one item, and First and Last are the same entry.
            var listPopularRoad = dict.OrderByDescending(x => x.Value).Take(2).ToList();

            var total = listPopularRoad.FirstOrDefault().Value;

            // The second road is named only if its distance is at least 20% of the first: 150
            // against 800 is 18.75%, so only the first is shown, while 300 against 800 is 37.5%,
            // so both are shown. The Count check covers a single road, where the ratio would
            // otherwise be 100%.
            if ((listPopularRoad.LastOrDefault().Value / (double)total * 100) < 20 || dict.Count == 1)
            {
                DirectionRouteDetailSummary = $"qua {listPopularRoad.FirstOrDefault().Key}";
            }
            else
            {
                DirectionRouteDetailSummary = $"qua {listPopularRoad.FirstOrDefault().Key} và {listPopularRoad.LastOrDefault().Key}";
            }

        }

        /// <summary>
        /// Removes the expense type passed by the command and recomputes the expenses and total
        /// fee; any other parameter is ignored.
        /// </summary>
        private void DeleteExpensesType(object obj)
        {
            SafeExecute(() =>
            {
                if(obj is ExpensesTypeResponse response)
                {
                    if(response != null)
                    {
                        ListSelectedExpensesTypes.Remove(response);
                        CalculateDirectionExpensesOnChanged();
                    }
                }
            });
        }

        /// <summary>
        /// Returns the route, expenses, vehicle type and granularity under the same keys Initialize
        /// reads, so the previous page receives the edited values; start and end locations are not
        /// included.
        /// </summary>
        public void GoBack()
        {
            SafeExecute(async () =>
            {
                await NavigationService.GoBackAsync(new NavigationParameters {
                    { "DirectionDetail", DirectionDetail},
                    { "ExpensesType", ListSelectedExpensesTypes.ToList()},
                    { "VehicleType", SelectedVehicleType},
                    { "Granularity", SelectedGranularity},
                }, false, true);
            });
        }
    }
}
