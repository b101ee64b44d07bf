/*
 * Reads device configuration JSON and rewrites the matching device rows, their NICs, event types
 * and attached serial-port peripherals inside one SqlCe transaction. Deploy parses either one
 * object or an array and deletes the existing rows for every listed DeviceId. It then hands each
 * distinct device to the private DeploySingleDevice overload. The public single-device overload
 * wraps that same private overload in its own connection and transaction. Both public methods hold
 * GenericDeployable.deployLock, which CALSAVOManager also locks, so deployments from either class
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.SqlCommand;
using TorveTec.Infrastructure.Utilities.Serialization;

namespace TorveTec.Domain.Model.Aggregates.DeserializationAggregate.Configuration
{
    public class DeviceManager : SQLDeployable, IDeployable
	{
		/// <summary>
		/// Lazily created single instance, assigned only inside the Instance getter while the type
		/// lock is held.
		/// </summary>
		private static DeviceManager instance;

		private DeviceManager ()
		{
            // Creates the shared deploy lock, if none exists yet, when this singleton is first
            // built.
            if (GenericDeployable.deployLock == null)
                GenericDeployable.deployLock = new object();	
		}
    
		/// <summary>
		/// Every read takes the lock on the type object, so two threads on first use cannot both
		/// construct an instance; later reads still pay for the lock.
		/// </summary>
		public static DeviceManager Instance {
			get {
				lock (typeof(DeviceManager)){
					if (instance == null) {
						instance = new DeviceManager();
					}
					return instance;
				}
			}
		}

        /// <summary>
        /// Returns true when the transaction commits and false when any step inside it throws.
        /// Exceptions from reading the file, parsing the JSON, the proxy call or opening the
        /// connection are not caught here and reach the caller.
        /// </summary>
        public bool Deploy(NotificationPayload payload, string filePath)
        {
            string json = File.ReadAllText(filePath);
            List<Device> devices = new List<Device>();

            // A document starting with '[' is read as a device array; anything else is read as one
            // device added to a one-item list, so the rest of the method always works on a list.
            // Leading whitespace before the bracket sends an array down the single-object path.
            if (json.StartsWith("["))
            {
                devices = JsonSerializer.DeserializeJavaScriptSerializer<List<Device>>(json);
            }
            else
            {
                devices.Add(JsonSerializer.DeserializeJavaScriptSerializer<Device>(json));
            }


            bool status = true;

            // When internalSetCALSAVO is set, the database path is refreshed from the active
            // CALSAVO system setting; otherwise the value already held in RenrotecCALSAVOPath is
            // used.
            if (internalSetCALSAVO)
            {
                ClientProxy proxy = new ClientProxy();
                RenrotecCALSAVOPath = proxy.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.ActiveCALSAVOPath).Value;
            }

            lock (deployLock)
            {
                var connection = ConnectionFactory.CreateConnection(RenrotecCALSAVOPath);

                using (connection)
                {
                    //Open a connection here.
                    if (connection.State != System.Data.ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (var trans = connection.BeginTransaction())
                    {
                        try
                        {
                            // Duplicate ids collapse here, e.g. devices A, B, A give the list
                            // ('A','B') used by the three purge statements.
                            var deviceIds = devices.Select(dobj => dobj.DeviceId.ToString()).Distinct().ToArray();
                            Log.DebugFormat("Purge data related to the deployed devices {0}", string.Join(",", deviceIds));

                            string whereClause = string.Format(@" WHERE DeviceId IN ('{0}')", string.Join("','", deviceIds));
                            // Rows are removed in order: event types, then NICs, then devices, so
                            // the rows pointing at a device id are gone before its Devices row is
                            // deleted.
                            Command.ExecuteNonQuery(string.Format(@"DELETE FROM DeviceEventTypes WHERE DeviceDeviceId IN ('{0}')",
                                string.Join("','", deviceIds)), connection, trans);
                            Command.ExecuteNonQuery(string.Format(@"DELETE FROM DeviceNics {0}", whereClause), connection, trans);
                            Command.ExecuteNonQuery(string.Format(@"DELETE FROM Devices {0}", whereClause), connection, trans);

                            List<Guid> deviceIdsAdded = new List<Guid>();
                            
                            Log.Debug("Adding Devices");
                            deviceIdsAdded.Clear();
                            // Only the first object for a given DeviceId is inserted; e.g. two
                            // entries for id A produce one insert from the earlier entry, and the
                            // later one is ignored.
                            foreach (Device dobj in devices)
                            {
                                if (!deviceIdsAdded.Contains(dobj.DeviceId))
                                {
                                    Log.DebugFormat("Adding Device {0} ({1}", dobj.Name, dobj.DeviceId);
                                    DeploySingleDevice(dobj, connection, trans);
                                    deviceIdsAdded.Add(dobj.DeviceId);
                                }
                            }

                            // The commit comes only after every insert, so any exception also
                            // rolls back the purge and the previous rows stay in place.
                            trans.Commit();
                        }
                        catch (Exception e)
                        {
                            Log.ErrorFormat("Error {0}", e);
                            trans.Rollback();
                            status = false;
                        }
                    }
                }

                CloseConnection(connection);
            }

            return status;
        }


        /// <summary>
        /// Takes a device already in memory and does not purge existing rows before inserting. It
        /// always fetches the active CALSAVO path into a local variable of the same name, leaving
        /// the inherited member untouched. Returns false when the transaction rolls back.
        /// </summary>
        public bool DeploySingleDevice(Device device)
        {
            bool status = true;

            ClientProxy proxy = new ClientProxy();
            string RenrotecCALSAVOPath = proxy.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.ActiveCALSAVOPath).Value;

            lock (deployLock)
            {
                var connection = ConnectionFactory.CreateConnection(RenrotecCALSAVOPath);

                using (connection)
                {
                    //Open a connection here.
                    if (connection.State != System.Data.ConnectionState.Open)
                    {
                        connection.Open();
                    }

                    using (var trans = connection.BeginTransaction())
                    {
                        try
                        {
                            DeploySingleDevice(device, connection, trans);
                            trans.Commit();
                        }
                        catch (Exception e)
                        {
                            Log.ErrorFormat("Error {0}", e);
                            trans.Rollback();
                            status = false;
                        }
                    }
                }
            } 

            return status;
        }

		/// <summary>
		/// Writes one device inside a transaction the caller supplies. The peripherals are written
		/// first, then the Devices row that refers to them by id, then its NICs and event types.
		/// </summary>
		private void DeploySingleDevice(Device device, System.Data.SqlServerCe.SqlCeConnection connection, System.Data.SqlServerCe.SqlCeTransaction trans)
		{
            Log.Debug("Deploy com port devices if any");
            DeployComPortDevice(device.CoinDispenser, connection, trans);
            DeployComPortDevice(device.Scale, connection, trans);
            DeployComPortDevice(device.Scanner, connection, trans);
            DeployComPortDevice(device.PaymentDevice, connection, trans);
            DeployComPortDevice(device.CustomerDisplayDevice, connection, trans);

            Dictionary<string, string> parameterValues = new Dictionary<string, string>();
            parameterValues.Add("@DeviceId", device.DeviceId.ToString());
            parameterValues.Add("@Name", device.Name);
            parameterValues.Add("@Description", device.Description);
            parameterValues.Add("@Disabled", device.Disabled.ToString());
            parameterValues.Add("@DeviceConfigurationId", device.DeviceConfigurationId.ToString());
            parameterValues.Add("@ApplicationConfigurationId", device.ApplicationConfigurationId.ToString());
            // An absent optional id or a missing peripheral is passed as the text NULL instead of
            // an id value.
            parameterValues.Add("@ListenerTypeID", device.ListenerTypeID.HasValue ? device.ListenerTypeID.Value.ToString() : "NULL");
            parameterValues.Add("@PrinterId", device.PrinterId.HasValue ? device.PrinterId.Value.ToString() : "NULL");
            parameterValues.Add("@RegistrationId", device.RegistrationId.HasValue ? device.RegistrationId.Value.ToString() : "NULL");
            parameterValues.Add("@ScaleId", device.Scale != null ? device.Scale.ScaleId.ToString() : "NULL");
            parameterValues.Add("@ScannerId", device.Scanner != null ? device.Scanner.ScannerId.ToString() : "NULL");
            parameterValues.Add("@CoinDispenserId", device.CoinDispenser != null ? device.CoinDispenser.CoinDispenserId.ToString() : "NULL");
            parameterValues.Add("@PaymentDeviceId", device.PaymentDevice != null ? device.PaymentDevice.PaymentDeviceId.ToString() : "NULL");
            parameterValues.Add("@CustomerDisplayId", device.CustomerDisplayDevice != null ? device.CustomerDisplayDevice.CustomerDisplayDeviceId.ToString() : "NULL");

            DoTableInsert("Devices", parameterValues, connection, trans);

            // NICs are deduplicated by DeviceNicId within this device. Each one is tied to the
            // DeviceId of the device being deployed.
            List<Guid> nicIdsAdded = new List<Guid>();
            nicIdsAdded.Clear();
            foreach (DeviceNic nobj in device.DeviceNics)
            {
                if (!nicIdsAdded.Contains(nobj.DeviceNicId))
                {
                    parameterValues = new Dictionary<string, string>();
                    parameterValues.Add("@DeviceNicId", nobj.DeviceNicId.ToString());
                    parameterValues.Add("@MacAddress", nobj.MacAddress);
                    parameterValues.Add("@Disabled", nobj.Disabled.ToString());
                    parameterValues.Add("@DeviceId", device.DeviceId.ToString());
                    DoTableInsert("DeviceNics", parameterValues, connection, trans);
                    nicIdsAdded.Add(nobj.DeviceNicId);
                }
            }

            List<Guid> eventTypeIdsAdded = new List<Guid>();
            eventTypeIdsAdded.Clear();
            // Event types are deduplicated by DeviceEventTypeId. Unlike NICs, they keep their own
            // DeviceDeviceId value, which is not compared with this device's id.
            foreach (DeviceEventType etObj in device.DeviceEventTypes)
            {
                if (!eventTypeIdsAdded.Contains(etObj.DeviceEventTypeId))
                {
                    parameterValues = new Dictionary<string, string>();
                    parameterValues.Add("@DeviceEventTypeId", etObj.DeviceEventTypeId.ToString());
                    parameterValues.Add("@EventTypeEventTypeId", etObj.EventTypeEventTypeId.ToString());
                    parameterValues.Add("@DeviceDeviceId", etObj.DeviceDeviceId.ToString());
                    DoTableInsert("DeviceEventTypes", parameterValues, connection, trans);
                    eventTypeIdsAdded.Add(etObj.DeviceEventTypeId);
                }
            }
		}

        private void DeployComPortDevice(BaseComPortDevice comPortDevice, System.Data.SqlServerCe.SqlCeConnection connection, System.Data.SqlServerCe.SqlCeTransaction trans)
		{
            if (comPortDevice == null)
            {
                return;
            }

            string typeName = comPortDevice.GetType().Name;
            string tableName = string.Format("{0}s", typeName); //e.g CoinDispenser to CoinDispensers
            string idFieldName = string.Format("{0}Id", typeName); //e.g CoinDispenserId

            Log.DebugFormat("Deploying {0}: {1}", typeName, comPortDevice.Name);

            Dictionary<string, string> parameterValues = new Dictionary<string, string>();
            parameterValues.Add("@"+idFieldName, comPortDevice.ObjectId.ToString());
            parameterValues.Add("@Name", comPortDevice.Name);
            parameterValues.Add("@ComPort", comPortDevice.ComPort.ToString());
            parameterValues.Add("@Disabled", comPortDevice.Disabled.ToString());
            DoTableUpdateInsert(tableName, parameterValues, connection, trans);
		}
	}
}
