using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace BRASATEC.Files.Archive
{
    /// <summary>
    /// A zip file of named entries. An archive made by <see cref="Create"/> is kept only when
    /// <see cref="Save"/> is called before it is disposed.
    /// </summary>
    public sealed class BRASATECArchive : IDisposable
    {
        private readonly string _file;
        private ZipArchive _zip;
        private bool _saved;

        private BRASATECArchive(string file, ZipArchiveMode mode)
        {
            _file = file;
            _zip = mode == ZipArchiveMode.Create ? ZipFile.Open(file, ZipArchiveMode.Create) : ZipFile.OpenRead(file);
            _saved = mode == ZipArchiveMode.Read;
        }

        public static BRASATECArchive Create(string file)
        {
            return new BRASATECArchive(file, ZipArchiveMode.Create);
        }

        public static BRASATECArchive Open(string file)
        {
            return new BRASATECArchive(file, ZipArchiveMode.Read);
        }

        /// <summary>Reads one text entry of an archive file.</summary>
        public static string ExtractFileContents(string archiveFile, string entryName)
        {
            using (var archive = Open(archiveFile))
            {
                return archive.ExtractFile(entryName);
            }
        }

        public IEnumerable<string> FileList => _zip.Entries.Select(e => e.FullName).ToList();

        /// <summary>Reads a text entry; its encoding is taken from its byte order mark, else UTF-8.</summary>
        public string ExtractFile(string entryName)
        {
            var entry = _zip.GetEntry(entryName) ?? throw new FileNotFoundException($"The archive '{_file}' has no entry '{entryName}'.", entryName);
            using (var reader = new StreamReader(entry.Open(), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>Adds a text entry, under <paramref name="directory"/> when one is given.</summary>
        public void AddFile(string entryName, string contents, Encoding encoding, string directory = null)
        {
            using (var writer = new StreamWriter(_zip.CreateEntry(EntryPath(entryName, directory)).Open(), encoding))
            {
                writer.Write(contents);
            }
        }

        /// <summary>Adds the disk file <paramref name="sourceFile"/> as an entry.</summary>
        public void AddFile(string sourceFile, string entryName, string directory = null)
        {
            _zip.CreateEntryFromFile(sourceFile, EntryPath(entryName, directory));
        }

        /// <summary>Writes the archive to its file.</summary>
        public void Save()
        {
            _saved = true;
            _zip.Dispose();
        }

        private static string EntryPath(string entryName, string directory)
        {
            return string.IsNullOrEmpty(directory) ? entryName : directory.TrimEnd('/', '\\') + "/" + entryName;
        }

        public void Dispose()
        {
            _zip.Dispose();
            if (!_saved)
            {
                File.Delete(_file);
            }
        }
    }
}
