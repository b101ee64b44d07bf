/*
 * Serializes paid-out and cashout records to XML, compresses them, Base64-encodes the result,
 * wraps it in a command and posts it through WCF to a private MSMQ queue on the local machine.
 * Paid-out data goes through the private SendCommand into the PaidoutDataCommand overload of
 * CallDataWebService, while cashouts go straight to the CashoutDataCommand overload. Each send
 * runs in its own TransactionScope, and errors raised inside the send are logged, not rethrown.
 */
#region Using Directives
using System;
using System.ServiceModel;
using System.Transactions;

using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DataService.Bridge.CashoutSession;
using Renrotec.DataService.ServiceBus.Data.Cashout;
using Renrotec.DataService.ServiceBus.Data.Paidout;

using log4net;
using System.Reflection;
#endregion

namespace Renrotec.MoneyManagement
{
	/// <summary>
	/// Handles all events related to the Data Service bus in the <see cref="MoneyManagement"/>  namespace
	/// </summary>
	public class DataServiceBus
	{
		private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// A null PaidOut throws before anything is serialized; commandId is passed through
		/// unchanged into the queued command.
		/// </summary>
		public static void SendCommand(PaidOut data, Guid commandId)
		{
			Logger.DebugFormat("Send Paidout Data: commandId = {0}", commandId);

			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			// The business date is copied out beside the packed payload rather than read back from
			// it.
			SendCommand(data.BusinessDate, Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(data)), commandId);
		}

		/// <summary>
		/// Packing and building the command run outside any try block, so errors from them reach
		/// the caller, unlike errors from the queue send.
		/// </summary>
		public static void SendCashoutCommand(Cashout cashout)
		{
			var siteId = ApplicationSettings.ServerSite.SiteId;
			var data = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(cashout));
			var command = new CashoutDataCommand(cashout.BusinessDate, data, siteId, cashout.UserId);

			Logger.DebugFormat("Send Cashout Data: {0}", command.SiteId);
			CallDataWebService(command);
		}

		/// <summary>
		/// The site id here comes from SiteServerId, while cashouts use ServerSite.SiteId.
		/// </summary>
		private static void SendCommand(DateTime businessDate, string data, Guid commandId)
		{
			try
			{
				var siteId = ApplicationSettings.SiteServerId;

				CallDataWebService(new PaidoutDataCommand
					                   {
						                   CommandId = commandId,
						                   CommandType = PaidoutDataCommandType.PaidOut,
						                   SiteId = siteId,
						                   BusinessDate = businessDate,
						                   Data = data
					                   });
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		private static void CallDataWebService(PaidoutDataCommand command)
		{
			Logger.DebugFormat(
				"Calling Web Service Handle(PaidoutDataCommand) with Parameters: Site = {0}, Type = {1}",
				command.SiteId,
				command.CommandType);

			try
			{
				// Whatever Handle enlists in the ambient transaction is kept only if Complete
				// runs; an exception from Handle skips Complete, and disposing the scope rolls it
				// back.
				using (var scope = new TransactionScope())
				{
					// The queue name from settings is appended to a fixed private-queue path on
					// localhost.
					var serviceEndpoint = string.Format(
						"net.msmq://localhost/private/Renrotec.DataService.Bridge/{0}",
						DataServiceSettings.PaidoutSessionQueueName);

					var binding = BindingFactory.CreateNetMsmqBinding();
					var address = new EndpointAddress(serviceEndpoint);

					// Client code
					using (var client = new PaidoutServiceQueueProxy(binding, address))
					{
						client.Handle(command);
					}

					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}

		private static void CallDataWebService(CashoutDataCommand command)
		{
			Logger.DebugFormat(
				"Calling Web Service Handle(CashoutDataCommand) with Parameters: Site = {0}, UserId = {1}",
				command.SiteId,
				command.UserId);

			try
			{
				using (var scope = new TransactionScope())
				{
					var serviceEndpoint = string.Format(
						"net.msmq://localhost/private/Renrotec.DataService.Bridge/{0}",
						DataServiceSettings.CashoutSessionQueueName);

					var binding = BindingFactory.CreateNetMsmqBinding();
					var address = new EndpointAddress(serviceEndpoint);

					// Client code
					using (var channelFactory = new ChannelFactory<ICashoutService>(binding, address))
					{
						// The channel comes from the factory; disposing the factory when the using
						// block ends also closes it.
						var proxy = channelFactory.CreateChannel();
						proxy.Handle(command);
					}

					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				Logger.Error(ex);
			}
		}
	}
}
