using System;
using log4net;
using Microsoft.Win32;
using System.Net;
using System.Net.NetworkInformation;
using System.Printing;
using Renrotec.Common.Utils;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;
using System.Diagnostics;
using System.Reflection;
using System.ServiceProcess;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    /// <summary>
    /// Wraps the local Windows print server. Each instance holds a System.Printing.PrintServer
    /// until disposed.
    /// </summary>
    public class PrintServer : IPrintServer, IDisposable
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private bool _disposed;
        private System.Printing.PrintServer _printServer;

        public PrintServer()
        {
            try
            {
                _printServer = new System.Printing.PrintServer();
            }
            catch (System.SystemException e)
            {
                // A stopped spooler is recognised only by this message text. The constructor still
                // throws after asking it to start, so the caller must retry later.
                if (e.Message.Contains("The RPC server is unavailable"))
                {
                    Log.Info("Print Server does not appear to be running. Attempting to start...");
                    var service = new ServiceController("Spooler");
                    // The start request is sent without waiting. If the service cannot be started,
                    // that exception leaves the constructor instead of the message below.
                    service.Start();
                    Log.Info("Start message sent to Print Spooler");
                    throw new Exception("Print Spooler Failure. Attempting Restart... Try printing again in 15 seconds.");
                }
            Log.Error("Printing System Error. INTERVENTION REQUIRED.", e);
                throw new Exception("Print Spooler Failure.");
            }
            catch (Exception e)
            {
                Log.Error("Failure initializing Print Spooler... printing will not work. INTERVENTION REQUIRED.", e);
                throw new Exception("Print Spooler Failure"); 
            }
        }

        ~PrintServer()
        {
            // Do not change this code. Put cleanup code in
            // 'Dispose(bool disposing)' method
            Dispose(false);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        // Implement IDisposable. 
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in
            // 'Dispose(bool disposing)' method
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">The disposing.</param>
        protected void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (!_disposed)
            {
                // Dispose managed resources.
                if (_printServer != null)
                {
                    Log.Debug("Disposing printer");
                    _printServer.Dispose();
                }
                _printServer = null;
            }
            _disposed = true;
        }

        /// <summary>
        /// This method will attempt to inspect the state of the print queue
        /// and return an object containing the status values from the queue.
        /// </summary>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="details">The details.</param>
        /// <returns>IQueueState.</returns>
        public IQueueState GetPrintQueue(string printerName, PrintDocumentDetails details)
        {
            // The state is mapped before the queue is disposed, so the returned object does not
            // depend on it.
            using (var printQueue = _printServer.GetPrintQueue(printerName))
            {
                var state = AutoMapper.Mapper.Map<QueueState>(printQueue);
                // Test IP printers pingable?
                if (!printQueue.IsOffline && !printQueue.IsNotAvailable)
                {
                    try
                    {
                        var printPort = printQueue.QueuePort;
                        // Read Registry value for IP Address e.g.
                        // HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\203.0.113.10\HostName = "203.0.113.10"
                        var hostAddress = GetTCPPrinterIPAddress(printPort.Name);
                        IPAddress ipAddress;
                        if (IPAddress.TryParse(hostAddress, out ipAddress))
                        {
                            //  the printer is using a TCP/IP IP address.
                            //  We can test to see if the printer on the
                            //  other end is still pingable, giving us visibility
                            //  to "offline" state despite what windows thinks
                            var stopwatch = new Stopwatch();
                            stopwatch.Start();
                            // Blocks for up to the configured ping timeout while the caller waits
                            // to print.
                            var pingResult = PingHost(hostAddress);
                            stopwatch.Stop();
                            // A failed ping can only add Offline. A successful ping clears no flag
                            // Windows reported.
                            if (!pingResult)
                            {
                                //  if we can't ping it, mark the queue state as offline
                                //  and return the 'state' object wrapper.
                                state.IsOffline = true;
                                Log.Debug($"Check:{details.CheckNumber} Ping printer @ {ipAddress} FAILED for "
                                    + $" {details.OutputType} and "
                                    + $"took {stopwatch.ElapsedMilliseconds} ms to execute");
                            }
                            else
                            {
                                Log.Debug($"Check:{details.CheckNumber} Ping printer @ {ipAddress} SUCCEEDED for " 
                                    + $" {details.OutputType} and "
                                    + $"took {stopwatch.ElapsedMilliseconds} ms to execute");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure here still returns the state as mapped, without the ping
                        // result.
                        Log.Error(e);
                    }
                }
                // return the status:
                return state;
            }
        }

        /// <summary>
        /// Looks up the registry for the TCP/IP address of the printer queue port anything matches on xyxy:abcd.portname
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <returns>The Printer IP Address</returns>
        private string GetTCPPrinterIPAddress(string portName)
        {
            try
            {
                //using standard TCP/IP port monitor registry key
                var key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\" + portName,
                    RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.QueryValues);
                if (key != null)
                {
                    var hostName = (string) key.GetValue("HostName", string.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    if (!string.IsNullOrEmpty(hostName))
                    {
                        return hostName;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            // Not an IP address, so the caller skips the ping.
            return "HostName Not Found";
        }

        /// <summary>
        /// Pings the host.
        /// </summary>
        /// <param name="nameOrAddress">The name or address.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public static bool PingHost(string nameOrAddress)
        {
            var connected = false;
            Ping pinger = null;
            var ms = ApplicationSettings.PingTimeoutForIpPrintersInMilliseconds;
            try
            {
                pinger = new Ping();
                // Any status other than Success, such as a timeout, counts as unreachable. Only
                // PingException is caught here.
                var response = pinger.Send(nameOrAddress, ms);
                connected = response.Status == IPStatus.Success;
            }
            catch (PingException ex)
            {
                Log.Error("Ping could not reach printer at:" + nameOrAddress);
                // Discard PingExceptions and return false;
                Log.Error(ex);
            }
            finally
            {
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }
            return connected;
        }
    }
}
