using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Xamarin.Forms.Extensions
{
    /// <summary>The app's helpers for the lists the pages bind and the searches they run.</summary>
    public static class CollectionExtension
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source ?? Enumerable.Empty<T>());
        }

        /// <summary>Whether the text holds the search, ignoring case and Vietnamese accents ("Hà Nội" holds "ha noi").</summary>
        public static bool UnSignContains(this string text, string search)
        {
            if (text == null)
            {
                return false;
            }
            return UnSign(text).Contains(UnSign(search ?? string.Empty).Trim());
        }

        private static string UnSign(string text)
        {
            var builder = new StringBuilder();
            foreach (var c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    builder.Append(c == 'đ' || c == 'Đ' ? 'd' : char.ToLowerInvariant(c));
                }
            }
            return builder.ToString();
        }
    }
}
