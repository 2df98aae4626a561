using System;

namespace BriviRel.Entities
{
    /// <summary>What the company lookup's keyword is matched against.</summary>
    public enum CompanySearchTypes
    {
        UserName = 1,

        CompanyName = 2
    }

    /// <summary>Asks the server for a page of the companies a user may switch to that match a keyword.</summary>
    public class SearchCompanyRequest
    {
        public int CompanyID { get; set; }

        public Guid UserID { get; set; }

        public CompanySearchTypes CompanySearchType { get; set; }

        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        public string SearchKeyword { get; set; }

        public UserType UserType { get; set; }
    }
}
