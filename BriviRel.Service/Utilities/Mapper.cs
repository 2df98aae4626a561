/*
 * Copies values between types by reflection: the target's public, writable, non-indexed properties
 * are collected by name, then each readable source property with the same name is read and written
 * across when its value fits the target property's type. Values that do not fit are skipped rather
 * than converted, and dates may lose their kind first. The list method maps item by item with the
 * same rules.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BriviRel.Service.Utilities
{
    /// <summary>Maps by reflection: each readable source property to the writable target property of the same name and a fitting type.</summary>
    public class Mapper : IMapper
    {
        public T MapProperties<T>(object source, bool removeTimeZone = true) where T : new()
        {
            if (source == null)
            {
                // A null source gives default(T), which is null for a class target, not an empty
                // object.
                return default;
            }
            var target = new T();
            var targetProperties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanWrite && x.GetIndexParameters().Length == 0)
                .ToDictionary(x => x.Name);
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || !targetProperties.TryGetValue(property.Name, out var targetProperty))
                {
                    continue;
                }
                var value = property.GetValue(source);
                // A non-null DateTime? boxes as a DateTime, so nullable dates lose their kind too.
                // A Utc value at 08:00 stays 08:00, with Unspecified kind.
                if (removeTimeZone && value is DateTime date)
                {
                    value = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
                }
                // No conversion is tried: a boxed int does not fit a long property and is dropped.
                // Reference values are assigned, so the target shares the source's objects.
                if (value == null || targetProperty.PropertyType.IsInstanceOfType(value))
                {
                    targetProperty.SetValue(target, value);
                }
            }
            return target;
        }

        public List<T> MapListProperties<T>(IEnumerable source, bool removeTimeZone = true) where T : new()
        {
            // A null item in the source becomes default(T) in the result, because MapProperties
            // returns default for null.
            return source == null ? new List<T>() : source.Cast<object>().Select(x => MapProperties<T>(x, removeTimeZone)).ToList();
        }
    }
}
