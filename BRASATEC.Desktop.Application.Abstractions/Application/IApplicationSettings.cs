using System.Globalization;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Application settings as the data libraries see them.</summary>
    public interface IApplicationSettings
    {
        CultureInfo CurrentCulture { get; set; }

        /// <summary>Returns the setting of that name (a public property or field of the settings), or null.</summary>
        object GetSetting(string name);
    }
}
