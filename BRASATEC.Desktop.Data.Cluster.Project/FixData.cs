using System.Globalization;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cluster.Project
{
    /// <summary>
    /// Standardizes variables and/or centers cases of a CSV data file into a new file.
    /// </summary>
    public static class FixData
    {
        public static void Standardize(string src, string dst, CultureInfo locale, IStatus status) => Fix(src, dst, locale, status, true, false);

        public static void Center(string src, string dst, CultureInfo locale, IStatus status) => Fix(src, dst, locale, status, false, true);

        public static void StandardizeAndCenter(string src, string dst, CultureInfo locale, IStatus status) => Fix(src, dst, locale, status, true, true);

        /// <summary>
        /// Standardizing comes first, as in an estimate; a cancel writes nothing.
        /// </summary>
        static void Fix(string src, string dst, CultureInfo locale, IStatus status, bool standardize, bool center)
        {
            var data = new ClusterDataFile(src, locale);
            if ((!standardize || data.Standardize(status)) && (!center || data.Center(status)))
                data.Save(dst, locale);
        }
    }
}
