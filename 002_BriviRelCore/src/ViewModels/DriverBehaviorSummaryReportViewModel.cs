/*
 * Drives a driver behavior summary report: it gathers a date range, a driver selection and a
 * filter, asks the report service for per-day, per-vehicle behavior counts, and turns the answer
 * into four chart totals and a list of rows. Initialize, a driver pick, a time shortcut and a
 * return from the filter page each call GetData, which checks the dates, runs the request in the
 * background and then fills the chart and then the list. listDriver, selectedDriverID and
 * selectedDriverCode hold the driver state shared by the picker, the request and the detail page.
 * The event subscription made in the constructor is removed in OnDestroy.
 */
using BriviRel.Entities;
using BriviRel.Entities.Enums;
using BriviRel.Entities.RequestEntity;
using BriviRel.Core.Resources;
using BriviRel.Utilities;
using Prism.Common;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Syncfusion.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using BriviRel.Utilities.Extensions;

using BriviRel.Service;
using Rg.Plugins.Popup.Services;

using BriviRel.Service.IService;

namespace BriviRel.Core.ViewModels
{
	public class DriverBehaviorSummaryReportViewModel:ViewModelBase
	{
		public DriverBehaviorSummaryReportViewModel(INavigationService navigationService,
													IDriverBehaviorReportService behaviorReportService,
													IDriverInforService driverInfor) : base(navigationService)
		{
			// The result of the multi-select picker opened by SelectDriver comes back through this
			// event rather than through navigation parameters, so UpdateMultiCombobox is where a
			// driver choice takes effect.
			EventAggregator.GetEvent<SelectMultiComboboxEvent>().Subscribe(UpdateMultiCombobox);

			driverInforService = driverInfor;
			driverBehaviorReportService = behaviorReportService;
			OpenFilterPageCommand = new DelegateCommand(GotoFilter);
			SearchDataCommand = new DelegateCommand(GetData);
			TimeSelectedCommand = new DelegateCommand<string>(TimeSelected);
			DetailRowSelectedCommand = new DelegateCommand<object>(DetailRowSelected);
			SelectDriverCommand = new DelegateCommand(SelectDriver);

		}
		public DelegateCommand SelectDriverCommand { get; private set; }

		public DelegateCommand SearchDataCommand { get; private set; }
		public DelegateCommand OpenFilterPageCommand { get; private set; }
		public DelegateCommand<string> TimeSelectedCommand { get; private set; }
		public DelegateCommand<object> DetailRowSelectedCommand { get; private set; }

		readonly IDriverBehaviorReportService driverBehaviorReportService;
		readonly IDriverInforService driverInforService;

		bool isHideBehaviorDetail;
		public bool IsHideBehaviorDetail
		{
			get => isHideBehaviorDetail;
			set => SetProperty(ref isHideBehaviorDetail, value);
		}

		/// <summary>
		/// Both dates start at midnight today, so the first GetData from Initialize sends a range
		/// whose start equals its end; VerifyDate accepts this because it only rejects a start
		/// later than the end.
		/// </summary>
		DateTime dateStart = DateTime.Now.Date;
		public DateTime DateStart
		{
			get => dateStart;
			set => SetProperty(ref dateStart, value);
		}
		DateTime dateEnd = DateTime.Now.Date;
		public DateTime DateEnd
		{
			get => dateEnd;
			set => SetProperty(ref dateEnd, value);
		}

		string selectedDriverText;
		public string SelectedDriverText
		{
			get => selectedDriverText;
			set => SetProperty(ref selectedDriverText, value);
		}

		int totalDoze;
		public int TotalDoze
		{
			get => totalDoze;
			set => SetProperty(ref totalDoze, value);
		}

		int totalUsingPhone;
		public int TotalUsingPhone
		{
			get => totalUsingPhone;
			set => SetProperty(ref totalUsingPhone, value);
		}

		int totalDistract;
		public int TotalDistract
		{
			get => totalDistract;
			set => SetProperty(ref totalDistract, value);
		}

		int totalSmoking;
		public int TotalSmoking
		{
			get => totalSmoking;
			set => SetProperty(ref totalSmoking, value);
		}

