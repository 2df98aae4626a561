using BriviRel.Entities;

namespace BriviRel.Core
{
    /// <summary>What kind of user and company the signed-in user is.</summary>
    public static class UserHelper
    {
        /// <summary>A partner company's user switches between client companies.</summary>
        public static bool isCompanyPartner(int companyType) => companyType == (int)CompanyType.Partner;

        public static bool isCompanyPartner(LoginResponse user) => user != null && isCompanyPartner(user.CompanyType);

        /// <summary>The company administering the others.</summary>
        public static bool isCompanyAdmin(int companyType) => companyType == (int)CompanyType.Admin;

        /// <summary>A company following its own vehicles, given the right to see its member companies.</summary>
        public static bool isCompanyEndUserWithPermisstion(int companyType) => companyType == (int)CompanyType.EndUserWithPermission;

        /// <summary>A special user works across companies and picks the one to see.</summary>
        public static bool isSpecialUser(UserType userType) => userType == UserType.SpecialUser;

        public static bool isSpecialUser(LoginResponse user) => user != null && isSpecialUser(user.UserType);
    }
}
