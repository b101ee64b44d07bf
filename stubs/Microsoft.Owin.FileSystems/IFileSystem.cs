// Stand-in for Microsoft.Owin.FileSystems: the file-system abstraction that the static-file middleware reads.
using System;
using System.IO;

namespace Microsoft.Owin.FileSystems
{
    public interface IFileSystem
    {
        bool TryGetFileInfo(string subpath, out IFileInfo fileInfo);
    }

    public interface IFileInfo
    {
        long Length { get; }

        string PhysicalPath { get; }

        string Name { get; }

        DateTime LastModified { get; }

        bool IsDirectory { get; }

        Stream CreateReadStream();
    }
}