		int totalViolate;
		public int TotalViolate
		{
			get => totalViolate;
			set => SetProperty(ref totalViolate, value);
		}

		FilterObject filter = new FilterObject();
		public FilterObject Filter
		{
			get => filter;
			set => SetProperty(ref filter, value);
		}

		private ObservableCollection<AICamSumaryModel> listDataSearch = new ObservableCollection<AICamSumaryModel>();
		public ObservableCollection<AICamSumaryModel> ListDataSearch
		{
			get => listDataSearch;
			set => SetProperty(ref listDataSearch, value);
		}

		private ObservableCollection<AICamChartModel> chartData = new ObservableCollection<AICamChartModel>();
		public ObservableCollection<AICamChartModel> ChartData
		{
			get => chartData;
			set => SetProperty(ref chartData, value);
		}

		/// <summary>
		/// Cached company drivers, loaded only when empty, so whichever of SelectDriver or GetData
		/// runs first decides whether drivers without an employee code are kept in the cache.
		/// </summary>
		List<DriverInfor> listDriver = new List<DriverInfor>();
		/// <summary>
		/// Picker keys of the chosen drivers; selectedDriverCode holds their DriverLicense values,
		/// which are sent as the driver filter and handed to the detail page.
		/// </summary>
		List<int> selectedDriverID = new List<int>();
		List<string> selectedDriverCode = new List<string>();
		
		/// <summary>
		/// Builds one "code - name" entry per cached driver and passes the current keys as
		/// SelectedDatas so the picker opens with them checked.
		/// </summary>
		void SelectDriver()
		{
			SafeExecute(async () =>
			{
				List<ComboboxRequest> comboboxRequests = new List<ComboboxRequest>();
				if (listDriver == null || !listDriver.Any())
				{
					var listdrivers = await driverInforService.GetListDriverByCompanyId(UserInfo.CompanyId, 0, 0, DriverOrderByEnum.ID, DriverSortOderEnum.DESC);
					// Drivers without an employee code are left out of the picker. A null code is
					// treated as empty and skipped.
					listDriver = listdrivers.Where(s => !string.IsNullOrEmpty(s.EmployeeCode?.Trim())).ToList();
				}

				foreach (var dr in listDriver)
				{
					comboboxRequests.Add(new ComboboxRequest
					{
						Key = dr.Id,
						Value = dr.EmployeeCode + " - " + dr.DisplayName
					});
				}
				// With nothing selected an empty array is passed, so the picker opens with no
				// preselection.
				object[] selectedDatas = new object[] { };
				if (selectedDriverID != null && selectedDriverID.Any())
				{
					selectedDatas = selectedDriverID.Select(x => (object)x).ToArray();
				}

				var navigationParams = new NavigationParameters
				{
					{ "dataCombobox", comboboxRequests },
					{ "ComboboxType" , (int)ComboboxTypeEnum.MultiDriver },
					{ "Title", MobileResource.TransportOrderLising_Title_Combobox_Driver},
					{ "SelectedDatas", selectedDatas},
					{ "IsShowSelectedAll", true }
				};
				await NavigationService.NavigateAsync($"BaseNavigationPage/ComboboxMultiSelectPage", navigationParams, true, true);
			});
		}

		/// <summary>
		/// Arguments that are not an AICamSumaryModel are ignored. For a row, its date, vehicle and
		/// behavior type go to the detail page together with the current driver codes and filter.
		/// </summary>
		private void DetailRowSelected(object args)
		{
			SafeExecute(async () =>
			{
				var allData = args as AICamSumaryModel;
				if (allData != null)
				{
					NavigationParameters navigationParams;
					navigationParams = new NavigationParameters
					{
						{ "BehaviorDate", allData.Date },
						{ "BehaviorDriver", selectedDriverCode },
						{ "BehaviorFilter", filter },
						{ "BehaviorVehicle", allData.VehicleName },
						{ "BehaviorType", allData.BehaviorType }
					};
					await NavigationService.NavigateAsync("NavigationPage/DriverBehaviorDetailReportPage", navigationParams, true, true);
				}
			});
		}
		void GotoFilter()
		{
			SafeExecute(async () =>
			{
				NavigationParameters navigationParams;
				navigationParams = new NavigationParameters
					{
						{ "FilterParams", Filter }
					};
				await NavigationService.NavigateAsync("NavigationPage/DriverBehaviorFilterPage", navigationParams, true, true);
			});
		}

