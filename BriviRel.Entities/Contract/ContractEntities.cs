using System;
using System.Collections.Generic;

namespace BriviRel.Entities.RequestEntity
{
    /// <summary>Asks for the contracts of the vehicles signed in a date range.</summary>
    public class ContractRequest
    {
        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public List<long> VehicleIDs { get; set; } = new List<long>();
    }

    /// <summary>Asks for one contract's terms in a language.</summary>
    public class ContractDetailRequest
    {
        public Guid PK_ContractDetailID { get; set; }

        public int LanguageId { get; set; }
    }
}

namespace BriviRel.Entities.ResponeEntity.Contract
{
    /// <summary>A contract of a vehicle, as the contract list shows it (grouped by its serial).</summary>
    public class ContractRespone
    {
        public Guid PK_ContractDetailID { get; set; }

        public string ContractSerial { get; set; }

        public long VehicleID { get; set; }

        public string PrivateCode { get; set; }

        public string EmployeeName { get; set; }

        public DateTime contractDate { get; set; }
    }
}

namespace BriviRel.Entities.ResponeEntity
{
    /// <summary>One contract's terms: its parties, driver, vehicle and items.</summary>
    public class ContractDetailRespone
    {
        public string HeadTitle { get; set; }

        public string ContractName { get; set; }

        public string ContractSerial { get; set; }

        public DateTime ContractDate { get; set; }

        public ContractCompanyModel CompanyAModel { get; set; }

        public ContractCompanyModel CompanyBModel { get; set; }

        public string ArticleTitle { get; set; }

        public string DriverName { get; set; }

        public string PrivateCode { get; set; }

        public List<ContractItemCategoryModel> ItemCategoriesModel { get; set; }

        public string Term { get; set; }
    }

    /// <summary>A party of a contract.</summary>
    public class ContractCompanyModel
    {
        public string CompanyName { get; set; }

        public string TaxCode { get; set; }

        public string PhoneNumber { get; set; }

        public string Email { get; set; }

        public string Address { get; set; }
    }

    /// <summary>An item of a contract; DataType "Smallmoney" or "Datetime" tells how Value reads.</summary>
    public class ContractItemCategoryModel
    {
        public string Description { get; set; }

        public string DataType { get; set; }

        public string Value { get; set; }
    }
}
