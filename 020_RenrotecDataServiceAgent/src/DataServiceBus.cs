using System;
using System.Transactions;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DataService.Bridge.AuditLogSession;
using Renrotec.DataService.Bridge.GuestSession;
using Renrotec.DataService.ServiceBus.Data;
using log4net;
using NodaTime.Extensions;

namespace Renrotec.DataService.Agent
{
    /// <summary>
    /// This is the main class for all interaction with DataBus
    /// </summary>
    public class DataServiceBus
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Send message to Msmq for Data harvesting
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="e"></param>
        /// <param name="userSession"></param>
        public static void Send(Guid siteId, RenrotecEvent e, UserSession userSession)
        {
            Log.DebugFormat("Send UserSession: Site = {0}, Event = {1},  Session Id = {2}", siteId, e, userSession.SessionId);

            try
            {
                //msmq
                using (TransactionScope ms = new TransactionScope())
                {
                    string strFormat = string.Format("net.msmq://localhost/private/Renrotec.DataService.Bridge/{0}", DataServiceSettings.GuestSessionQueueName);
                    var bindingMsmq = BindingFactory.CreateNetMsmqBinding();

                    using (GuestSessionServiceQueueProxy proxy = new GuestSessionServiceQueueProxy(
                                                                        bindingMsmq,
                                                                        new System.ServiceModel.EndpointAddress(strFormat)
                                                                        )
                        )
                    {
                        proxy.Handle(new SaveUserSessionSnapshot()
                        {
                            BusinessDate = userSession.MasterCheck.BusinessDate ?? ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                            SessionData = System.Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress<UserSession>(userSession)),
                            UserSessionId = userSession.SessionId,
                            SiteId = siteId,
                            State = Convert(e),
                            SchemaVersion = 0
                        });
                    }

                    ms.Complete();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Send message to the Audit log service
        /// </summary>
        /// <param name="siteId"></param>
        /// <param name="e"></param>
        /// <param name="auditLogSession"></param>
        public static bool Send(Guid siteId, RenrotecEvent e, AuditLogSession auditLogSession)
        {
            Log.DebugFormat("Send AuditLogSession: Site = {0}, Event = {1}", siteId, e.ToString() );

            bool res = true;
            try
            {
                    var session = new AuditLogSessionService();
                    var cmd = new SaveAuditLogSessionSnapshot()
                    {
                        AuditLogSessionId = Guid.NewGuid(),
                        BusinessDate = ApplicationSettings.GetCurrentBusinessDate().AtMidnight().ToDateTimeUnspecified(),
                        AuditLogData = System.Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress<AuditLogSession>(auditLogSession)),
                        SiteId = siteId,
                        SchemaVersion = 0
                    };
                    res = session.Handle(cmd);

            }
            catch (Exception ex)
            {
                Log.Error(ex);
                res = false;
            }
            return res;
        }


        public static void Send(RenrotecEvent e, UserSession userSession)
        {
            Send(ApplicationSettings.SiteServerId, e, userSession);
        }

        public static bool Send(RenrotecEvent e, AuditLogSession auditLogSession)
        {
            return Send(ApplicationSettings.SiteServerId, e, auditLogSession);
        }

        private static SessionStateCode Convert(RenrotecEvent e)
        {
            SessionStateCode res;
            switch (e)
            {
                case RenrotecEvent.NewSessionCreated: res = SessionStateCode.Open;
                    break;
                case RenrotecEvent.ChipBuyInByCashAdded:
                case RenrotecEvent.ChipBuyInByMarkerAdded:
                case RenrotecEvent.ChipBuyInByCheckAdded:
                case RenrotecEvent.ChipBuyInByCreditAdded:
                case RenrotecEvent.ChipBuyInByCardAdded:
                case RenrotecEvent.SessionGameOpened:
                case RenrotecEvent.SessionGameChanged:
                case RenrotecEvent.SessionGameChangedWithMoneyTransferred:
                case RenrotecEvent.ProgressiveWithdrew:
                case RenrotecEvent.ProgressiveTransferred:
                    res = SessionStateCode.InPlay;
                    break;
                case RenrotecEvent.SessionClosed:
                    res = SessionStateCode.Closed;
                    break;
                case RenrotecEvent.SessionLocked:
                case RenrotecEvent.SessionUnlocked:
                    res = SessionStateCode.Locked;
                    break;
                case RenrotecEvent.ChipCashedOut:
                    res = SessionStateCode.CashedOut;
                    break;
                default:
                    Log.WarnFormat("Mapping was not found for RENROTEC Event:  {0}", e);
                    res = SessionStateCode.Undefined;
                    break;
            }
            return res;
        }
    }
}
