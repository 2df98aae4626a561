namespace BriviRel.Entities
{
    /// <summary>What VehicleLookUp is asked for, which decides the vehicles it offers.</summary>
    public enum VehicleLookUpType
    {
        /// <summary>Every vehicle not hidden from all screens.</summary>
        AllVehicle = 0,

        /// <summary>One vehicle to search by, or all.</summary>
        SearchSingle = 1,

        /// <summary>Vehicles not hidden at all: those one may hide.</summary>
        NonHidden = 2,

        /// <summary>The vehicle of the temperature chart.</summary>
        ReportTemperatureChart = 3
    }
}
