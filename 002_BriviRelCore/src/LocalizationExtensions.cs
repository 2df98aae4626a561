using System;
using BriviRel.Core.Resources;

namespace BriviRel.Core
{
    /// <summary>
    /// Translation helpers for code. They live in the BriviRel.Core namespace so that every
    /// BriviRel.Core.* file sees them without a using directive.
    /// </summary>
    public static class LocalizationExtensions
    {
        /// <summary>
        /// Returns the text of a string-table key ("KEY".Translate()); the key itself when the
        /// table has none.
        /// </summary>
        public static string Translate(this string key)
        {
            return MobileResource.Get(key);
        }

        /// <summary>
        /// Returns the text of an enum value. The key is "EnumTypeName_MemberName"; when the table
        /// has none, the member name is returned.
        /// </summary>
        public static string TranslateEnum<T>(this T value) where T : struct, Enum
        {
            return MobileResource.GetOrDefault(typeof(T).Name + "_" + value, value.ToString());
        }
    }
}
