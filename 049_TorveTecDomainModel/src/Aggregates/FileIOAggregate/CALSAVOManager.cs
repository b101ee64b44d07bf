/*
 * Installs a received CALSAVO database file while holding the shared deployLock. It first
 * registers a rollback file for the notification. It then copies the file into the RENROTEC
 * database directory when that setting is non-empty, and always into the scratch active-CALSAVO
 * directory. Finally it asks the proxy to switch to the new database by file name.
 */
using System;
using System.IO;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;
using TorveTec.Infrastructure.Storage.TorveTec;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;

namespace TorveTec.Domain.Model.Aggregates.FileIOAggregate
{
    public class CALSAVOManager : GenericDeployable, IDeployable
	{
		private static CALSAVOManager instance;
		
		private CALSAVOManager()
		{
			if (GenericDeployable.deployLock == null) {
				GenericDeployable.deployLock = new object ();
			}
		}

		public static CALSAVOManager Instance {
			get {
				lock (typeof(CALSAVOManager)){
					if (instance == null) {
						instance = new CALSAVOManager();
					}
					return instance;
				}
			}
		}

        /// <summary>
        /// Always returns true. Failures, such as File.Copy finding that the target file already
        /// exists, throw to the caller instead of producing false.
        /// </summary>
        public bool Deploy(NotificationPayload payload, string sourceFilePath)
        {
            lock (deployLock)
            {
                FileInfo fInfo = new FileInfo(sourceFilePath);
                ClientProxy proxy = new ClientProxy();

                Log.Debug("Type CALSAVO");
                Log.DebugFormat("Processing CALSAVO file notificationPayloadId={0}, payloadId = {1}, {2}", payload.NotificationPayloadId, payload.PayloadId, sourceFilePath);

                FileManager f = new FileManager();
                // The rollback file is registered before any copy, so it is already set even when
                // a later copy throws.
                f.SetRollbackFile(payload.NotificationId, proxy.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.DatabaseRollbackFileName).Value);

                string RENROTECDatabaseDirectory = proxy.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.DatabaseDirectory).Value;

                if (!string.IsNullOrEmpty(RENROTECDatabaseDirectory))
                {    
                    File.Copy(sourceFilePath, Path.Combine(RENROTECDatabaseDirectory, fInfo.Name));
                }
                else
                {
                    Log.Warn("Unable to copy CALSAVO to RENROTEC Services database directory.");
                }

                File.Copy(sourceFilePath, Path.Combine(FileManager.ScratchDirectoryActiveCALSAVOPath, fInfo.Name));

                // The switch passes only the file name, so it depends on the copies above having
                // been made under that same name.
                ClientProxy.ChangeDatabase(fInfo.Name, payload.NotificationPayloadId);

                return true;
            }
        }
	}
}
