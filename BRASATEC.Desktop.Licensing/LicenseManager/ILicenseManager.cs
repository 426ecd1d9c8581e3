using System.Threading.Tasks;

namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    /// <summary>Answers the licensed limits of the products.</summary>
    public interface ILicenseManager
    {
        /// <summary>The licensed limit of a product's component, or its demonstration limit when it has no licence.</summary>
        int GetLicenseLimit(ProductCode product, LicenseComponent component);

        /// <summary>Asks the licence server for the current licences.</summary>
        Task UpdateLicensesAsync();
    }
}
