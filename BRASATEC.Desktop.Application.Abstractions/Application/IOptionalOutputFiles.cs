using System.Collections.Generic;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Settings that choose which optional output files an estimation writes.</summary>
    public interface IOptionalOutputFiles
    {
        IEnumerable<string> FileExtensions { get; }
        bool GetFileOption(string fileExtension);
        void SetFileOption(string fileExtension, bool include);
    }
}
