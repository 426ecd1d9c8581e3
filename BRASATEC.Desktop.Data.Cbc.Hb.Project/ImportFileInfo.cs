/*
 * Lists file extensions in two static arrays: three optional and one required.
 */
namespace BRASATEC.Desktop.Data.Cbc.Hb.Project
{
    public sealed class ImportFileInfo
    {
        public static readonly string[] OptionalExtensions = {
            ".con", ".eff",
            ".val"
        };

        public static readonly string[] RequiredExtensions = {
            ".att",
        };
    }
}