		/// <summary>
		/// The argument is parsed as a number: 1 means today from midnight to now, 30 means the
		/// current calendar month, and any other value or unparsable text does nothing.
		/// </summary>
		void TimeSelected(string args)
		{
			SafeExecute(() =>
			{
				if (double.TryParse(args, out double value))
				{
					switch (value)
					{
						case 1:
							DateStart = DateTime.Now.Date;
							DateEnd = DateTime.Now;
							GetData();
							break;
						case 30:
							DateStart = DateStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
							// The end is the last second of the last day of the month, so events on
							// that day fall inside the range.
							DateEnd = DateStart.AddMonths(1).AddSeconds(-1);
							GetData();
							break;
					}
				}
			});
		}

		void GetData()
		{
			SafeExecute(() =>
			{
				if (VerifyDate())
				{
					// The value returned by the first delegate is handed to the second as result,
					// so the chart and list are filled only after the request completes.
					RunOnBackground(async () =>
					{
						// The driver cache is filled here without the employee code filter that
						// SelectDriver applies.
						if (listDriver == null || !listDriver.Any())
						{
							listDriver = await driverInforService.GetListDriverByCompanyId(UserInfo.CompanyId, 0, 0, DriverOrderByEnum.ID, DriverSortOderEnum.DESC);
						}

						return await driverBehaviorReportService.GetListAIImageStatistics(new ImageStatisticsRequest()
						{
							CustomerId = CurrentXNCode,
							Drivers = selectedDriverCode,
							StartTime = Convert.ToInt64(DateTimeHelper.DateTimeToUnixTimestamp(DateStart)),
							EndTime = Convert.ToInt64(DateTimeHelper.DateTimeToUnixTimestamp(DateEnd)),
							EventType = Filter.BehaviorType,
							SpeedFrom = Filter.MinSpeed,
							SpeedTo = Filter.MaxSpeed,
							Vehicles = Filter.VehiclePlates,
						});
					}, async result =>
					{
						// The chart totals are reset and rebuilt before the list is replaced, and
						// both read the same response list.
						FillDataChart(result);
						FillDataList(result);
					});
				}
			});
		}
		bool VerifyDate()
		{
			if (DateStart > DateEnd)
			{
				DisplayMessage.ShowMessageError(MobileResource.Common_Message_ErrorFromDateBiggerToDate, 5000);
				return false;
			}


			// A range longer than 30 days is rejected only when it crosses a month or year. For a
			// 31-day month the "30" shortcut gives about 30.99998 days, which passes because both
			// ends share the month. The 15th to the 16th of the next month (32 days) is rejected,
			// while the 20th to the 10th of the next month is accepted.
			if ((DateEnd.Month != DateStart.Month || DateEnd.Year != DateStart.Year) && (DateEnd - DateStart).TotalDays > 30)
			{
				DisplayMessage.ShowMessageError(string.Format(MobileResource.Common_Message_ErrorOverDateSearch, 30), 5000);
				return false;
			}
			return true;
		}

