using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.WinApi.Objects;

namespace Renrotec.WinApi.Clients
{
    /// <summary>
    /// Reads either from a server's web services or from a snapshot file saved from one.
    /// </summary>
    public abstract class BaseClient
    {
        public enum ClientDataSource
        {
            Server,
            SnapShotFile
        }

        public RenrotecServer Server { get; set; }
        public ClientDataSource DataSource { get; set; }
        public string SnapShotFilePath { get; set; }

        /// <summary>
        /// The basicHttp binding of the server's services, sized for its large messages.
        /// </summary>
        protected BasicHttpBinding ServiceBinding()
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            return binding;
        }

        /// <summary>
        /// The service's basicHttp endpoint, {Server.Url}/{serviceName}.
        /// </summary>
        protected EndpointAddress ServiceAddress(string serviceName)
        {
            return new EndpointAddress(string.Format("{0}/{1}", Server.Url.TrimEnd('/'), serviceName));
        }

        /// <summary>
        /// Under Mono a WCF call made on the window's thread can wait forever for its reply, so
        /// each call runs on a pool thread while the caller waits.
        /// </summary>
        protected static T Call<T>(Func<T> call)
        {
            return Task.Run(call).GetAwaiter().GetResult();
        }
    }
}
