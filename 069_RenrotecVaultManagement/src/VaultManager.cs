#region

using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Transactions;
using System.Xml.Serialization;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.VaultManagement.AdvanceOrderService;
using Renrotec.VaultManagement.AdvancePaymentService;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Renrotec.DAL.DTO.Vault;
using TransactionResult = Renrotec.DAL.DTO.Vault.TransactionResult;
using CreditRequest = Renrotec.DAL.DTO.Vault.CreditRequest;
using DebitRequest = Renrotec.DAL.DTO.Vault.DebitRequest;
using VoidRequest = Renrotec.DAL.DTO.Vault.VoidRequest;
using TransactionStatus = Renrotec.DAL.DTO.Vault.TransactionStatus;

#endregion

namespace Renrotec.VaultManagement
{
    public class VaultManager : IVaultManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly WSHttpBinding wsHttpBinding;

        private readonly bool sendUserPassword;

        /// <summary>
        /// Both the lock and the instance are static. The settings handler replaces the instance
        /// under the same lock the getter uses.
        /// </summary>
        private static readonly object access;
        private static VaultManager instance;



        public static VaultManager Instance
        {
            get
            {
                lock (access)
                {
                    if (instance == null)
                    {
                        instance = new VaultManager();
                    }

                    return instance;
                }
            }
        }


        static VaultManager()
        {
            // The lock object must exist before the handler is registered, because the handler
            // locks on it as soon as settings change.
            access = new object();

            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        private static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            lock (access)
            {
                // A change rebuilds the instance only if one was already created. Callers that
                // kept the previous reference keep its old binding and credential flag. Endpoint
                // URLs and credentials are read from settings on every call, so changes to those
                // reach old references too.
                if (instance != null)
                {
                    Log.InfoFormat("SystemSettings Change Handler:  Refreshing VaultManager Instance");
                    instance = new VaultManager();
                }
            }
        }


        /// <summary>
        /// Binding and credential mode are fixed per instance, and settings are read once here. If
        /// the constructor throws, no instance is assigned; in the change handler, the previous
        /// instance stays.
        /// </summary>
        private VaultManager()
        {
            string messageSecurityClientCredentialType = GetDataVaultSetting("MessageSecurityClientCredentialType");

            if (!string.IsNullOrEmpty(messageSecurityClientCredentialType))
            {
                // Only "username", in any letter case, turns on sending the UserId and Password
                // settings. A missing setting leaves it off.
                sendUserPassword = messageSecurityClientCredentialType.ToLower() == "username";
            }

            SecurityMode securityMode = SecurityMode.None;
            string securityModeSetting = GetDataVaultSetting("SecurityMode");

            // An empty SecurityMode setting means None. Parsing ignores case. Text that does not
            // parse throws here. A parsed mode without a case below, such as Message, throws
            // NotSupportedException.
            if (!string.IsNullOrEmpty(securityModeSetting) && !Enum.TryParse(securityModeSetting, true, out securityMode))
            {
                throw new ArgumentException(string.Format("Not able to parse SecurityMode from: {0}",securityModeSetting));
            }

            switch (securityMode)
            {
                case SecurityMode.None:
                    wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    break;
                case SecurityMode.Transport:
                    wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    break;
                case SecurityMode.TransportWithMessageCredential:
                    wsHttpBinding = BindingFactory.CreateClientWsHttpBinding(securityMode);
                    // Only this mode carries user name credentials in the message.
                    wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                    break;
                default:
                    throw new NotSupportedException(securityMode.ToString());
            }

            // Transaction flow is on for every mode, so service calls join any ambient transaction
            // unless a scope suppresses it.
            wsHttpBinding.TransactionFlow = true;
        }


