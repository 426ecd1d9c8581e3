/*
 * Declares a single export that writes project results to a VAL file, reporting through the given
 * status and user interaction objects.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public interface IExportLegacyFiles
    {
        void CreateVALFile(IStatus status, IUserInteraction userInteraction);
    }
}
