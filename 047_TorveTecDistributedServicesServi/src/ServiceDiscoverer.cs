using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Discovery;
using System.Threading.Tasks;
using System.Xml.Linq;
using log4net;

namespace TorveTec.DistributedServices.ServiceHost
{
    internal class ServiceDiscoverer
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly System.Threading.SemaphoreSlim _discoverySearchLock = new System.Threading.SemaphoreSlim(1,1);

        private const string IPADDRESS_COLLECTION = "ipAddresses";
        private const string IPADDRESS = "ipAddress";

        public static EndpointDiscoveryBehavior CreateDiscoveryBehavior(bool enabled, Uri scopeId)
        {
            XElement addressesElement = new XElement(IPADDRESS_COLLECTION, GetMachineIPv4Addresses().Select(x => new XElement(IPADDRESS, x.ToString())).ToArray());
            return new EndpointDiscoveryBehavior()
                {
                    Enabled = enabled,
                    Scopes = { scopeId },
                    Extensions = { addressesElement }
                };
        }

        private static IEnumerable<IPAddress> GetMachineIPv4Addresses()
        {
            var hostname = Dns.GetHostName();
            return Dns.GetHostAddresses(hostname).Where(t => t.AddressFamily == AddressFamily.InterNetwork);
        }

        public static bool InstanceIsDetectedOnAnotherMachine(Uri searchScope)
        {
            _discoverySearchLock.Wait();
            try
            {
                Log.DebugFormat("Finding endpoint for site:{0}", searchScope);
                DiscoveryClient discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
                FindCriteria findCriteria = new FindCriteria()
                    {
                        ScopeMatchBy = FindCriteria.ScopeMatchByExact,
                        Duration = TimeSpan.FromSeconds(5)
                    };
                findCriteria.Scopes.Add(searchScope);
                try
                {
                    FindResponse response = discoveryClient.Find(findCriteria);
                    if (response == null)
                        return false;

                    var myIpAddresses = GetMachineIPv4Addresses().ToList();
                    Log.InfoFormat("Local IP addresses = {0}", string.Join(", ", myIpAddresses));

                    foreach (var detectedPrimary in response.Endpoints)
                    {
                        var ipAddresses = detectedPrimary.Extensions.Where(el => el.Name == IPADDRESS_COLLECTION).SelectMany(el => el.Elements(IPADDRESS)).Select(el => (string) el).Distinct();

                        var otherServers = ParseAddresses(ipAddresses);

                        if (!otherServers.Any(ip => myIpAddresses.Contains(ip)))
                        {
                            Log.InfoFormat("Detected a primary instance on network. Address = {0}, IPAddresses = {1}, Scope = {2}", detectedPrimary.Address,  string.Join(", ", otherServers), searchScope);
                            return true;
                        }
                    }

                    return false;
                }
                catch (Exception e)
                {
                    Log.DebugFormat("Searching for primary failed. {0}", e.Message);
                    return false;
                }
            }
            finally
            {
                _discoverySearchLock.Release();
            }

        }

        private static IEnumerable<IPAddress> ParseAddresses(IEnumerable<string> addresses)
        {
            foreach (var address in addresses)
            {
                IPAddress parsed;
                if (IPAddress.TryParse(address, out parsed))
                    yield return parsed;

                parsed = null;
            }
            
        }

        public static async Task<Uri> FindSyncServiceAsync(Uri searchScope)
        {
            await _discoverySearchLock.WaitAsync().ConfigureAwait(false);
            try
            {
                Log.DebugFormat("Finding endpoint for site:{0}", searchScope);
                var discoveryClient = new DiscoveryClient(new UdpDiscoveryEndpoint());
                var findCriteria = new FindCriteria()
                {
                    ScopeMatchBy = FindCriteria.ScopeMatchByExact,
                    Duration = TimeSpan.FromSeconds(5)
                };

                findCriteria.Scopes.Add(searchScope);

                // Mono's DiscoveryClient has no FindTaskAsync: the blocking Find runs on the thread pool instead.
                var response = await Task.Run(() => discoveryClient.Find(findCriteria)).ConfigureAwait(false);
                if (response == null)
                    return null;

                foreach (var detectedPrimary in response.Endpoints)
                {
                    var ipAddresses = detectedPrimary.Extensions.Where(el => el.Name == IPADDRESS_COLLECTION).SelectMany(el => el.Elements(IPADDRESS)).Select(el => (string)el).Distinct();
                    
                    foreach(var ipAddress in ipAddresses)
                    {
                        try
                        {
                            var builder = new UriBuilder(detectedPrimary.Address.ToString());
                            builder.Host = ipAddress;

                            var uri = builder.Uri;

                            if(CanConnectToService(uri))
                            {
                                return uri;
                            }
                        }
                        catch(Exception ex)
                        {
                            Log.WarnFormat("Exception thrown while connecting to {0}, continuing", detectedPrimary.Address);
                            Log.Warn(ex);
                        }
                    }
                    
                    Log.Warn("No sync service found");
                }

            }
            catch (Exception ex)
            {
                Log.Error("Exception thrown while finding services on the network", ex);
            }
            finally
            {
                _discoverySearchLock.Release();
            }

            return null;
        }

        public static void RegisterToPrimaryRemote(Uri uri)
        {
            try
            {
                var binding = new BasicHttpBinding();

                var endpointAddress = new EndpointAddress(uri);
                var proxy = ChannelFactory<IPOSEventService>.CreateChannel(binding, endpointAddress);
                proxy.RegisterBackupServer();
            }
            catch (Exception e)
            {
                Log.Error("Unable to notify Primary Remote", e);
                throw;
            }
        }

        private static bool CanConnectToService(Uri uri)
        {
            try
            {
                var binding = new BasicHttpBinding();
                var endpointAddress = new EndpointAddress(uri);
                var healthService = ChannelFactory<IHealthService>.CreateChannel(binding, endpointAddress);
                var health = healthService.GetServiceHealth();

                return health != null;
            }
            catch
            {
                return false;
            }


        }
    }
}