        public TransactionResult Credit(Guid vaultId, CreditRequest request, UserSession userSession)
        {
            TransactionResult result = new TransactionResult
                                           {
                                               RequestType = TransactionType.Credit,
                                               Status = TransactionStatus.Declined
                                           };
            try
            {
                // The absolute value is added, so a RequestedAmount of -5 still raises the total
                // by 5. ApprovedAmount echoes the request as given, sign included. Only the
                // in-memory session total changes; no service is called.
                decimal amountToAdd = Math.Abs(request.RequestedAmount);

                userSession.DepositPaymentTotal += amountToAdd;

                result.ApprovedAmount = request.RequestedAmount;
                result.RequestType = TransactionType.Credit;
                result.Balance = userSession.DepositPaymentTotal;
                result.Status = (TransactionStatus)Int32.MaxValue;
                result.ResultCode = (ErrorCode)Int32.MaxValue;
                result.TransactionId = request.TransactionRequestId;
                result.VaultId = request.VaultId;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }


        public TransactionResult DebitVault(Guid vaultId, DebitRequest request, UserSession userSession)
        {
            TransactionResult result = new TransactionResult
                                           {
                                               RequestType = TransactionType.Debit,
                                               Status = TransactionStatus.Declined
                                           };
            try
            {
                // A debit is approved only if it leaves the total at zero or above. With a total
                // of 20, a request of 15 leaves 5 and a request of 20 leaves 0. A request of 25 is
                // declined with ApprovedAmount 0 and the total unchanged. Either sign of
                // RequestedAmount subtracts the same magnitude.
                decimal amroundToSubtract = Math.Abs(request.RequestedAmount)*-1;

                result.RequestType = TransactionType.Debit;
                result.TransactionId = request.TransactionRequestId;
                result.VaultId = request.VaultId;

                if (userSession.DepositPaymentTotal+amroundToSubtract >= 0)
                {
                    userSession.DepositPaymentTotal += amroundToSubtract;
                    result.ApprovedAmount = request.RequestedAmount;
                    result.Status = (TransactionStatus)Int32.MaxValue;
                    result.ResultCode = (ErrorCode)Int32.MaxValue;
                }
                else
                {
                    result.ApprovedAmount = 0M;
                    result.Status = TransactionStatus.Declined;
                    result.ResultCode = ErrorCode.InsufficientFund;
                }

                // Balance is reported after the decision on both paths, so a declined debit shows
                // the unchanged total.
                result.Balance = userSession.DepositPaymentTotal;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        public TransactionResult VoidVaultTransaction(Guid vaultId, VoidRequest request)
        {
            // If the service returns nothing, the caller gets this Declined result with the other
            // fields left at their defaults.
            TransactionResult result = new TransactionResult
                                           {
                                               RequestType = TransactionType.VoidTransaction,
                                               Status = TransactionStatus.Declined
                                           };
            try
            {
                // The URL is read on each call, so a changed setting takes effect without
                // rebuilding the instance.
                var endpointAddress = new EndpointAddress(
                    GetDataVaultSetting("AdvancePaymentVaultUrl"));

                using (var client = new AdvancePaymentClient(wsHttpBinding, endpointAddress))
                {
                    // User name and password are attached only when the instance was built for
                    // user name credentials.
                    if (sendUserPassword && client.ClientCredentials != null)
                    {
                        client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                        client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                    }

                    AdvancePaymentService.VoidRequest vaultRequest =
                            new AdvancePaymentService.VoidRequest
                            {
                                BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(),
                                TransactionRequestId = request.TransactionRequestId,
                                SiteId = request.SiteId,
                                VaultId = vaultId,
                                SessionId = request.SessionId,
                                TransactionId = request.TransactionId,
                            };

                    AdvancePaymentService.TransactionResult vaultResponse = client.VoidTransaction(vaultId, vaultRequest);

                    if (vaultResponse != null)
                    {
                        result.ApprovedAmount = vaultResponse.ApprovedAmount;
                        result.Balance = vaultResponse.Balance;
                        result.RequestType = vaultResponse.RequestType;
                        result.ResultCode = vaultResponse.ResultCode;
                        result.Status = vaultResponse.Status;
                        result.TransactionId = vaultResponse.TransactionId;
                        result.VaultId = vaultResponse.VaultId;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            return result;
        }


        public Renrotec.DAL.DTO.Vault.Vault GetVault(Guid vaultId)
        {
            // Returns null when the service reports no vault. Otherwise each remote item is copied
            // field by field into the local type.
            Renrotec.DAL.DTO.Vault.Vault vault = null;

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvancePaymentVaultUrl"));

            using (var client = new AdvancePaymentClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                VaultInfo vaultInfo = client.GetVault(vaultId);
                if(vaultInfo != null)
                {
                    vault = new Renrotec.DAL.DTO.Vault.Vault()
                        {
                            VaultId = vaultId,
                            TransactionItems = new List<Renrotec.DAL.DTO.Vault.TransactionItem>()
                        };

                    foreach(AdvancePaymentService.TransactionItem item in vaultInfo.TransactionItems)
                    {
                        var transactionItem = new Renrotec.DAL.DTO.Vault.TransactionItem()
                            {
                                Amount = item.Amount,
                                BusinessDate = item.BusinessDate,
                                CheckId = item.CheckId,
                                ObjectId = item.ObjectId,
                                SessionId = item.SessionId,
                                SiteId = item.SiteId,
                                TransactionId = item.TransactionId
                            };

                        vault.TransactionItems.Add(transactionItem);
                    }
                }
            }

            return vault;
        }

        [Obsolete("Vault no longer has balance.")]
        public decimal GetVaultAvailableBalance(Guid vaultId)
        {
            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvancePaymentVaultUrl"));

            using (var client = new AdvancePaymentClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                return client.GetVaultAvailableBalance(vaultId);
            }
        }

        public bool AddVaultSession(UserSession session)
        {
            Log.DebugFormat("AddVaultSession called, sessionId={0}", session.SessionId);

            string sessionData = SerializeSession(session);

            // PickUpTime is the pickup time of day, found by subtracting midnight's ticks from the
            // pickup ticks. A pickup at 14:30 gives a TimeSpan of 14:30:00. MasterCheck must have
            // a PickupTime, or reading Value throws before anything is sent.
            AdvanceOrderItem advanceOrderItem = new AdvanceOrderItem
                                                    {
                                                        SiteId = session.SiteId,
                                                        SessionId = session.SessionId,
                                                        BusinessDate = session.MasterCheck.PickupTime.Value.Date,
                                                        TransactionId = session.TransactionId,
                                                        // So we don't have to save a messy datetime in the session document
                                                        PickUpTime = new TimeSpan(session.MasterCheck.PickupTime.Value.Ticks - session.MasterCheck.PickupTime.Value.Date.Ticks),
                                                        SessionData = sessionData
                                                    };

            try
            {
                // The create runs with the ambient transaction suppressed. Because the binding
                // flows transactions, this keeps the saved order out of the caller's transaction,
                // so an abort there does not undo it.
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Suppress))
                {
                    var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

                    using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
                    {
                        if (sendUserPassword && client.ClientCredentials != null)
                        {
                            client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                            client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                        }
                        Log.Debug("Vaulting UserSession");
                        client.Create(advanceOrderItem);
                    }
                    ts.Complete();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            // This always returns true. Failures reach the caller as the rethrown exception.
            return true;
        }

        public UserSession GetVaultSession(Guid siteId, int transactionId)
        {
            AdvanceOrderItemResponse response = null;
            UserSession userSession = null;

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

            using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                response = client.RetrieveAndRemoveByTransactionId(siteId, transactionId);
            }

            // A null response yields a null session rather than an exception.
            if (response != null)
            {
                userSession = DeserializeSession(response.SessionData);
            }
            return userSession;
        }

        public UserSession GetVaultSession(Guid siteId, Guid sessionId)
        {
            AdvanceOrderItemResponse response = null;
            UserSession userSession = null;

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

            using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                response = client.RetrieveAndRemoveBySessionId(siteId, sessionId);
            }

            if (response != null)
            {
                userSession = DeserializeSession(response.SessionData);
            }
            return userSession;
        }

        public List<UserSession> GetVaultSessionsByDate(Guid siteId, DateTime businessDate)
        {
            Log.DebugFormat("GetVaultSessionsByDate called, siteId={0}, businessStartDate={1}", siteId, businessDate);

            // The stored BusinessDate is the pickup date (see AddVaultSession), which can differ
            // from the check's own business date, so the query spans two days either side and then
            // keeps only sessions whose MasterCheck.BusinessDate matches. For example, day 10
            // queries days 8 to 12 and keeps only checks dated day 10. Every kept session needs a
            // MasterCheck.BusinessDate value.
            var vaultSessions = GetVaultSessionsViewByDateRange(siteId, businessDate.AddDays(-2).Date, businessDate.AddDays(2).Date).Where(us => us.MasterCheck.BusinessDate.Value.Date == businessDate.Date).ToList();

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

            using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                // Each returned session is deleted by TransactionId after it has been read. A
                // failed delete is logged and skipped, and that session is still returned.
                foreach (var session in vaultSessions)
                {
                    try
                    {
                        client.Delete(siteId, session.TransactionId);
                    }
                    catch (Exception)
                    {
                        Log.ErrorFormat("Unable to delete vault sessionId={0}, siteId={1}, transactionId={2}", session.SessionId, siteId, session.TransactionId);
                    }
                }
            }
            return vaultSessions;
        }

        public List<UserSession> GetVaultSessionsByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate)
        {
            Log.DebugFormat("GetVaultSessionsByDateRange called, siteId={0}, businessStartDate={1}, businessEndDate={2}", siteId, businessStartDate, businessEndDate);

            // Sessions that failed to deserialize are already dropped from this list, so they are
            // never deleted here and stay stored.
            var vaultSessions = GetVaultSessionsViewByDateRange(siteId, businessStartDate, businessEndDate);

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

            using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                foreach (var session in vaultSessions)
                {
                    try
                    {
                        client.Delete(siteId, session.TransactionId);
                    }
                    catch (Exception)
                    {
                        Log.ErrorFormat("Unable to delete vault sessionId={0}, siteId={1}, transactionId={2}", session.SessionId, siteId, session.TransactionId);
                    }
                }
            }
            return vaultSessions;
        }

        /// <summary>
        /// This only reads; nothing is deleted. A session that fails to deserialize is logged at
        /// debug level and skipped, so the list may be shorter than the service's result, or empty.
        /// </summary>
        public List<UserSession> GetVaultSessionsViewByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate)
        {
            Log.DebugFormat("GetVaultSessionsViewByDateRange called, siteId={0}, businessStartDate={1}, businessEndDate={2}", siteId, businessStartDate, businessEndDate);

            var vaultSessions = new List<UserSession>();

            List<AdvanceOrderItemResponse> advanceOrders = null;

            //load settings and call services
            var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

            using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
            {
                if (sendUserPassword && client.ClientCredentials != null)
                {
                    client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                    client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                }
                advanceOrders = new List<AdvanceOrderItemResponse>();

                advanceOrders.AddRange(client.RetrieveByDateRange(siteId, businessStartDate, businessEndDate));
                if (advanceOrders.Count > 0)
                {
                    
                    foreach (AdvanceOrderItemResponse response in advanceOrders)
                    {
                        try
                        {
                            UserSession us = DeserializeSession(response.SessionData);
                            if (us != null)
                                vaultSessions.Add(us);
                        }
                        catch (Exception ex)
                        {
                            Log.DebugFormat("Unable to deserialize session {0} for pick up {1}. {2}", response.SessionId, response.PickUpTime, ex);
                        }
                    }
                }
            }
            return vaultSessions;
        }

