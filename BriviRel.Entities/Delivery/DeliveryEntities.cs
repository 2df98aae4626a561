using System;
using System.Collections.Generic;

namespace BriviRel.Entities
{
    /// <summary>A delivery kept by the server: where and when the vehicle delivered, the note and the photos' addresses.</summary>
    public class DeliveryHistoryResponse
    {
        public Guid PK_DeliveryHistoryID { get; set; }

        public long FK_VehicleID { get; set; }

        public int FK_CompanyID { get; set; }

        public int? FK_LandmarkID { get; set; }

        public string Address { get; set; }

        public float Longtitude { get; set; }

        public float Latitude { get; set; }

        public DateTime DeliveryDate { get; set; }

        public string Note { get; set; }

        public List<string> ListImageUrl { get; set; }
    }

    /// <summary>A delivery added (empty id) or changed: new photos in base64, kept ones by their address.</summary>
    public class DeliveryModifyRequest
    {
        public Guid PK_DeliveryHistoryID { get; set; }

        public long FK_VehicleID { get; set; }

        public int FK_CompanyID { get; set; }

        public int? FK_LandmarkID { get; set; }

        public float Latitude { get; set; }

        public float Longtitude { get; set; }

        public string Note { get; set; }

        public Guid UserID { get; set; }

        public List<string> ListImageBase64 { get; set; }

        public int AppID { get; set; }
    }
}

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>The company's deliveries between two dates.</summary>
    public class DeliveryHistoryRequest
    {
        public int CompanyID { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }
    }

    /// <summary>A delivery to delete, by the user.</summary>
    public class DeliveryHistoryDeleteRequest
    {
        public int CompanyID { get; set; }

        public Guid PK_DeliveryHistoryID { get; set; }

        public Guid UserID { get; set; }
    }
}
