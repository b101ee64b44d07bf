// Stand-in for Owin.FileServerExtensions (Microsoft.Owin.StaticFiles): serves files for GET/HEAD, with default files for folders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using AppFunc = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Threading.Tasks.Task>;

namespace Owin
{
    public static class FileServerExtensions
    {
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".htm", "text/html" }, { ".html", "text/html" }, { ".css", "text/css" }, { ".js", "application/javascript" },
            { ".json", "application/json" }, { ".map", "application/json" }, { ".xml", "text/xml" }, { ".txt", "text/plain" },
            { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".gif", "image/gif" },
            { ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".woff", "application/font-woff" },
            { ".woff2", "font/woff2" }, { ".ttf", "application/x-font-ttf" }, { ".eot", "application/vnd.ms-fontobject" }
        };

        public static IAppBuilder UseFileServer(this IAppBuilder builder, FileServerOptions options)
        {
            if (builder == null) throw new ArgumentNullException("builder");
            if (options == null) throw new ArgumentNullException("options");
            IFileSystem fileSystem = options.FileSystem ?? new PhysicalFileSystem(".");
            return builder.Use(new Func<AppFunc, AppFunc>(next => env => Serve(env, next, options, fileSystem)));
        }

        private static async Task Serve(IDictionary<string, object> env, AppFunc next, FileServerOptions options, IFileSystem fileSystem)
        {
            string method = (string)env["owin.RequestMethod"];
            var path = new PathString((string)env["owin.RequestPath"]);
            PathString subpath;
            bool isGet = string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase);
            bool isHead = string.Equals(method, "HEAD", StringComparison.OrdinalIgnoreCase);
            if ((!isGet && !isHead) || !path.StartsWithSegments(options.RequestPath, out subpath))
            {
                await next(env);
                return;
            }

            string filePath = subpath.Value ?? string.Empty;
            IFileInfo file;
            if (options.EnableDefaultFiles && (filePath.Length == 0 || filePath.EndsWith("/", StringComparison.Ordinal)))
            {
                foreach (string name in options.DefaultFilesOptions.DefaultFileNames)
                {
                    if (fileSystem.TryGetFileInfo(filePath.TrimEnd('/') + "/" + name, out file))
                    {
                        if (!path.Value.EndsWith("/", StringComparison.Ordinal))
                        {
                            // A folder is asked for without its slash: send the client to the slashed form.
                            var headers = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
                            string query = (string)env["owin.RequestQueryString"];
                            headers["Location"] = new[] { (string)env["owin.RequestPathBase"] + path.Value + "/" + (string.IsNullOrEmpty(query) ? "" : "?" + query) };
                            env["owin.ResponseStatusCode"] = 301;
                            return;
                        }
                        filePath = filePath.TrimEnd('/') + "/" + name;
                        break;
                    }
                }
            }

            string contentType;
            // Only extensions in the table above are served; the library looks types up in a much
            // larger provider and can be set to serve unknown types too.
            if (!fileSystem.TryGetFileInfo(filePath, out file) || file.IsDirectory
                || !ContentTypes.TryGetValue(Path.GetExtension(file.Name), out contentType))
            {
                await next(env);
                return;
            }

            // Every hit is a plain 200 carrying the whole file: unlike Microsoft.Owin.StaticFiles,
            // this stub handles no ETag, If-Modified-Since, 304 or Range requests.
            var responseHeaders = (IDictionary<string, string[]>)env["owin.ResponseHeaders"];
            env["owin.ResponseStatusCode"] = 200;
            responseHeaders["Content-Type"] = new[] { contentType };
            responseHeaders["Content-Length"] = new[] { file.Length.ToString(CultureInfo.InvariantCulture) };
            responseHeaders["Last-Modified"] = new[] { file.LastModified.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture) };
            if (isHead)
            {
                return;
            }
            using (Stream stream = file.CreateReadStream())
            {
                await stream.CopyToAsync((Stream)env["owin.ResponseBody"]);
            }
        }
    }
}