        public List<UserSession> GetVaultSessions(Guid siteId)
        {
            throw new NotImplementedException();
        }

        public int GetVaultSessionCountByDate(Guid siteId, DateTime businessDate)
        {
            try
            {
                int totalSessions = 0;

                //load settings and call services
                var endpointAddress = new EndpointAddress(GetDataVaultSetting("AdvanceOrderVaultUrl"));

                using (var client = new AdvanceOrderClient(wsHttpBinding, endpointAddress))
                {
                    if (sendUserPassword && client.ClientCredentials != null)
                    {
                        client.ClientCredentials.UserName.UserName = GetDataVaultSetting("UserId");
                        client.ClientCredentials.UserName.Password = GetDataVaultSetting("Password");
                    }

                    // The count comes straight from the service. Errors are logged and rethrown.
                    totalSessions = client.AdvanceOrderCountForDate(siteId, businessDate);
                }
                return totalSessions;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }


        /// <summary>
        /// Returns string.Empty, never null, when the DataVault setting is missing or has no value.
        /// </summary>
        private static string GetDataVaultSetting(string name)
        {
            string value = string.Empty;
            Setting setting = SystemSettings.Instance.GetSetting("DataVault", name);
            if (setting != null && !string.IsNullOrEmpty(setting.Value))
            {
                value = setting.Value;
            }

            return value;
        }

        private static UserSession DeserializeSession(string payload)
        {
            UserSession us = null;
            // An empty or null payload skips deserialization.
            if (!string.IsNullOrEmpty(payload))
            {
                using (MemoryStream memoryStr = new MemoryStream(Encoding.UTF8.GetBytes(payload)))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UserSession));
                    us = (UserSession)serializer.Deserialize(memoryStr);
                    memoryStr.Close();
                }
            }
            if (us != null && us.NumberInParty == 0)
                us.NumberInParty = 1;

            return us;
        }

        private static string SerializeSession(UserSession us)
        {
            // DeserializeSession reads this string back with an XmlSerializer for UserSession, so
            // the format written here must be one that serializer accepts.
            return us.ToXmlString();
        }
    }
}
