/*
 * Turns a Punch into a LaborDataCommand and posts it to a private local MSMQ queue. The punch is
 * serialized to compressed XML and Base64-encoded. It is then tagged with the command id, the
 * command type and the site server id, and a queue proxy sends it inside a transaction scope. Both
 * private steps log exceptions without rethrowing them, so a failed send is not reported to the
 * caller.
 */
using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Transactions;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DataService.ServiceBus.Data.Labor;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using log4net;

namespace Renrotec.TimeClockManagement
{
	public class DataServiceBus
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


		public static void SendCommand(Punch data, LaborDataCommandType type, Guid commandId)
		{
			Log.DebugFormat("Send ClockPunch Data: Operation = {0}", type);

			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			// Base64 is needed because the command carries its payload as a string.
			SendCommand(type, Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(data)), commandId);
		}

		private static void SendCommand(LaborDataCommandType type, string data, Guid commandId)
		{
			try
			{
				Guid siteId = ApplicationSettings.SiteServerId;
				var command = new LaborDataCommand
				{
					CommandId = commandId,
					CommandType = type,
					SiteId = siteId,
					Data = data
				};

				CallDataWebService(command);
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}

		private static void CallDataWebService(LaborDataCommand command)
		{
			Log.DebugFormat("Calling Web Service Handle(LaborDataCommand) with Parameters: Site = {0}, Type = {1}", command.SiteId, command.CommandType);

			try
			{
				using (TransactionScope tran = new TransactionScope())
				{

					string url = string.Format("net.msmq://localhost/private/Renrotec.DataService.Bridge/{0}", DataServiceSettings.TimecardSessionQueueName);
					Binding binding = BindingFactory.CreateNetMsmqBinding();
					EndpointAddress endpointAddress = new EndpointAddress(url);

					using (TimeclockServiceQueueProxy queueClient = new TimeclockServiceQueueProxy(binding, endpointAddress))
					{
						queueClient.Handle(command);
					}

					// Complete runs only when Handle returns; if Handle throws, the scope is
					// disposed uncompleted and the enlisted send is rolled back.
					tran.Complete();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex);
			}
		}
	}
}
