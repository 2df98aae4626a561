using System;

namespace BriviRel.Entities
{
    /// <summary>A kind of vehicle paper (registration, insurance, cab sign), as the paper type picker lists it.</summary>
    public class PaperCategoryResponse
    {
        public int PaperCategoryId { get; set; }

        public string PaperName { get; set; }
    }

    /// <summary>The papers' history: by plate (part of it), paper type (0 all) and the dates the records were made or changed.</summary>
    public class PaperHistoryRequest
    {
        public int CompanyID { get; set; }

        public string VehiclePlate { get; set; }

        public int PaperCategoryId { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int LanguageID { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }

    /// <summary>One record of a vehicle's paper: its dates and who made and last changed it.</summary>
    public class PaperHistoryResponse
    {
        public string VehiclePlate { get; set; }

        public string PaperCategoryName { get; set; }

        public DateTime DateOfIssue { get; set; }

        public DateTime ExpireDate { get; set; }

        public string UserCreated { get; set; }

        public DateTime CreatedDate { get; set; }

        public string UserUpdated { get; set; }

        public DateTime? UpdatedDate { get; set; }
    }
}
