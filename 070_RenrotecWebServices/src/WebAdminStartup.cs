/*
 * Configures the self-hosted OWIN pipeline for the web admin: SignalR, attribute-routed Web API,
 * then static files from the WebAdmin folder with Index.html as the default page. Middleware runs
 * in registration order, so a request reaches the file server only if SignalR and Web API have not
 * handled it.
 */
using System;
using System.Web.Http;
using log4net;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Owin;

namespace Renrotec.WebServices
{
    public sealed class WebAdminStartup
    {
        static readonly ILog Log = LogManager.GetLogger("WebAdmin");

        /// <summary>
        /// Any exception, including one from CreateHttpConfiguration, is logged and swallowed.
        /// Startup then continues with whatever middleware was registered before the failure.
        /// </summary>
        public void Configuration(IAppBuilder appBuilder)
        {
            try
            {
                Log.Info("Configuration called");
                var fileServerOptions = new FileServerOptions
                {
                    RequestPath = PathString.Empty,
                    FileSystem = new PhysicalFileSystem(@"WebAdmin"),
                    EnableDefaultFiles = true
                };
                fileServerOptions.DefaultFilesOptions.DefaultFileNames = new[] { "Index.html" };
                appBuilder.MapSignalR();
                appBuilder.UseWebApi(CreateHttpConfiguration());
                appBuilder.UseFileServer(fileServerOptions);
            }
            catch (Exception e)
            {
                Log.Error("Configuration error: " + e);
            }
        }

        /// <summary>
        /// Only attribute routes are mapped, so controllers are reachable only through their route
        /// attributes. A failure is logged here, rethrown as a HubException carrying just the
        /// message, and logged again by Configuration.
        /// </summary>
        private HttpConfiguration CreateHttpConfiguration()
        {
            try
            {
                Log.Info("CreateHttpConfiguration called");
                var httpConfiguration = new HttpConfiguration();
                httpConfiguration.MapHttpAttributeRoutes();

                return httpConfiguration;
            }
            catch (Exception e)
            {
                Log.Error("CreateHttpConfiguration error: " + e);
                throw new Microsoft.AspNet.SignalR.HubException(e.Message);
            }
        }
    }
}
