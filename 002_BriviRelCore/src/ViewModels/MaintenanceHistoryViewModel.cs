/*
 * Shows one vehicle's maintenance history between two dates, optionally filtered to one service
 * type, and exports the loaded rows to an Excel workbook. The vehicle, dates and service type are
 * picked on separate pages. Date and service-type choices come back through event-aggregator
 * subscriptions made in Initialize, and a vehicle comes back as a navigation parameter in
 * OnNavigatedTo. SearchData and ExportData both pass Validate first. Search fills
 * ListVehicleMaintenanceHistory; export reads that list, lays out the sheet in FillDataTableExcel
 * and hands the saved stream to a platform save-and-view service. The sheet uses one or two rows
 * per record, chosen by CompanyConfigurationHelper.TypeNormMaintain.
 */
using BriviRel.Core.Helpers;
using BriviRel.Service;
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Utilities;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using BriviRel.Core.Resources;

namespace BriviRel.Core.ViewModels
{
	public class MaintenanceHistoryViewModel : ViewModelBase
	{
		private readonly IMaintenanceService _maintenanceService;
		/// <summary>
		/// Passed as the display length to every message ExportData shows, and starts from the
		/// mobile setting.
		/// </summary>
		public virtual int CountMinutesShowMessageReport { get; set; } = MobileSettingHelper.ConfigCountMinutesShowMessageReport;

        #region property bindding
        private bool isVisibleCompanySelectButton;
        private List<VehicleMaintenanceHistoryResponse> listVehicleMaintenanceHistory = new List<VehicleMaintenanceHistoryResponse>();
        private Vehicle selectedVehicle = new Vehicle();
        /// <summary>
        /// Static, so it is computed once when the type is first used, and every instance created
        /// later in the same process starts from that same day.
        /// </summary>
        private static DateTime date = DateTime.Now.Date;
        /// <summary>
        /// The default window runs from 60 days before that day up to it, which is the widest span
        /// Validate accepts: a difference of exactly 60 days passes and 61 fails.
        /// </summary>
        private DateTime selectedFromDate = date.AddDays(-60);
        private DateTime selectedToDate = date;
        private MaintenanceServiceTypeResponse selectedMaintenanceServiceType = new MaintenanceServiceTypeResponse();
        /// <summary>
        /// A plain field rather than a bindable property; it is only read when the picker entries
        /// are built, so until the load callback replaces it the picker gets an empty list.
        /// </summary>
        private List<MaintenanceServiceTypeResponse> ListMaintenanceServiceType = new List<MaintenanceServiceTypeResponse>();

		//LandscapeData
		private string reportTitle = MobileSettingHelper.ConfigTitleDefaultReport;

		#endregion

		/// <summary>
		/// Only wires each command to its handler; service types are loaded and event subscriptions
		/// made later, in Initialize.
		/// </summary>
		public MaintenanceHistoryViewModel(INavigationService navigationService, IMaintenanceService maintenanceService) : base(navigationService)
		{
			this._maintenanceService = maintenanceService;
			this.SelectMaintenanceServiceTypeCommand = new DelegateCommand(this.SelectMaintenanceServiceType);
			this.SelectFromDateCommand = new DelegateCommand(this.SelectFromDate);
			this.SelectToDateCommand = new DelegateCommand(this.SelectToDate);
			this.SearchDataCommand = new DelegateCommand(this.SearchData);
			this.ExportDataCommand = new DelegateCommand(this.ExportData);
			this.SelectVehicleCommand = new DelegateCommand(this.SelectVehicle);
		}

		#region implement interfaces

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);
			// The list is assigned in the RunOnBackground callback, so it may still be the initial
			// empty list when this call returns.
			this.GetListMaintenanceServiceType();

			// Picker results return through these events rather than as return values, and each
			// handler ignores results whose picker type it does not recognize.
			EventAggregator.GetEvent<SelectComboboxEvent>().Subscribe(UpdateCombobox);
			EventAggregator.GetEvent<SelectDateEvent>().Subscribe(UpdateDate);

