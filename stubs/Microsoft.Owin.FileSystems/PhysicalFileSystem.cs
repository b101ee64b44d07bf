// Stand-in for Microsoft.Owin.FileSystems.PhysicalFileSystem: files under one root folder, nothing outside it.
using System;
using System.IO;

namespace Microsoft.Owin.FileSystems
{
    /// <summary>
    /// Only TryGetFileInfo is offered here; the library's PhysicalFileSystem also lists folders
    /// through TryGetDirectoryContents.
    /// </summary>
    public class PhysicalFileSystem : IFileSystem
    {
        /// <summary>
        /// A relative root is taken from the application's base directory.
        /// </summary>
        public PhysicalFileSystem(string root)
        {
            string fullRoot = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, root));
            if (!fullRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                fullRoot += Path.DirectorySeparatorChar;
            }
            Root = fullRoot;
        }

        public string Root { get; private set; }

        public bool TryGetFileInfo(string subpath, out IFileInfo fileInfo)
        {
            fileInfo = null;
            try
            {
                string relative = (subpath ?? string.Empty).TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
                string fullPath = Path.GetFullPath(Path.Combine(Root, relative));
                if (!fullPath.StartsWith(Root, StringComparison.Ordinal) || !File.Exists(fullPath))
                {
                    return false;
                }
                fileInfo = new PhysicalFileInfo(new FileInfo(fullPath));
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private class PhysicalFileInfo : IFileInfo
        {
            private readonly FileInfo _info;

            public PhysicalFileInfo(FileInfo info)
            {
                _info = info;
            }

            public long Length { get { return _info.Length; } }

            public string PhysicalPath { get { return _info.FullName; } }

            public string Name { get { return _info.Name; } }

            public DateTime LastModified { get { return _info.LastWriteTime; } }

            public bool IsDirectory { get { return false; } }

            public Stream CreateReadStream()
            {
                return new FileStream(PhysicalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 64 * 1024, FileOptions.Asynchronous | FileOptions.SequentialScan);
            }
        }
    }
}
