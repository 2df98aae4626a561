using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Xamarin.Forms.Extensions
{
    /// <summary>Searches that ignore Vietnamese accents and case, as users type without them.</summary>
    public static class StringExtensions
    {
        /// <summary>The text without accents: "Đổi nhóm xe" gives "Doi nhom xe".</summary>
        public static string UnSign(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text ?? string.Empty;
            }
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                .ToArray();
            return new string(letters).Normalize(NormalizationForm.FormC).Replace('đ', 'd').Replace('Đ', 'D');
        }

        /// <summary>Whether the text is a web address (http or https), such as a photo kept by the server.</summary>
        public static bool IsValidURL(this string text)
        {
            return Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>Whether the text holds the searched words, accents and case aside.</summary>
        public static bool UnSignContains(this string text, string search)
        {
            return text != null && text.UnSign().IndexOf((search ?? string.Empty).Trim().UnSign(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
