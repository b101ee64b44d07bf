using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace TorveTec.Infrastructure.Utilities.Compression
{
    /// <summary>
    /// Media zip handling: unpacking a package into the media storage folder and merging
    /// unpacked files into the deployed media zip.
    /// </summary>
    public static class zip
    {
        /// <summary>
        /// Extracts every file of the zip under destinationPath, overwriting files of the same
        /// name, and returns the paths of the files written.
        /// </summary>
        public static List<string> UnzipFolder(string zipFilePath, string destinationPath)
        {
            var files = new List<string>();
            using (var archive = new ZipArchive(File.OpenRead(zipFilePath), ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        continue;
                    }
                    string filePath = Path.Combine(destinationPath, entry.FullName.Replace('\\', '/'));
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    using (var source = entry.Open())
                    using (var target = File.Create(filePath))
                    {
                        source.CopyTo(target);
                    }
                    files.Add(filePath);
                }
            }
            return files;
        }

        /// <summary>
        /// Adds each file to the zip under its file name, replacing an entry of that name.
        /// </summary>
        public static void AddMediaFilesToMediaZip(List<string> mediaFiles, string mediaZipFilePath)
        {
            using (var archive = new ZipArchive(File.Open(mediaZipFilePath, FileMode.Open), ZipArchiveMode.Update))
            {
                foreach (string mediaFile in mediaFiles)
                {
                    string entryName = Path.GetFileName(mediaFile);
                    var existing = archive.GetEntry(entryName);
                    if (existing != null)
                    {
                        existing.Delete();
                    }
                    using (var source = File.OpenRead(mediaFile))
                    using (var target = archive.CreateEntry(entryName).Open())
                    {
                        source.CopyTo(target);
                    }
                }
            }
        }
    }
}
