using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BRASATEC.Extensions.Core
{
    public static class ObjectExtensions
    {
        /// <summary>True when the value equals one of the given values.</summary>
        public static bool IsOneOf<T>(this T value, params T[] values) => values.Contains(value);

        public static IList<T> AsArray<T>(this IEnumerable<T> items) => items.ToArray();

        /// <summary>Appends the formatted text and a line break.</summary>
        public static StringBuilder AppendLine(this StringBuilder sb, string format, params object[] args) => sb.AppendFormat(format, args).AppendLine();

        /// <summary>The number without trailing zeros and with at most six decimals.</summary>
        public static string ToFriendlyString(this double value) => value.ToString("0.######", CultureInfo.CurrentCulture);
    }
}
