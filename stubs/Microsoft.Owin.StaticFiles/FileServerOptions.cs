// Stand-in for Microsoft.Owin.StaticFiles options: where the files are served from and which default files apply.
using System.Collections.Generic;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;

namespace Microsoft.Owin.StaticFiles
{
    public class FileServerOptions
    {
        public FileServerOptions()
        {
            RequestPath = PathString.Empty;
            // EnableDefaultFiles stays false in this stub, unlike Katana, whose constructor sets
            // it to true.
            DefaultFilesOptions = new DefaultFilesOptions();
        }

        public PathString RequestPath { get; set; }

        public IFileSystem FileSystem { get; set; }

        public bool EnableDefaultFiles { get; set; }

        public DefaultFilesOptions DefaultFilesOptions { get; private set; }
    }

    public class DefaultFilesOptions
    {
        public DefaultFilesOptions()
        {
            DefaultFileNames = new List<string> { "default.htm", "default.html", "index.htm", "index.html" };
        }

        public IList<string> DefaultFileNames { get; set; }
    }
}
