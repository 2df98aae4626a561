using System;
using System.ComponentModel;
using System.Reflection;

namespace BriviRel.Utilities.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The text of the value's [Description], else its name.</summary>
        public static string ToDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>The same as ToDescription, under the name the directions call.</summary>
        public static string GetDescription(this Enum value) => value.ToDescription();
    }
}
