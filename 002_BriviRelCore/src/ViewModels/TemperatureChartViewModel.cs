/*
 * Loads one day of temperature readings for a chosen vehicle and draws them as chart series with
 * one line per sensor. A vehicle comes from navigation, either directly or from a report-table
 * row. GetDataCommand runs ValidateInput and then fetches the readings in the background. The last
 * non-empty response is kept in listTemperatureOriginal, so SplineAreaSeries can rebuild
 * ChartSeries when the area/line toggles change IsAreaChart. Trackball events publish the points
 * under the trackball through ListTemperature, CurrentChartDisplay and IsShowInfo, waiting 100 ms
 * through a CancellationTokenSource that each new event replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Prism.Navigation;
using BriviRel.Service;
using BriviRel.Entities;
using Syncfusion.XForms.Buttons;
using System.Threading;
using BriviRel.Entities.Enums;
using BriviRel.Utilities.Extensions;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Windows.Input;
using BriviRel.Core.Extensions;
using BriviRel.Core.Controls;
using BriviRel.Entities.RequestEntity;
using BriviRel.Entities.ResponeEntity;

namespace BriviRel.Core.ViewModels
{
    public class TemperatureChartViewModel : ViewModelBase
    {
        private readonly IReportTemperatureService _reportTemperatureService;

        private DateTime fromDate;
        public virtual DateTime FromDate
        {
            get { return fromDate; }
            set
            {
                SetProperty(ref fromDate, value);
            }
        }

        private DateTime toDate;
        public virtual DateTime ToDate
        {
            get { return toDate; }
            set
            {
                SetProperty(ref toDate, value);

            }
        }
        private Vehicle vehicle;
        public Vehicle Vehicle
        {
            get { return vehicle; }
            set { SetProperty(ref vehicle, value); }
        }

        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set { SetProperty(ref date, value); }
        }


        private ChartSeriesCollection chartSeries;
        public ChartSeriesCollection ChartSeries
        {
            get { return chartSeries; }
            set { SetProperty(ref chartSeries, value); }
        }

        /// <summary>
        /// The last non-empty service response, kept so the toggle handlers can rebuild the series
        /// without fetching again; it starts empty, so toggling before any load draws nothing.
        /// </summary>
        private List<TemperatureChartReportResponse> listTemperatureOriginal = new List<TemperatureChartReportResponse>();

        /// <summary>
        /// The points under the trackball, sorted by sensor number with one point per sensor; it is
        /// null when the trackball covers no points.
        /// </summary>
        private List<TemperatureChartChartDisplay> listTemperature;
        public List<TemperatureChartChartDisplay> ListTemperature
        {
            get { return listTemperature; }
            set { SetProperty(ref listTemperature, value); }
        }

        /// <summary>
        /// The first entry of ListTemperature, which is the lowest-numbered sensor at the trackball
        /// position.
        /// </summary>
        private TemperatureChartChartDisplay currentChartDisplay;
        public TemperatureChartChartDisplay CurrentChartDisplay
        {
            get { return currentChartDisplay; }
            set { SetProperty(ref currentChartDisplay, value); }
        }

        /// <summary>
        /// True only while CurrentChartDisplay has a temperature value.
        /// </summary>
        private bool isShowInfo;
        public bool IsShowInfo
        {
            get { return isShowInfo; }
            set { SetProperty(ref isShowInfo, value); }
        }

        /// <summary>
        /// Trackball events go to TrackballCreated, the two toggles go to SplineAreaChanged and
        /// SplineChanged, data loading goes to GetListChartTemperature, and vehicle choice goes to
        /// SelectVehicleReport.
        /// </summary>
        public ICommand TrackballCreatedCommand { get; }
        public ICommand SplineAreaCommand { get; }
        public ICommand SplineCommand { get; }
        public ICommand GetDataCommand { get; }
        public ICommand SelectVehicleReportCommand { get; }





        /// <summary>
        /// Starts as true, so the first chart is an area chart. The toggle handlers change it.
        /// </summary>
        /// <summary>The colours of the sensors' series, in order.</summary>
        public Color[] ColorChart { get; set; }

        /// <summary>The chart's view model last made, whose point the page's trackball lines read.</summary>
        public static TemperatureChartViewModel Instance { get; private set; }

        /// <summary>
        /// SplineAreaSeries reads this flag on every rebuild to choose between SplineAreaSeries and
        /// SplineSeries.
        /// </summary>
        bool IsAreaChart = true;
        /// <summary>
        /// Set to true when the data or the trackball shows more than one sensor.
        /// </summary>
        private bool isTowBottle;
        public bool IsTowBottle { get => isTowBottle; set => SetProperty(ref isTowBottle, value); }

        public TemperatureChartViewModel(INavigationService navigationService, IReportTemperatureService reportTemperatureService) : base(navigationService)
        {
            // The date range defaults to today, from midnight to the last second of the day.
            fromDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0);
            toDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59);
            date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0);
            chartSeries = new ChartSeriesCollection();
            // Sensor i is drawn with ColorChart[i], for both its series and its display points.
            ColorChart = new Color[] { Color.FromHex("#4080FF"), Color.FromHex("#008F0E") };
            Title = Resources.MobileResource.ReportTemperature_Chart_Title_TitlePageDetail;
            _reportTemperatureService = reportTemperatureService;
            // Each new instance replaces the static Instance, so it always refers to the view
            // model created most recently.
            Instance = this;
            TrackballCreatedCommand = new Command<ChartTrackballCreatedEventArgs>(TrackballCreated);
            SplineAreaCommand = new Command<StateChangedEventArgs>(SplineAreaChanged);
            SplineCommand = new Command<StateChangedEventArgs>(SplineChanged);
            GetDataCommand = new Command(GetListChartTemperature);
            SelectVehicleReportCommand = new Command(SelectVehicleReport);
            IsShowInfo = false;
            // Going through the property replaces the end-of-day value set above, so the default
            // range runs from midnight to the current time.
            ToDate = DateTime.Now;
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // Publishes a UserBehaviorEvent that records the initialization of the temperature
            // chart page.
            EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel() { Page = MenuKeyEnums.ReportChartTemparature, ActionType = UserActionType.Initialize });
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("VehicleRoute") || parameters.ContainsKey("Vehicle"))
            {
                // When both keys are present, "VehicleRoute" wins over "Vehicle".
                var vehiclePlate = parameters.GetValue<Vehicle>("VehicleRoute") ?? parameters.GetValue<Vehicle>("Vehicle");

                if (vehiclePlate != null)
                {
                    // A vehicle is taken only if CheckVehcleHasIsQcvn31 passes for its plate.
                    // Otherwise Vehicle keeps its old value and an alert on the main thread offers
                    // to call the GPS hotline.
                    if (CheckVehcleHasIsQcvn31(vehiclePlate.VehiclePlate))
                    {
                        Vehicle = vehiclePlate;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await PageDialog.DisplayAlertAsync(Resources.MobileResource.Common_Label_Notification
                               , string.Format(Resources.MobileResource.Common_Message_Feature_Not_Support_GPS, vehiclePlate.PrivateCode, MobileSettingHelper.HotlineGps),
                               Resources.MobileResource.Common_Label_Contact, Resources.MobileResource.Common_Message_Skip))
                            {
                                PhoneDialer.Open(MobileSettingHelper.HotlineGps);
                            }
                        });
                    }
                }
            }

            // A row from the temperature report table sets the range and the vehicle and loads the
            // chart at once.
            if (parameters.TryGetValue("ReportTableTemperature", out TemperatureVehicleResponse reportTabTemperature) && reportTabTemperature != null)
            {
                // The range is widened to whole days. If the row starts on one day and ends on the
                // next, ValidateInput refuses the load with the one-day message.
                FromDate = new DateTime(reportTabTemperature.StartTime.Year, reportTabTemperature.StartTime.Month, reportTabTemperature.StartTime.Day, 0, 0, 0);
                ToDate = new DateTime(reportTabTemperature.EndTime.Year, reportTabTemperature.EndTime.Month, reportTabTemperature.EndTime.Day, 23, 59, 59);
                // Only the plate and ID come from the row, and the plate also fills PrivateCode.
                Vehicle = new Vehicle() { VehiclePlate = reportTabTemperature.VehiclePlate, VehicleId = reportTabTemperature.FK_VehicleID, PrivateCode = reportTabTemperature.VehiclePlate };
                GetListChartTemperature();
            }

        }


        private void SelectVehicleReport()
        {

            // Opens the vehicle lookup as a modal page, typed for this chart, and passes on the
            // current vehicle group and status selections.
            SafeExecute(async () =>
           {
               await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", useModalNavigation: true, animated: true, parameters: new NavigationParameters {
                 { "VehicleLookUpType", VehicleLookUpType.ReportTemperatureChart },
                 { "VehicleGroupsSelected", VehicleGroups },
                 { "VehicleStatusSelected", ListVehicleStatus }
               });
           });
        }

        /// <summary>
        /// Checks run in order, and the first one that fails shows its own message and returns
        /// false. Neither date may be after today, both must fall on the same calendar day,
        /// FromDate must not be later than ToDate, and a vehicle with a positive VehicleId must be
        /// set. For example, the default range of midnight today to now passes once a vehicle is
        /// chosen.
        /// </summary>
        public bool ValidateInput()
        {
            if (DateTime.Compare(FromDate, DateTime.MinValue) < 0 ||
                    DateTime.Compare(FromDate, DateTime.MaxValue) > 0)
            {
                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.Common_Message_ErrorIsNotRuleFromDate, 5000);
                return false;
            }
            if (FromDate.Date > DateTime.Today.Date || ToDate.Date > DateTime.Today.Date)
            {
                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.ReportTemperature_Chart_Message_Date_Invalid, 5000);
                return false;
            }

            if (DateTime.Compare(ToDate, DateTime.MaxValue) > 0)
            {
                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.Common_Message_ErrorIsNotRuleToDate, 5000);
                return false;
            }

            if (FromDate.Date != ToDate.Date)
            {
                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.ReportTemperature_Chart_Message_Date_Limit, 5000);
                return false;
            }

            if (FromDate > ToDate)
            {
                DisplayMessage.ShowMessageSuccess(Resources.MobileResource.Common_Message_ErrorFromDateBiggerToDate, 5000);
                return false;
            }
            if (Vehicle == null || Vehicle.VehicleId <= 0)
            {
                DisplayMessage.ShowMessageInfo(Resources.MobileResource.Common_Message_PleaseSelectVehicle, 3000);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing if validation fails. The first lambda sends the request and the second
        /// receives the list it returns.
        /// </summary>
        private void GetListChartTemperature()
        {
            if (!ValidateInput()) return;
            RunOnBackground(
                async () =>
                {
                    return await _reportTemperatureService.GetListChartTemperature(new TemperatureChartRequest
                    {
                        CompanyID = CurrentComanyID,
                        FromDate = FromDate,
                        ToDate = ToDate,
                        UserID = UserInfo.UserId,
                        VehiclePlate = Vehicle.VehiclePlate,
                        XnCode = CurrentXNCode
                    });
                },
                (List<TemperatureChartReportResponse> lst) =>
                {
                    // A null or empty result leaves the current chart and listTemperatureOriginal
                    // unchanged.
                    if (lst != null && lst.Count > 0)
                    {
                        listTemperatureOriginal = lst;
                        SplineAreaSeries(lst);
                    }
                }
                );
        }

        /// <summary>
        /// Builds one series per sensor index and swaps the whole collection into ChartSeries. Rows
        /// with null Temperatures are dropped first.
        /// </summary>
        private void SplineAreaSeries(List<TemperatureChartReportResponse> lst)
        {
            if (lst != null && lst.Count > 0)
            {
                // The bound collection is emptied before the new one is built, so the old series
                // leave the chart even if every row is filtered out.
                ChartSeries.Clear();
                ChartSeriesCollection series = new ChartSeriesCollection();
                var listFilter = lst
               .Where(c => c.Temperatures != null)
               .ToList();
                if (listFilter != null && listFilter.Count > 0)
                {
                    // The number of series is the largest number of readings in any row. For
                    // example, rows with one and two readings give two series.
                    var numList = listFilter.Max(d => d.Temperatures.Count);
                    // tow tank
                    if (numList > 1)
                    {
                        // This only ever sets the flag to true; the trackball handler sets it
                        // either way.
                        IsTowBottle = true;
                    }
                    for (int i = 0; i < numList; i++)
                    {
                        // ToList runs the Select inside this iteration, so each display point
                        // captures the current i as its sensor number.
                        List<TemperatureChartChartDisplay> display = listFilter.Select(c =>
                        {
                            return new TemperatureChartChartDisplay()
                            {
                                Id = i + 1,
                                Title = Resources.MobileResource.ChartFuelReport_Tank + " " + (i + 1),
                                Time = c.Time,
                                Temperature = (float)Math.Round(i < c.Temperatures.Count ? (double)c.Temperatures[i].GetValueOrDefault() : 0d, 2),
                                VelocityGPS = c.VelocityGPS,
                                Km = c.Km,
                                MachineStatus = c.MachineStatus.EngineStateConverter(),
                                Color = ColorChart[i]
                            };
                        }).ToList();

                        // Both branches set the same properties and differ only in series type,
                        // which is chosen by the current IsAreaChart.
                        if (IsAreaChart == true)
                        {
                            series.Add(new SplineAreaSeries()
                            {
                                Label = Resources.MobileResource.ChartFuelReport_Tank + " " + (i + 1),
                                Color = ColorChart[i],
                                Opacity = 0.6,
                                XBindingPath = "Time",
                                YBindingPath = "Temperature",
                                ItemsSource = display,
                                SplineType = SplineType.Cardinal,
                                TrackballLabelTemplate = TrackballLabelTemplate,
                            });
                        }
                        else
                        {
                            series.Add(new SplineSeries()
                            {
                                Label = Resources.MobileResource.ChartFuelReport_Tank + " " + (i + 1),
                                Color = ColorChart[i],
                                Opacity = 0.6,
                                XBindingPath = "Time",
                                YBindingPath = "Temperature",
                                ItemsSource = display,
                                SplineType = SplineType.Cardinal,
                                TrackballLabelTemplate = TrackballLabelTemplate,
                            });
                        }
                    }
                    // Assigning a new collection, rather than filling the cleared one, raises a
                    // single property change for the chart binding.
                    ChartSeries = series;
                }
            }

        }

        private DataTemplate trackballLabelTemplate;
        /// <summary>
        /// Built on first access and cached, so every series shares one template.
        /// </summary>
        public DataTemplate TrackballLabelTemplate 
        {
            get
            {
                if(trackballLabelTemplate != null)
                {
                    return trackballLabelTemplate;
                }
                trackballLabelTemplate = new DataTemplate(() =>
                {
                    // Each trackball label is a white temperature icon followed by a white label.
                    StackLayout stackLayout = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = 2,
                        Spacing = 2
                    };
                    stackLayout.Children.Add(new IconView()
                    {
                        HeightRequest = 15,
                        WidthRequest = 15,
                        Foreground = Color.White,
                        Source = "ic_temperature.png",
                        VerticalOptions = LayoutOptions.Center,
                    });
                    stackLayout.Children.Add(
                        new Label()
                        {
                            FontSize = 12,
                            TextColor = Color.White,
                            VerticalOptions = LayoutOptions.Center
                        });

                    // Children[1] is the Label added second, and it shows the hovered point's
                    // Temperature.
                    stackLayout.Children[1].SetBinding(Label.TextProperty, "Temperature");
                    return stackLayout;
                });
                return trackballLabelTemplate;
            }
        }


        /// <summary>
        /// The token source of the latest trackball event, replaced on every event that has points.
        /// </summary>
        CancellationTokenSource cts = null;
        /// <summary>
        /// Reacts to trackball events by publishing the points under the trackball after a 100 ms
        /// delay, or by clearing them when the trackball covers no points.
        /// </summary>
        private void TrackballCreated(ChartTrackballCreatedEventArgs e)
        {
            SafeExecute(() =>
            {
                if (e.ChartPointsInfo != null && e.ChartPointsInfo.Count > 0)
                {

                    if (cts != null)
                    {
                        // Cancels the source kept from the previous event before storing a new
                        // one, which is then handed to RunOnBackground.
                        cts.Cancel();
                    }
                    cts = new CancellationTokenSource();
                    RunOnBackground(
                async () =>
                {
                    await Task.Delay(100);
                    if (cts.IsCancellationRequested)
                    {
                        return null;
                    }
                    // Points are cast to the display type, sorted by sensor Id, and reduced to one
                    // per sensor. For example, points from tanks 2, 1 and 1 become tanks 1 and 2.
                    return e.ChartPointsInfo.Select(c => c.DataPoint).Cast<TemperatureChartChartDisplay>().OrderBy(c => c.Id).DistinctBy(c => c.Id).ToList();
                },
                (List<TemperatureChartChartDisplay> result) =>
                {
                    // Two or more distinct sensors at the trackball mark the view as two-sensor,
                    // and a single sensor clears that mark.
                    if(result.Count >1 )
                    {
                        IsTowBottle = true;
                    }
                    else
                    {
                        IsTowBottle = false;
                    }
                    // The lowest-numbered sensor becomes the current point, and its temperature
                    // decides IsShowInfo.
                    CurrentChartDisplay = result.First();
                    ListTemperature = result;
                    if (!CurrentChartDisplay.Temperature.HasValue)
                    {
                        IsShowInfo = false;
                    }
                    else
                    {
                        IsShowInfo = true;
                    }
                }, null, null, cts, false);
                }
                else
                {
                    // With no points under the trackball, both display properties are cleared.
                    CurrentChartDisplay = null;
                    ListTemperature = null;
                }
            });

        }
        /// <summary>
        /// Checking the area toggle sets the flag and redraws from the stored data. Unchecking it
        /// only sets the flag to line mode without redrawing, and a null IsChecked does nothing.
        /// </summary>
        private void SplineAreaChanged(StateChangedEventArgs e)
        {
            if (e.IsChecked.HasValue && e.IsChecked.Value == true)
            {
                IsAreaChart = true;
                SplineAreaSeries(listTemperatureOriginal);
                return;
            }
            if (e.IsChecked.HasValue && e.IsChecked.Value != true)
            {
                IsAreaChart = false;
                return;
            }
        }
        /// <summary>
        /// The mirror of SplineAreaChanged: checking selects line mode and redraws, and unchecking
        /// only sets the flag back to area mode.
        /// </summary>
        private void SplineChanged(StateChangedEventArgs e)
        {
            if (e.IsChecked.HasValue && e.IsChecked.Value == true)
            {
                IsAreaChart = false;
                SplineAreaSeries(listTemperatureOriginal);
                return;
            }
            if (e.IsChecked.HasValue && e.IsChecked.Value != true)
            {
                IsAreaChart = true;
                return;
            }
        }
    }
}
