namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>An object that needs the application settings to work.</summary>
    public interface IRequireApplicationSettings
    {
        IApplicationSettings ApplicationSettings { get; set; }
    }
}
