using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace BRASATEC.Extensions.Core
{
    public static class EnumerationExtensions
    {
        /// <summary>The distinct values of an enumeration (aliases appear once).</summary>
        public static IEnumerable<T> GetValues<T>() => Enum.GetValues(typeof(T)).Cast<T>().Distinct();

        /// <summary>The [Description] of the value (taken from any of its names that has one), else its name.</summary>
        public static string ToDescription(this Enum value)
        {
            var attribute = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => Equals(f.GetValue(null), value))
                .Select(f => f.GetCustomAttribute<DescriptionAttribute>())
                .FirstOrDefault(a => a != null);
            return attribute?.Description ?? value.ToString();
        }
    }
}
