/*
 * Looks up models by variable index against an IVariableInfo, optionally read-only, and validates
 * them, returning error texts through the ref array.
 */
namespace BRASATEC.Desktop.Data.HbReg.Project
{
    using BRASATEC.Desktop.Data.HbReg.Core;

    public interface IModelManager
    {
        bool IsModelValid(int iVariable, IVariableInfo varinfo, ref string[] astrErrors);
        IModel GetModel(int iVariable, IVariableInfo varinfo, bool bReadOnly);
    }
}
