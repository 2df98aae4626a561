// Stand-in of the fleet server: what the transport screens keep (contracts, drivers, driver-card
// swipes, transport orders, delivery photos, vehicles' forwarding types), seeded from
// transport-seed.json.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace ApiServer
{
    /// <summary>The transport data; routes lock it while they read or change it.</summary>
    public class TransportStore
    {
        public List<Contract> Contracts { get; set; } = new List<Contract>();

        public List<Driver> Drivers { get; set; } = new List<Driver>();

        /// <summary>The provinces whose department may manage a vehicle (Key: id, Value: name).</summary>
        public List<NamedItem> Provinces { get; set; } = new List<NamedItem>();

        /// <summary>The ministry's transport types (Key: id, Value: name).</summary>
        public List<NamedItem> TransportTypes { get; set; } = new List<NamedItem>();

        /// <summary>The vehicles' transport type, province and seats/payload, as set.</summary>
        public List<VehicleTransportType> VehicleTransportTypes { get; set; } = new List<VehicleTransportType>();

        /// <summary>The drivers' cards swiped from the phones, oldest first.</summary>
        public List<CardSwipe> CardSwipes { get; set; } = new List<CardSwipe>();

        /// <summary>A store holding the seed data, its times counted back from now.</summary>
        public static TransportStore Load()
        {
            using var stream = typeof(TransportStore).Assembly.GetManifestResourceStream("ApiServer.transport-seed.json");
            var store = JsonSerializer.Deserialize<TransportStore>(stream, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            foreach (var contract in store.Contracts)
            {
                contract.ContractDate = DateTime.Now.AddMinutes(-contract.MinutesAgo);
            }
            foreach (var driver in store.Drivers)
            {
                driver.ExpireLicenseDate = driver.ExpireLicenseDaysAhead.HasValue ? DateTime.Today.AddDays(driver.ExpireLicenseDaysAhead.Value) : null;
            }
            return store;
        }
    }

    public class Contract
    {
        public Guid Id { get; set; }

        public string Serial { get; set; }

        public string Name { get; set; }

        public long VehicleId { get; set; }

        public string EmployeeName { get; set; }

        public int MinutesAgo { get; set; }

        public DateTime ContractDate { get; set; }

        public string HeadTitle { get; set; }

        public string ArticleTitle { get; set; }

        public string Term { get; set; }

        public ContractParty CompanyA { get; set; }

        public ContractParty CompanyB { get; set; }

        public List<ContractItem> Items { get; set; } = new List<ContractItem>();
    }

    public class Driver
    {
        public int Id { get; set; }

        public int CompanyId { get; set; }

        public string DisplayName { get; set; }

        public string DriverLicense { get; set; }

        public string AvartarDisplay { get; set; }

        public string Mobile { get; set; }

        public string LicenseTypeName { get; set; }

        public string EmployeeCode { get; set; }

        public int? ExpireLicenseDaysAhead { get; set; }

        public DateTime? ExpireLicenseDate { get; set; }

        public string VehiclePlate { get; set; }
    }

    public class CardSwipe
    {
        public Guid UserId { get; set; }

        public DateTime SendDate { get; set; }

        public long VehicleId { get; set; }

        public string VehiclePlate { get; set; }

        public int? DriverId { get; set; }

        public string DriverLicense { get; set; }

        public string DriverName { get; set; }
    }

    public record NamedItem(int Key, string Value);

    public class VehicleTransportType
    {
        public long VehicleId { get; set; }

        public int ProvinceId { get; set; }

        public int TransportTypeId { get; set; }

        public int Seat { get; set; }

        public double Payload { get; set; }
    }

    public record ContractParty(string CompanyName, string TaxCode, string PhoneNumber, string Email, string Address);

    public record ContractItem(string Description, string DataType, string Value);
}
