/*
 * Passes a backup server IP address straight to a static ClientProxy method, with no checks or
 * state of its own.
 */
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;

namespace TorveTec.Application.ConfigurationChangeManager
{
    public class POSEventProcessor
    {
        public void UpdateBackupServerInformation(string backupIPAddress)
        {
            ClientProxy.UpdateBackupServerInformation(backupIPAddress);
        }
    }
}