		public override void Initialize(INavigationParameters parameters)
		{
			base.Initialize(parameters);

			// The detail section is hidden when the user lacks the BehaviorReport permission.
			IsHideBehaviorDetail = !CheckPermision((int)MenuKeyEnums.BehaviorReport);
			GetData();
			// Records that the user opened the AI camera page.
			EventAggregator.GetEvent<UserBehaviorEvent>().Publish(new UserBehaviorModel {
				Page = MenuKeyEnums.AICameraSystem,
				ActionType = UserActionType.GO
			});
		}
		public override void OnDestroy()
		{
			base.OnDestroy();
			EventAggregator.GetEvent<SelectMultiComboboxEvent>().Unsubscribe(UpdateMultiCombobox);

		}
		/// <summary>
		/// Only picker results of the MultiDriver type are handled. Keys are turned back into ints
		/// through ToString. The display text joins driver names with ", " in cache order, not pick
		/// order, and only for keys found in listDriver. A null or empty result clears the
		/// selection, and either way the report reloads.
		/// </summary>
		public override void UpdateMultiCombobox(ComboboxMultiResponse param)
		{
			if (param.ComboboxType == (int)ComboboxTypeEnum.MultiDriver)
			{
				var drivers = param.ListData;
				if (drivers != null && drivers.Count > 0)
				{
					selectedDriverID?.Clear();
					foreach (var t in drivers)
					{
						selectedDriverID?.Add(Convert.ToInt32((t.Key).ToString()));
					}
					SelectedDriverText = string.Join(", ", listDriver.Where(s => selectedDriverID.Contains(s.Id)).Select(s => s.DisplayName));
					selectedDriverCode?.Clear();
					// The cleared list is replaced by a new one, so the codes come from
					// DriverLicense of the matched cached drivers.
					selectedDriverCode = listDriver.Where(s => selectedDriverID.Contains(s.Id)).Select(s => s.DriverLicense).ToList();
				}
				else
				{
					selectedDriverID?.Clear();
					SelectedDriverText = null;
					selectedDriverCode?.Clear();
				}
				GetData();
			}
		}
		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);
			// Only a return carrying "FilterParams" replaces the filter and reloads; other
			// navigations leave the data as it is.
			if (parameters.TryGetValue<FilterObject>("FilterParams", out var filter))
			{
				Filter = filter;
				GetData();
			}
		}

		/// <summary>
		/// Each total sums one behavior over every response, day and vehicle; for example Drowsy
		/// counts of 2 and 3 on two vehicles give TotalDoze 5. TotalViolate is the sum of the four
		/// totals. ChartData is cleared and refilled in place, in a fixed order: tired, phone,
		/// distraction, smoking.
		/// </summary>
		void FillDataChart(List<ImageStatisticsResponse> responses)
		{
			TotalDistract = 0;
			TotalDoze = 0;
			TotalSmoking = 0;
			TotalUsingPhone = 0;
			foreach (var item in responses)
			{
				TotalDistract += item.Days.Sum(s => s.Vehicles.Sum(v => v.Behavior.Distraction));
				TotalDoze += item.Days.Sum(s => s.Vehicles.Sum(v => v.Behavior.Drowsy));
				TotalSmoking += item.Days.Sum(s => s.Vehicles.Sum(v => v.Behavior.Smoke));
				TotalUsingPhone += item.Days.Sum(s => s.Vehicles.Sum(v => v.Behavior.Mobile));
			}
			TotalViolate = TotalDistract + TotalDoze + TotalSmoking + TotalUsingPhone;
			ChartData?.Clear();
			ChartData.Add(new AICamChartModel() { Name = AICAMEventType.TiredDriving.ToDescription(), Value = TotalDoze });
			ChartData.Add(new AICamChartModel() { Name = AICAMEventType.UsingMobilePhone.ToDescription(), Value = TotalUsingPhone });
			ChartData.Add(new AICamChartModel() { Name = AICAMEventType.Distraction.ToDescription(), Value = TotalDistract });
			ChartData.Add(new AICamChartModel() { Name = AICAMEventType.Smoking.ToDescription(), Value = TotalSmoking });
		}
		/// <summary>
		/// Every vehicle of every day yields four tuples, one per behavior. Grouping by date,
		/// vehicle and type merges the same vehicle and day arriving in several responses and sums
		/// their counts. Day strings must match "yyyyMMdd" exactly, or ParseExact throws a
		/// FormatException. Zero counts are dropped, so a vehicle with Drowsy 0, Distraction 2,
		/// Smoke 0 and Mobile 1 gives two rows. Rows are sorted newest date first, then by vehicle
		/// name.
		/// </summary>
		void FillDataList(List<ImageStatisticsResponse> responses)
		{
			List<(string Date, string Vehicle, AICAMEventType Type, int Count)> list = new List<(string Date, string Vehicle, AICAMEventType Type, int Count)>();
			foreach (var item in responses)
			{
				foreach (var day in item.Days)
				{
					foreach (var vehicle in day.Vehicles)
					{
						list.Add((day.Day, vehicle.Vehicle, AICAMEventType.TiredDriving, vehicle.Behavior.Drowsy));
						list.Add((day.Day, vehicle.Vehicle, AICAMEventType.Distraction, vehicle.Behavior.Distraction));
						list.Add((day.Day, vehicle.Vehicle, AICAMEventType.Smoking, vehicle.Behavior.Smoke));
						list.Add((day.Day, vehicle.Vehicle, AICAMEventType.UsingMobilePhone, vehicle.Behavior.Mobile));
					}
				}
			}
			ListDataSearch = list.GroupBy(s => new { s.Date, s.Vehicle, s.Type })
									.Select(s => new AICamSumaryModel
									{
										Date = DateTime.ParseExact(s.Key.Date, "yyyyMMdd", CultureInfo.InvariantCulture),
										Behavior = s.Key.Type.ToDescription(),
										BehaviorType = s.Key.Type,
										CountViolation = s.Sum(v => v.Count),
										VehicleName = s.Key.Vehicle
									})
									.Where(s => s.CountViolation > 0)
									.OrderByDescending(s => s.Date)
									.ThenBy(s => s.VehicleName)
									.ToObservableCollection();
		}


	}

	/// <summary>
	/// Choices from the filter page. BehaviorType, MinSpeed, MaxSpeed and VehiclePlates are copied
	/// into the request by GetData, and the Selected*Name strings hold display text for those
	/// choices.
	/// </summary>
	public class FilterObject : BaseModel
	{
		List<int> vehicleGroup = new List<int>();
		public List<int> VehicleGroup
		{
			get => vehicleGroup;
			set => SetProperty(ref vehicleGroup, value);
		}
		string selectedVehicleGroupName;
		public string SelectedVehicleGroupName
		{
			get => selectedVehicleGroupName;
			set => SetProperty(ref selectedVehicleGroupName, value);
		}

		List<string> vehiclePlates = new List<string>();
		public List<string> VehiclePlates
		{
			get => vehiclePlates;
			set => SetProperty(ref vehiclePlates, value);
		}
		string selectedVehicleName;
		public string SelectedVehicleName
		{
			get => selectedVehicleName;
			set => SetProperty(ref selectedVehicleName, value);
		}

		AICAMEventType behaviorType;
		public AICAMEventType BehaviorType
		{
			get => behaviorType;
			set => SetProperty(ref behaviorType, value);
		}
		string selectedBehaviorName;
		public string SelectedBehaviorName
		{
			get => selectedBehaviorName;
			set => SetProperty(ref selectedBehaviorName, value);
		}

		int? minSpeed = null;
		public int? MinSpeed
		{
			get => minSpeed;
			set => SetProperty(ref minSpeed, value);
		}
		int? maxSpeed = null;
		public int? MaxSpeed
		{
			get => maxSpeed;
			set => SetProperty(ref maxSpeed, value);
		}

		/// <summary>
		/// Lists are cleared in place rather than replaced, so any holder of the same list instance
		/// sees them emptied. BehaviorType is set to the enum's zero value.
		/// </summary>
		public void ResetFilter()
		{
			MaxSpeed = null;
			MinSpeed = null;
			SelectedBehaviorName = null;
			BehaviorType = 0;

			SelectedVehicleName = null;
			VehiclePlates?.Clear();

			SelectedVehicleGroupName = null;
			VehicleGroup?.Clear();
		}
	}
	/// <summary>
	/// One list row per date, vehicle and behavior. BehaviorType is a plain field without change
	/// notification; FillDataList sets it and DetailRowSelected reads it.
	/// </summary>
	public class AICamSumaryModel : BaseModel
	{
		string vehicleName;
		public string VehicleName
		{
			get => vehicleName;
			set => SetProperty(ref vehicleName, value);
		}
		DateTime date;
		public DateTime Date
		{
			get => date;
			set => SetProperty(ref date, value);
		}

		string behavior;
		public string Behavior
		{
			get => behavior;
			set => SetProperty(ref behavior, value);
		}
		public AICAMEventType BehaviorType;
		int countViolation;
		public int CountViolation
		{
			get => countViolation;
			set => SetProperty(ref countViolation, value);
		}
	}


}
