using System.Globalization;

namespace BRASATEC.Extensions.Core
{
    public static class StringExtensions
    {
        /// <summary>True when the text is a number in the culture; a blank text counts only when allowBlank.</summary>
        public static bool IsNumber(this string text, CultureInfo culture, bool allowBlank) =>
            (allowBlank && string.IsNullOrWhiteSpace(text)) || double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture, out _);

        public static bool IsIntegerGreaterThanZero(this string text) => int.TryParse(text, out int value) && value > 0;
    }
}
