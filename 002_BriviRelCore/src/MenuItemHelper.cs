using System.Collections.Generic;
using System.Linq;
using BriviRel.Entities;

namespace BriviRel.Core
{
    /// <summary>The home menu as the signed-in user may use it.</summary>
    public static class MenuItemHelper
    {
        /// <summary>
        /// The server's menu for the user: items that name no page are dropped, and so is the
        /// choice of company for users who work in their own company only (neither a partner's
        /// user nor a special user).
        /// </summary>
        public static List<HomeMenuItemViewModel> GenMenu(List<HomeMenuItemViewModel> menu, LoginResponse user)
        {
            var canChangeCompany = user != null && (UserHelper.isCompanyPartner(user.CompanyType) || UserHelper.isSpecialUser(user));
            return (menu ?? new List<HomeMenuItemViewModel>())
                .Where(x => !string.IsNullOrWhiteSpace(x.MenuKey))
                .Where(x => canChangeCompany || (x.MenuKey != "CompanyLookUp" && x.MenuKey != "CompanyLookUpKeyword"))
                .ToList();
        }
    }
}
