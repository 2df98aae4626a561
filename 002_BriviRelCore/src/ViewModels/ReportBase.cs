/*
 * Holds a report page's vehicle, period and rows, and runs its search. SearchDataCommand checks
 * the choices with ValidateInput, builds the request with SetDataInput, calls the service's
 * GetData and replaces ListDataSearch with the result. The vehicle and period come back from other
 * pages: as navigation parameters read in OnNavigatedTo, or through SelectDateTimeEvent,
 * subscribed in Initialize and released in OnDestroy. Subclasses adjust it by overriding
 * IsRequiredVehicle, MaxDaysSearch, DetailPageName with DetailParameterKey, ExcelColumns and
 * SetDataInput. OpenDetail and ExportExcel both read ListDataSearch, so they see only the last
 * successful search.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Service;
using Prism;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using Syncfusion.XlsIO;
using Xamarin.Forms;

namespace BriviRel.Core.ViewModels
{
    /// <summary>
    /// Base of the report view models: the vehicle and the period to report on, the search through
    /// the report's service (TService, taken from the container), the rows found, the detail page of
    /// a row and the export of the rows to Excel.
    /// </summary>
    public class ReportBase<TRequest, TService, TModel> : ViewModelBase
        where TRequest : ReportRequestBase, new()
        where TService : class, IReportService<TRequest, TModel>
    {
        /// <summary>The picker types this base sends to the date-time picker for the two ends of the period.</summary>
        private const short FromDatePicker = 1, ToDatePicker = 2;

        public ReportBase(INavigationService navigationService, IShowHideColumnService showHideColumnService) : base(navigationService)
        {
            ShowHideColumnService = showHideColumnService;
            // The service comes from Prism's container, not the constructor, so each TService must
            // be registered there.
            ReportService = PrismApplicationBase.Current.Container.Resolve<TService>();
            SearchDataCommand = new DelegateCommand(() => TryExecute(SearchData));
            // ExportExcel is synchronous; the async lambda only wraps it as a task like the other
            // actions.
            ExportExcelCommand = new DelegateCommand(() => TryExecute(async () => ExportExcel()));
            SelectVehicleCommand = new DelegateCommand(() => SafeExecute(SelectVehicle));
            // FromDate and ToDate are read when the command runs, so the picker opens on the
            // current value.
            SelectFromDateCommand = new DelegateCommand(() => SafeExecute(() => SelectDate(FromDate, FromDatePicker)));
            SelectToDateCommand = new DelegateCommand(() => SafeExecute(() => SelectDate(ToDate, ToDatePicker)));
            SelectRangeDateCommand = new DelegateCommand(() => SafeExecute(SelectRangeDate));
            // The parameter is the row's 1-based OrderNumber, which OpenDetail turns into a list
            // index.
            DetailVehicleCommand = new DelegateCommand<object>(orderNumber => SafeExecute(() => OpenDetail(orderNumber)));
        }

        public IShowHideColumnService ShowHideColumnService { get; }

        public TService ReportService { get; }

        public DelegateCommand SearchDataCommand { get; }

        public DelegateCommand ExportExcelCommand { get; }

        public DelegateCommand SelectVehicleCommand { get; }

        public DelegateCommand SelectFromDateCommand { get; }

        public DelegateCommand SelectToDateCommand { get; }

        public DelegateCommand SelectRangeDateCommand { get; }

        /// <summary>Opens the detail of the row with the OrderNumber given.</summary>
        public DelegateCommand<object> DetailVehicleCommand { get; }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private DateTime fromDate = DateTime.Today;
        public DateTime FromDate
        {
            get => fromDate;
            set => SetProperty(ref fromDate, value);
        }

        /// <summary>
        /// Ends the default period at the current hour and minute, with seconds dropped. At
        /// 14:37:52 it is today 14:37, while FromDate is today 00:00.
        /// </summary>
        private DateTime toDate = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
        public DateTime ToDate
        {
            get => toDate;
            set => SetProperty(ref toDate, value);
        }

        private Vehicle vehicle;
        /// <summary>The vehicle to report on; none: all the company's vehicles, where the report allows it.</summary>
        public Vehicle Vehicle
        {
            get => vehicle;
            set => SetProperty(ref vehicle, value);
        }

        /// <summary>
        /// Replaced, not cleared, by each successful search; a failed search leaves the old rows in
        /// place.
        /// </summary>
        private ObservableCollection<TModel> listDataSearch = new ObservableCollection<TModel>();
        /// <summary>The rows of the last search, in the server's order (OrderNumber 1, 2, ...).</summary>
        public ObservableCollection<TModel> ListDataSearch
        {
            get => listDataSearch;
            set => SetProperty(ref listDataSearch, value);
        }

        /// <summary>Whether a search needs a vehicle.</summary>
        protected virtual bool IsRequiredVehicle => true;

        /// <summary>The longest period a search may cover.</summary>
        protected virtual int MaxDaysSearch => 31;

        /// <summary>The page that shows one row, and the parameter that carries the row to it; none: rows have no detail.</summary>
        protected virtual string DetailPageName => null;

        /// <summary>
        /// Must be set together with DetailPageName. The detail view model reads its row under this
        /// same key.
        /// </summary>
        protected virtual string DetailParameterKey => null;

        /// <summary>The columns of the Excel export: header and value of each row; none: the report has no export.</summary>
        protected virtual IEnumerable<(string Header, Func<TModel, object> Value)> ExcelColumns => Enumerable.Empty<(string, Func<TModel, object>)>();

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            // The event is shared with every listener, so UpdateDate tells the two ends apart by
            // picker type.
            EventAggregator.GetEvent<SelectDateTimeEvent>().Subscribe(UpdateDate);
        }

        /// <summary>Takes back what the vehicle look-up ("Vehicle") and the range page ("StartDate", "EndDate") give.</summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A null vehicle is ignored and does not clear the current one.
            if (parameters.TryGetValue("Vehicle", out Vehicle selected) && selected != null)
            {
                Vehicle = selected;
            }
            // Both dates must be present; one alone changes nothing.
            if (parameters.TryGetValue("StartDate", out DateTime start) && parameters.TryGetValue("EndDate", out DateTime end))
            {
                FromDate = start;
                ToDate = end;
            }
        }

        public override void OnDestroy()
        {
            EventAggregator.GetEvent<SelectDateTimeEvent>().Unsubscribe(UpdateDate);
            base.OnDestroy();
        }

        /// <summary>The request of a search: the company, the vehicle if one is chosen, the period.</summary>
        protected virtual TRequest SetDataInput()
        {
            var request = new TRequest
            {
                CompanyID = CurrentComanyID,
                FromDate = FromDate,
                ToDate = ToDate
            };
            // A VehicleId of 0 or less counts as no vehicle, so no id is added.
            if (Vehicle != null && Vehicle.VehicleId > 0)
            {
                request.VehicleIDs.Add(Vehicle.VehicleId);
            }
            return request;
        }

        /// <summary>Whether the choices allow a search; if not, says why.</summary>
        protected virtual bool ValidateInput()
        {
            // The checks run in order and stop at the first failure, which is the only message
            // shown.
            if (IsRequiredVehicle && (Vehicle == null || Vehicle.VehicleId <= 0))
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_PleaseSelectVehicle);
                return false;
            }
            if (FromDate > ToDate)
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorFromDateBiggerToDate);
                return false;
            }
            // For example, 1 Jan 00:00 to 1 Feb 00:00 is exactly 31 days and passes, but one
            // minute more fails. The message shows MaxDaysSearch.
            if ((ToDate - FromDate).TotalDays > MaxDaysSearch)
            {
                DisplayMessage.ShowMessageError(string.Format(MobileResource.Common_Message_ErrorOverDateSearch, MaxDaysSearch));
                return false;
            }
            return true;
        }

        private async Task SearchData()
        {
            if (!ValidateInput())
            {
                return;
            }
            var data = await ReportService.GetData(SetDataInput());
            // A null result means the call failed: an error is shown and the old rows stay. An
            // empty list does replace the rows and shows the no-data note.
            if (data == null)
            {
                DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorTryLater);
                return;
            }
            ListDataSearch = new ObservableCollection<TModel>(data);
            if (data.Count == 0)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NoData);
            }
        }

        private async Task SelectVehicle()
        {
            await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
            {
                { "VehicleLookUpType", VehicleLookUpType.SearchSingle },
                { "VehicleGroupsSelected", VehicleGroups }
            }, true);
        }

        private async Task SelectDate(DateTime value, short pickerType)
        {
            // PickerType is the value UpdateDate matches when a SelectDateTimeEvent arrives.
            await NavigationService.NavigateAsync("SelectDateTimeCalendarPopup", new NavigationParameters
            {
                { "DataPicker", value },
                { "PickerType", pickerType }
            });
        }

        private async Task SelectRangeDate()
        {
            await NavigationService.NavigateAsync("SelectRangeDateTime", new NavigationParameters
            {
                { "StartDate", FromDate },
                { "EndDate", ToDate }
            });
        }

        private void UpdateDate(PickerDateTimeResponse response)
        {
            // Any other picker type, such as one from another page's picker, leaves both dates
            // unchanged.
            if (response.PickerType == FromDatePicker)
            {
                FromDate = response.Value;
            }
            else if (response.PickerType == ToDatePicker)
            {
                ToDate = response.Value;
            }
        }

        private async Task OpenDetail(object orderNumber)
        {
            // OrderNumber is 1-based, so 3 gives index 2. A null parameter converts to 0, giving
            // -1, and a number past the last row is also ignored. The row is taken by position, so
            // the rows must stay in OrderNumber order.
            var index = Convert.ToInt32(orderNumber, CultureInfo.InvariantCulture) - 1;
            if (DetailPageName == null || index < 0 || index >= ListDataSearch.Count)
            {
                return;
            }
            await NavigationService.NavigateAsync(DetailPageName, new NavigationParameters { { DetailParameterKey, ListDataSearch[index] } });
        }

        /// <summary>
        /// Writes the rows found to an .xlsx: the title, the period and vehicle, then a header row
        /// and one row per record, numbered; the phone saves and opens it.
        /// </summary>
        private void ExportExcel()
        {
            var columns = ExcelColumns.ToList();
            // With no rows or no columns defined, an info message is shown and no file is made.
            if (ListDataSearch.Count == 0 || columns.Count == 0)
            {
                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NoData);
                return;
            }
            using (var excelEngine = new ExcelEngine())
            {
                excelEngine.Excel.DefaultVersion = ExcelVersion.Xlsx;
                var workbook = excelEngine.Excel.Workbooks.Create(1);
                var worksheet = workbook.Worksheets[0];
                // Adds one column for the serial number, so 12 export columns give 13, and the
                // title and period rows are merged across them all.
                var lastColumn = columns.Count + 1;
                worksheet.Range[1, 1].Text = Title;
                worksheet.Range[1, 1].CellStyle.Font.Bold = true;
                worksheet.Range[1, 1].CellStyle.Font.Size = 16;
                worksheet.Range[1, 1, 1, lastColumn].Merge();
                // For example, "08:00 01/03/2024 - 17:30 01/03/2024" followed by the vehicle's
                // PrivateCode when a vehicle is chosen.
                worksheet.Range[2, 1].Text = $"{FromDate:HH:mm dd/MM/yyyy} - {ToDate:HH:mm dd/MM/yyyy}" + (Vehicle != null ? $"  {Vehicle.PrivateCode}" : string.Empty);
                worksheet.Range[2, 1, 2, lastColumn].Merge();
                worksheet.Range[4, 1].Text = MobileResource.DetailsReport_Table_Serial;
                for (var c = 0; c < columns.Count; c++)
                {
                    worksheet.Range[4, c + 2].Text = columns[c].Header;
                }
                worksheet.Range[4, 1, 4, lastColumn].CellStyle.Font.Bold = true;
                worksheet.Range[4, 1, 4, lastColumn].CellStyle.ColorIndex = ExcelKnownColors.Sky_blue;
                // Data starts on row 5, below the header on row 4 and a blank row 3. With 10
                // records, the data fills rows 5 to 14 and the borders cover rows 4 to 14.
                for (var r = 0; r < ListDataSearch.Count; r++)
                {
                    worksheet.Range[r + 5, 1].Text = (r + 1).ToString(CultureInfo.InvariantCulture);
                    for (var c = 0; c < columns.Count; c++)
                    {
                        worksheet.Range[r + 5, c + 2].Text = FormatExcelValue(columns[c].Value(ListDataSearch[r]));
                    }
                }
                worksheet.Range[4, 1, ListDataSearch.Count + 4, lastColumn].BorderInside(ExcelLineStyle.Thin, ExcelKnownColors.Black);
                worksheet.UsedRange.AutofitColumns();
                var stream = new MemoryStream();
                workbook.SaveAs(stream);
                workbook.Close();
                // Removes characters not allowed in file names, so "A/B" becomes "AB". The added
                // time of day to the second makes each export's name differ.
                var name = string.Concat((Title ?? "Report").Split(Path.GetInvalidFileNameChars()));
                DependencyService.Get<ISaveAndView>().SaveAndView($"{name} {DateTime.Now:yyyyMMdd_HHmmss}.xlsx", "application/msexcel", stream);
            }
            // Shown once the using block ends, after SaveAndView has returned.
            DisplayMessage.ShowMessageSuccess(MobileResource.Common_Message_SuccessExportExcell);
        }

        private static string FormatExcelValue(object value)
        {
            // DateTime becomes "14:05 01/03/2024". A TimeSpan folds days into hours, so 1 day 2 h
            // 5 min gives "26:05". A double keeps up to two decimals: 3.456 gives "3.46" and 2.0
            // gives "2". A null value gives an empty cell.
            switch (value)
            {
                case DateTime date:
                    return date.ToString("HH:mm dd/MM/yyyy", CultureInfo.InvariantCulture);
                case TimeSpan time:
                    return $"{(int)time.TotalHours:00}:{time.Minutes:00}";
                case double number:
                    return number.ToString("0.##", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
