using System;

namespace BriviRel.Entities
{
    /// <summary>A company the user can work in; the chosen one is kept as Settings.CurrentCompany.</summary>
    public class Company
    {
        public int FK_CompanyID { get; set; }

        public string CompanyName { get; set; }

        public Guid UserId { get; set; }

        public int XNCode { get; set; }

        public UserType UserType { get; set; }

        public int CompanyType { get; set; }

        /// <summary>The company above it; the lookup nests a company under its parent.</summary>
        public int ParentCompanyID { get; set; }

        /// <summary>The lookup's mark of the current company.</summary>
        public bool IsSelected { get; set; }
    }
}
