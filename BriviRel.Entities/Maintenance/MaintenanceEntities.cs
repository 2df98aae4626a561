using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    /// <summary>Where a vehicle's maintenance item stands against its next due date and norms.</summary>
    public enum MaintenanceStatusTypes
    {
        [Description("Chưa đến hạn")]
        NotDueYet = 1,

        [Description("Sắp đến hạn")]
        AlmostMaturity = 2,

        [Description("Quá hạn")]
        Overdue = 3,

        [Description("Mới")]
        New = 4,

        [Description("Đã lên kế hoạch")]
        Plannend = 5
    }

    /// <summary>A maintenance status offered by the status pickers.</summary>
    public class MaintenanceStatusResponse
    {
        public int StatusID { get; set; }

        public string StatusName { get; set; }
    }

    /// <summary>A service item (oil change, tyres...) of the company; for one vehicle, with the status of its last visit.</summary>
    public class MaintenanceServiceTypeResponse
    {
        public Guid ServiceID { get; set; }

        public string ServiceName { get; set; }

        public MaintenanceStatusTypes MaintenanceStatus { get; set; }
    }

    /// <summary>The fleet overview's filter.</summary>
    public class MaintenanceVehicleRequest
    {
        public int[] VehicleGroupID { get; set; }

        public int CompanyID { get; set; }

        public long VehicleID { get; set; }

        public Guid ServiceID { get; set; }

        public int LanguageID { get; set; }

        public MaintenanceStatusTypes MaintenanceStatus { get; set; }
    }

    /// <summary>A vehicle of the fleet overview: what it ran since its visits and how many of its items are overdue, due soon, not due.</summary>
    public class MaintenanceVehicleResponse
    {
        public long VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public double AccumulatedKm { get; set; }

        public double AccumulatedMachineOn { get; set; }

        public int CategoryOverdueCount { get; set; }

        public int CategoryDueSoonCount { get; set; }

        public int CategoryUndueCount { get; set; }

        /// <summary>The worst status of its items.</summary>
        public MaintenanceStatusTypes MaintenanceStatus { get; set; }
    }

    /// <summary>One vehicle's items, filtered by service and status.</summary>
    public class MaintenanceVehicleDetailRequest
    {
        public int CompanyID { get; set; }

        public long VehicleID { get; set; }

        public Guid ServiceID { get; set; }

        public int LanguageID { get; set; }

        public MaintenanceStatusTypes MaintenanceStatus { get; set; }
    }

    /// <summary>One vehicle's totals and items.</summary>
    public class MaintenanceVehicleDetailResponse
    {
        public string VehicleBrand { get; set; }

        public double TotalKms { get; set; }

        public double TotalMachineOn { get; set; }

        public List<MaintenanceDetail> ListMaintenanceDetail { get; set; } = new List<MaintenanceDetail>();
    }

    /// <summary>One item of a vehicle: its last visit, its next due date, its norms and what remains of them.</summary>
    public class MaintenanceDetail
    {
        public Guid FK_ServiceID { get; set; }

        public string ServiceName { get; set; }

        public MaintenanceStatusTypes MaintenanceStatus { get; set; }

        public DateTime MaintainDate { get; set; }

        public DateTime NextMaintainDate { get; set; }

        public int NormKm { get; set; }

        public double AccumulationKm { get; set; }

        public double KmRemain { get; set; }

        public int NormHour { get; set; }

        public double AccumulationMachineOn { get; set; }

        public double HourRemain { get; set; }
    }

    /// <summary>The company's defaults of the picked items, for a new visit of the vehicle.</summary>
    public class MaintenanceServiceDefaultRequest
    {
        public long VehicleID { get; set; }

        public List<Guid> ServiceID { get; set; }

        public int CompanyID { get; set; }

        public int LanguageID { get; set; }
    }

    /// <summary>An item of a new visit: its norms, alerts and next due date (computed from the norms and DayFactor, days per km or hour).</summary>
    public class MaintenanceServiceDefaultResponse : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        public Guid ServiceID { get; set; }

        public string ServiceName { get; set; }

        public int Order { get; set; }

        public double DayFactor { get; set; }

        private int normKm;
        public int NormKm { get => normKm; set => Set(ref normKm, value); }

        private int normHour;
        public int NormHour { get => normHour; set => Set(ref normHour, value); }

        private int kmOfAlertBefore;
        public int KmOfAlertBefore { get => kmOfAlertBefore; set => Set(ref kmOfAlertBefore, value); }

        private int hourOfAlertBefore;
        public int HourOfAlertBefore { get => hourOfAlertBefore; set => Set(ref hourOfAlertBefore, value); }

        private decimal amount;
        public decimal Amount { get => amount; set => Set(ref amount, value); }

        private DateTime nextMaintenanceDate;
        public DateTime NextMaintenanceDate { get => nextMaintenanceDate; set => Set(ref nextMaintenanceDate, value); }

        private bool isToogleOn;
        public bool IsToogleOn { get => isToogleOn; set => Set(ref isToogleOn, value); }
    }

    /// <summary>The km and engine hours a vehicle had run on a date.</summary>
    public class VehicleAccumulationInfoResponse
    {
        public double AccumulationKm { get; set; }

        public double AccumulationMachineOn { get; set; }
    }

    /// <summary>One item of a visit as it is saved.</summary>
    public class VehicleMaintenanceConfig
    {
        public Guid FK_ServiceID { get; set; }

        public DateTime NextMaintainDate { get; set; }

        public decimal Amount { get; set; }

        public int NormHour { get; set; }

        public int NormKm { get; set; }

        public int KmOfAlertBefore { get; set; }

        public int HourOfAlertBefore { get; set; }
    }

    /// <summary>A visit (create) or one item's change (update).</summary>
    public class CreateUpdateMaintenanceVehicleRequest
    {
        public long FK_VehicleID { get; set; }

        public int FK_CompanyID { get; set; }

        public DateTime MaintainDate { get; set; }

        public double AccumulationKm { get; set; }

        public double AccumulationMachineOn { get; set; }

        public Guid UserID { get; set; }

        public ObservableCollection<VehicleMaintenanceConfig> ListVehicleMaintainConfig { get; set; }
    }

    /// <summary>The answer to a visit: refused with a resource key and the date of a later visit already recorded.</summary>
    public class InsertVehicleMaintenanceResponse
    {
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime? CurrentRowDate { get; set; }
    }

    /// <summary>One item of a vehicle, as its edit form shows it.</summary>
    public class MaintenanceDetailResponse : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }

        public string ServiceName { get; set; }

        private DateTime maintainDate;
        public DateTime MaintainDate { get => maintainDate; set => Set(ref maintainDate, value); }

        private DateTime nextMaintainDate;
        public DateTime NextMaintainDate { get => nextMaintainDate; set => Set(ref nextMaintainDate, value); }

        private decimal amount;
        public decimal Amount { get => amount; set => Set(ref amount, value); }

        private int normKm;
        public int NormKm { get => normKm; set => Set(ref normKm, value); }

        private int normHour;
        public int NormHour { get => normHour; set => Set(ref normHour, value); }

        private int kmOfAlertBefore;
        public int KmOfAlertBefore { get => kmOfAlertBefore; set => Set(ref kmOfAlertBefore, value); }

        private int hourOfAlertBefore;
        public int HourOfAlertBefore { get => hourOfAlertBefore; set => Set(ref hourOfAlertBefore, value); }

        public double AccumulationKm { get; set; }

        public double AccumulationMachineOn { get; set; }
    }

    /// <summary>The visits of vehicles, by service and dates.</summary>
    public class VehicleMaintenanceHistoryRequest
    {
        public int LanguageID { get; set; }

        public Guid ServiceID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int CompanyID { get; set; }

        /// <summary>Vehicle ids, comma-separated.</summary>
        public string VehicleIDs { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>One item of a past visit.</summary>
    public class VehicleMaintenanceHistoryResponse
    {
        public string ServiceName { get; set; }

        public DateTime MaintainDate { get; set; }

        public double AccumulationKm { get; set; }

        public double AccumulationMachineOn { get; set; }

        public int NormKm { get; set; }

        public int NormHour { get; set; }
    }
}