            // The company-select button is shown for a partner, an admin, an end user with
            // permission or a special user; for anyone else it keeps its default of false.
            if (UserHelper.isCompanyPartner(UserInfo.CompanyType) ||
				UserHelper.isCompanyAdmin(UserInfo.CompanyType) ||
				UserHelper.isCompanyEndUserWithPermisstion(UserInfo.CompanyType) ||
				UserHelper.isSpecialUser(UserInfo))
            {
                this.IsVisibleCompanySelectButton = true;
            }
        }

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			//check if has parameters
			if (parameters.TryGetValue("Vehicle", out Vehicle vehicle))
			{
				this.SelectedVehicle = vehicle;
			}
		}
		#endregion

		#region method bindding

		public bool IsVisibleCompanySelectButton {
            get { return isVisibleCompanySelectButton; }
            set { SetProperty(ref isVisibleCompanySelectButton, value); }
        }

        public List<VehicleMaintenanceHistoryResponse> ListVehicleMaintenanceHistory
		{
			get { return this.listVehicleMaintenanceHistory; }
			set { SetProperty(ref this.listVehicleMaintenanceHistory, value); }
		}

		public Vehicle SelectedVehicle
		{
			get { return this.selectedVehicle; }
			set { SetProperty(ref this.selectedVehicle, value); }
		}

		public DateTime SelectedFromDate
		{
			get { return this.selectedFromDate; }
			set { SetProperty(ref this.selectedFromDate, value); }
		}

		public DateTime SelectedToDate
		{
			get { return this.selectedToDate; }
			set { SetProperty(ref this.selectedToDate, value); }
		}

		public MaintenanceServiceTypeResponse SelectedMaintenanceServiceType
		{
			get { return this.selectedMaintenanceServiceType; }
			set { SetProperty(ref this.selectedMaintenanceServiceType, value); }
		}

		//LandscapeData title
		public virtual string ReportTitle
		{
			get { return this.reportTitle; }
			set { SetProperty(ref this.reportTitle, value); }
		}
		#endregion

		#region Command Binding

		public DelegateCommand SelectMaintenanceServiceTypeCommand { get; set; }
		public DelegateCommand SelectFromDateCommand { get; set; }
		public DelegateCommand SelectToDateCommand { get; set; }
		public DelegateCommand SearchDataCommand { get; set; }
		public DelegateCommand ExportDataCommand { get; set; }
		public DelegateCommand SelectVehicleCommand { get; set; }

		/// <summary>Picks the vehicle, as the overview's picker does: VehicleLookUp goes back with it as "Vehicle".</summary>
		private void SelectVehicle()
		{
			// The chosen vehicle is not returned here; it comes back later through OnNavigatedTo.
			this.SafeExecute(async () =>
			{
				await NavigationService.NavigateAsync("BaseNavigationPage/VehicleLookUp", new NavigationParameters
				{
					{ "VehicleLookUpType", VehicleLookUpType.SearchSingle }
				}, useModalNavigation: true, animated: true);
			});
		}
		private void SelectFromDate()
		{
			this.SafeExecute(async () =>
			{
				// The calendar starts on the current from-date, and PickerType 1 travels with it
				// so that UpdateDate can route the picked value to SelectedFromDate.
				await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
				{
					{ "DataPicker", this.SelectedFromDate },
					{ "PickerType", 1 }
				});
			});
		}

		private void SelectToDate()
		{
			this.SafeExecute(async () =>
			{
				// Same as the from-date picker, but PickerType 2 sends the result to
				// SelectedToDate.
				await NavigationService.NavigateAsync("SelectDateCalendar", new NavigationParameters
				{
					{ "DataPicker", this.SelectedToDate },
					{ "PickerType", 2 }
				});
			});
		}

		private void SelectMaintenanceServiceType()
		{
			this.SafeExecute(async () =>
			{
				// ServiceID becomes each entry's Key; UpdateCombobox casts the returned Key back
				// to Guid, so the key must stay a Guid.
				var lstCombobox = new List<ComboboxRequest>();
				foreach (var item in ListMaintenanceServiceType)
				{
					lstCombobox.Add(new ComboboxRequest
					{
						Key = item.ServiceID,
						Value = item.ServiceName
					});
				}

				// The ComboboxType tag is what UpdateCombobox checks to recognize the reply from
				// this picker.
				await NavigationService.NavigateAsync("BaseNavigationPage/ComboboxPage", new NavigationParameters
				{
					{"dataCombobox", lstCombobox },
					{"ComboboxType", ComboboxType.MaintenanceServiceType },
					{"Title", "Chọn hạng mục bảo dưỡng" }
				}, useModalNavigation: true);
			});
		}

		private void UpdateDate(PickerDateResponse param)
		{
			// The two checks are independent, and any PickerType other than 1 or 2 changes neither
			// date.
			if (param.PickerType == 1)
			{
				this.SelectedFromDate = param.Value;
			}
			if (param.PickerType == 2)
			{
				this.SelectedToDate = param.Value;
			}
		}

		private void GetListMaintenanceServiceType()
		{
			this.RunOnBackground(async () =>
			{
				// The language id follows the app language: Vietnamese when it is set, English for
				// anything else.
				return await _maintenanceService.GetListMaintenanceServiceType(CurrentComanyID, (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English), 0);
			}, (lst) =>
			{
				// Prepends an "all" entry whose ServiceID is Guid.Empty. That id goes unchanged
				// into the search request, and FillDataTableExcel prints the "all" label whenever
				// it sees Guid.Empty.
				lst.Insert(0, new MaintenanceServiceTypeResponse
				{
					ServiceID = Guid.Empty,
					ServiceName = "Tất cả"
				});
				this.ListMaintenanceServiceType = lst;
			});
		}

		private void SearchData()
		{
			this.SafeExecute(() =>
			{
				// Validate shows its own error message, so invalid input simply ends the command
				// without a search.
				if (this.Validate())
				{
					this.GetListVehicleMaintenanceHistory();
				}
			});
		}

		private void ExportData()
		{
			this.SafeExecute(async () =>
			{
				if (this.Validate())
				{
					// Two gates in order: the base permission check with this code, then storage
					// permissions. Storage permission is requested only if the first check passes,
					// and failing either one shows the same error.
					var checkPermission = this.CheckPermision(5034);
					if (checkPermission)
					{
						checkPermission = await PermissionHelper.CheckStoragePermissions();
					}
					if (checkPermission)
					{
                        // The HUD is created with empty text and disposed when this block ends, so
                        // it covers the whole export.
                        using (var h = new HUDService(string.Empty))
                        {
                            // An empty list, including before any search has run, gives the
                            // no-data message and writes no file.
                            if (this.ListVehicleMaintenanceHistory.Count > 0)
                            {
                                // The returned flag chooses between the info message and the
                                // success message.
                                if (!this.FillDataToExcel(this.ListVehicleMaintenanceHistory))
                                {
                                    DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_ErrorExportExcell, CountMinutesShowMessageReport);
                                }
                                else
                                {
                                    DisplayMessage.ShowMessageSuccess(MobileResource.Common_Message_SuccessExportExcell, CountMinutesShowMessageReport);
                                }
                            }
                            else
                            {
                                DisplayMessage.ShowMessageInfo(MobileResource.Common_Message_NoData, CountMinutesShowMessageReport);
                            }
                        }
					}
					else
					{
						DisplayMessage.ShowMessageError("Bạn không có quyền thực hiện chức năng này", 5000);
					}
				}
			});
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: a vehicle must be chosen, then the
		/// date span must fit.
		/// </summary>
		private bool Validate()
		{
			if (this.SelectedVehicle.VehicleId == 0)
			{
				DisplayMessage.ShowMessageError("Bạn cần chọn phương tiện trước", 5000);
				return false;
			}

			// TimeSpan.Days counts whole days only, so a To date 60 days and 23 hours after the
			// From date gives 60 and passes. If the To date is before the From date, the result is
			// negative.
			if (this.SelectedToDate.Subtract(this.SelectedFromDate).Days > 60)
			{
				DisplayMessage.ShowMessageError("Vui lòng tìm kiếm trong phạm vi 60 ngày", 5000);
				return false;
			}
			return true;
		}

		public bool FillDataToExcel(List<VehicleMaintenanceHistoryResponse> data)
		{
			// Creates a one-sheet workbook, fills it, autofits the used columns, saves it to
			// memory and passes the bytes to the platform service. The version is set to Excel2013
			// just before saving.
			using (ExcelEngine excelEngine = new ExcelEngine())
			{
				//set default version
				excelEngine.Excel.DefaultVersion = Syncfusion.XlsIO.ExcelVersion.Xlsx;
				//workbook instance
				IWorkbook workbook = excelEngine.Excel.Workbooks.Create(1);
				//worksheet instance
				IWorksheet worksheet = workbook.Worksheets[0];

				// This call must come before SaveAndView, because it sets ReportTitle, which is
				// then used as the file name.
				this.FillDataTableExcel(data, ref worksheet);
				worksheet.UsedRange.AutofitColumns();
				//saving the workbook in stream
				workbook.Version = Syncfusion.XlsIO.ExcelVersion.Excel2013;
				// The whole workbook is written into this memory stream before it is handed to the
				// save-and-view service.
				MemoryStream stream = new MemoryStream();
				workbook.SaveAs(stream);
				workbook.Close();
				excelEngine.Dispose();

				// The platform implementation is resolved through DependencyService and receives
				// the title, the "application/msexcel" MIME type and the stream.
				DependencyService.Get<ISaveAndView>().SaveAndView(this.ReportTitle, "application/msexcel", stream);
				return true;
			}
		}

		/// <summary>
		/// Layout: row 1 holds the merged title, row 4 the date range, row 5 the vehicle code, row
		/// 6 the service type and row 8 a blue header of six columns. Data starts at row 9, and
		/// rows 2, 3 and 7 are left blank.
		/// </summary>
		private void FillDataTableExcel(List<VehicleMaintenanceHistoryResponse> data, ref IWorksheet worksheet)
		{
			//LandscapeData title
			this.ReportTitle = ReportHelper.GetFileName("Báo cáo lịch sử bảo dưỡng");
			// rowStart stays fixed at the header row, while row is the data cursor, which the loop
			// advances before each record.
			int rowStart = 8;
			// The start value matches the loop step so that the first record always lands on row
			// 9: 8 + 1 for the one-row types 1 and 2, and 7 + 2 for the two-row layout.
			int row = CompanyConfigurationHelper.TypeNormMaintain == 1 || CompanyConfigurationHelper.TypeNormMaintain == 2 ? 8 : 7;
			int column = 1;

			#region Header

			#region Thông tin chung
			// Running serial number written in the first column of each record.
			int currentNo = 0;
			#region Column 1
			worksheet.Range[rowStart, column].Text = "STT";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 1
			#region Column 2
			column++;
			worksheet.Range[rowStart, column].Text = "Hạng mục bảo dưỡng";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 2
			#region Column 3
			column++;
			worksheet.Range[rowStart, column].Text = "Ngày bảo dưỡng";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 3
			#region Column 4
			column++;
			worksheet.Range[rowStart, column].Text = "Kiểu";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 4
			#region Column 5
			column++;
			worksheet.Range[rowStart, column].Text = "Tích lũy bảo dưỡng";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 5
			#region Column 6
			column++;
			worksheet.Range[rowStart, column].Text = "Định mức";
			worksheet.Range[rowStart, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[rowStart, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			#endregion Column 6

			#region Style
			// Styled after all six header cells are written, when column is 6, so the blue band
			// covers columns 1 to 6 of row 8.
			worksheet.Range[rowStart, 1, rowStart, column].CellStyle.Font.Bold = true;
			worksheet.Range[rowStart, 1, rowStart, column].CellStyle.Font.Color = ExcelKnownColors.White;
			worksheet.Range[rowStart, 1, rowStart, column].CellStyle.ColorIndex = ExcelKnownColors.Blue;
			#endregion Style
			#endregion Thông tin chung

			#region Title top
			// The title and info rows are merged across columns 1 to column, so they must come
			// after the header has moved column to 6.
			worksheet.Range[1, 1, 1, column].Text = "BÁO CÁO LỊCH SỬ BẢO DƯỠNG";
			worksheet.Range[1, 1, 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
			worksheet.Range[1, 1, 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			worksheet.Range[1, 1, 1, column].CellStyle.Font.Bold = true;
			worksheet.Range[1, 1, 1, column].CellStyle.Font.Size = 16;
			worksheet.Range[1, 1, 1, column].Merge();
			#endregion Title top

			#region Thời gian xuất báo cáo
			// Uses the current date selections, which may differ from the ones used by the last
			// search that filled the exported list.
			worksheet.Range[4, 1, 4, column].Text = MobileResource.Common_Label_PlaceHolder_FromDate + ": " + DateTimeHelper.FormatOnlyDate(this.SelectedFromDate) + " - " + MobileResource.Common_Label_PlaceHolder_ToDate + ": " + DateTimeHelper.FormatOnlyDate(this.SelectedToDate); ;
			worksheet.Range[4, 1, 4, column].HorizontalAlignment = ExcelHAlign.HAlignLeft;
			worksheet.Range[4, 1, 4, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			worksheet.Range[4, 1, 4, column].Merge();
			#endregion Thời gian xuất báo cáo

			#region Phương tiện
			worksheet.Range[5, 1, 5, column].Text = "Phương tiện: " + this.SelectedVehicle.PrivateCode;
			worksheet.Range[5, 1, 5, column].HorizontalAlignment = ExcelHAlign.HAlignLeft;
			worksheet.Range[5, 1, 5, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			worksheet.Range[5, 1, 5, column].Merge();
			#endregion Phương tiện

			#region Hạng mục bảo dưỡng
			// Guid.Empty, the id of the prepended list entry, is printed as "all" instead of a
			// service name.
			var serviceName = this.SelectedMaintenanceServiceType.ServiceID == Guid.Empty ? "Tất cả" : this.SelectedMaintenanceServiceType.ServiceName;
			worksheet.Range[6, 1, 6, column].Text = "Hạng mục bảo dưỡng: " + serviceName;
			worksheet.Range[6, 1, 6, column].HorizontalAlignment = ExcelHAlign.HAlignLeft;
			worksheet.Range[6, 1, 6, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
			worksheet.Range[6, 1, 6, column].Merge();
			#endregion Hạng mục bảo dưỡng

			#region Data table
			var dataCount = data.Count;
			// With TypeNormMaintain 1 or 2, records take rows 9, 10, 11 and so on. Otherwise
			// record i takes rows 9+2i and 10+2i: the first uses 9–10 and the second 11–12.
			// Number, name and date are merged vertically, and the Km values sit on the top row
			// with the hour values below.
			for (int i = 0; i < dataCount; i++)
			{
				if (CompanyConfigurationHelper.TypeNormMaintain == 1 || CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					row++;
				}
				else
				{
					row = row + 2;
				}

				// column is reset for each record, so it ends each pass at 6 again.
				column = 1;
				currentNo++;
				#region Column 1
				if (CompanyConfigurationHelper.TypeNormMaintain == 1 || CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = currentNo.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column, row + 1, column].Text = currentNo.ToString();
					worksheet.Range[row, column, row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column, row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row, column, row + 1, column].Merge();
				}
				#endregion Column 1

				#region Column 2
				column++;
				if (CompanyConfigurationHelper.TypeNormMaintain == 1 || CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = data[i].ServiceName;
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignLeft;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column, row + 1, column].Text = data[i].ServiceName;
					worksheet.Range[row, column, row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignLeft;
					worksheet.Range[row, column, row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row, column, row + 1, column].Merge();
				}
				#endregion Column 2

				#region Column 3
				column++;
				if (CompanyConfigurationHelper.TypeNormMaintain == 1 || CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = data[i].MaintainDate.ToString("dd/MM/yyyy");
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column, row + 1, column].Text = data[i].MaintainDate.ToString("dd/MM/yyyy");
					worksheet.Range[row, column, row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column, row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row, column, row + 1, column].Merge();
				}
				#endregion Column 3

				#region Column 4
				column++;
				// Unit label: type 1 shows Km only, type 2 shows Giờ only, and any other value
				// shows Km on the top row and Giờ on the row below.
				if (CompanyConfigurationHelper.TypeNormMaintain == 1)
				{
					worksheet.Range[row, column].Text = "Km";
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else if (CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = "Giờ";
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column].Text = "Km";
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row + 1, column].Text = "Giờ";
					worksheet.Range[row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				#endregion Column 4

				#region Column 5
				column++;
				// The accumulated value follows the same unit choice: AccumulationKm,
				// AccumulationMachineOn, or both stacked.
				if (CompanyConfigurationHelper.TypeNormMaintain == 1)
				{
					worksheet.Range[row, column].Text = data[i].AccumulationKm.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else if (CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = data[i].AccumulationMachineOn.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column].Text = data[i].AccumulationKm.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row + 1, column].Text = data[i].AccumulationMachineOn.ToString();
					worksheet.Range[row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				#endregion Column 5

				#region Column 6
				column++;
				// The norm follows the same choice: NormKm, NormHour, or both stacked.
				if (CompanyConfigurationHelper.TypeNormMaintain == 1)
				{
					worksheet.Range[row, column].Text = data[i].NormKm.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else if (CompanyConfigurationHelper.TypeNormMaintain == 2)
				{
					worksheet.Range[row, column].Text = data[i].NormHour.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				else
				{
					worksheet.Range[row, column].Text = data[i].NormKm.ToString();
					worksheet.Range[row, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
					worksheet.Range[row + 1, column].Text = data[i].NormHour.ToString();
					worksheet.Range[row + 1, column].HorizontalAlignment = ExcelHAlign.HAlignCenter;
					worksheet.Range[row + 1, column].VerticalAlignment = ExcelVAlign.VAlignCenter;
				}
				#endregion Column 6
			}
			#endregion Data table

			#region Táo Border
			// column is 6 here whether or not any records were written, since each pass ends at 6
			// and the header already left it there. Both border calls use rows 8 through rowStart.
			worksheet.Range[8, 1, rowStart, column].BorderAround();
			worksheet.Range[8, 1, rowStart, column].BorderInside(ExcelLineStyle.Thin, ExcelKnownColors.Black);
			#endregion Táo Border

			#endregion Header
		}

		/// <summary>
		/// Handles only service-type replies. The new selection is built from the returned Key,
		/// which must box the Guid placed there by SelectMaintenanceServiceType, and from the
		/// returned Value.
		/// </summary>
		public override void UpdateCombobox(ComboboxResponse parameters)
		{
			if (parameters.ComboboxType == (int)ComboboxType.MaintenanceServiceType)
			{
				this.SelectedMaintenanceServiceType = new MaintenanceServiceTypeResponse
				{
					ServiceID = (Guid)parameters.Key,
					ServiceName = parameters.Value
				};
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Sends one request for the selected vehicle's id as a string, with the chosen service id
		/// and date range, asking for page 1 at size 20. The result replaces
		/// ListVehicleMaintenanceHistory, which ExportData later writes as it was loaded.
		/// </summary>
		private void GetListVehicleMaintenanceHistory()
		{
			this.RunOnBackground(async () =>
			{
				var request = new VehicleMaintenanceHistoryRequest()
				{
					LanguageID = (int)(Settings.CurrentLanguage == CultureCountry.Vietnamese ? EnumCultureInfo.Vietnamese : EnumCultureInfo.English),
					ServiceID = this.SelectedMaintenanceServiceType.ServiceID,
					FromDate = this.SelectedFromDate,
					ToDate = this.SelectedToDate,
					CompanyID = CurrentComanyID,
					VehicleIDs = this.SelectedVehicle.VehicleId.ToString(),
					PageIndex = 1,
					PageSize = 20,
				};
				return await _maintenanceService.GetListVehicleMaintenanceHistory(request);
			}, (lst) =>
			{
				this.ListVehicleMaintenanceHistory = lst;
			}, indicator: true);
		}
		#endregion
	}
}
