using System;

namespace BriviRel.Entities
{
    /// <summary>Ids of the permissions the forwarding screens check (LoginResponse.Permissions).</summary>
    public enum EnumPermission
    {
        /// <summary>The user may set vehicles' data to be forwarded to the transport ministry.</summary>
        TabBGTSecondaryArchive = 2030
    }
}

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>A vehicle's transport type, province and seats/payload, saved for it and the vehicles copied (VehicleIDs, comma separated).</summary>
    public class BgtTransportTypeRequest
    {
        public DateTime BGTForwardAllowedDate { get; set; }

        public string VehicleIDs { get; set; }

        public bool IsBGTForward { get; set; }

        public double Payload { get; set; }

        public int Seat { get; set; }

        public int PK_ProvinceID { get; set; }

        public int PK_TransportTypeID { get; set; }

        public Guid UserID { get; set; }

        public int CompanyID { get; set; }
    }
}

namespace BriviRel.Entities.ResponeEntity
{
    /// <summary>A vehicle with its transport type, managing province and seats/payload, and whether its data is forwarded to the ministry.</summary>
    public class VehicleTransportTypeRespone
    {
        public long FK_VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public string VehiclePlate { get; set; }

        public string IconImage { get; set; }

        /// <summary>The forwarding's note that the row's badge shows, if any.</summary>
        public string BGTForward { get; set; }

        public bool IsBGTForward { get; set; }

        public int PK_ProvinceID { get; set; }

        public string ProvinceName { get; set; }

        public int PK_TransportTypeID { get; set; }

        public string TranportTypeName { get; set; }

        public int Seat { get; set; }

        public double Payload { get; set; }

        /// <summary>A copy that the editor may change without touching the listed row.</summary>
        public VehicleTransportTypeRespone DeepCopy() => (VehicleTransportTypeRespone)MemberwiseClone();
    }
}
