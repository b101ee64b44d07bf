/*
 * WCF client of the advance order service, which stores an advance order as a serialized session
 * identified by site, session id and an integer transaction id. An item goes out to Create, and
 * lookups come back as AdvanceOrderItemResponse, which has the same six members. Each client
 * method forwards its arguments unchanged to the channel that ClientBase opens, so service faults
 * and communication errors reach the caller directly.
 */
namespace Renrotec.VaultManagement.AdvanceOrderService {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    // Client of the DataVault AdvanceOrder service: advance orders stored as serialized sessions.

    [DataContract(Name="AdvanceOrderItem", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvanceOrderApp.Data")]
    [Serializable]
    public class AdvanceOrderItem {
        /// <summary>
        /// The contract Name and Namespace above must match the service's for these members to
        /// deserialize.
        /// </summary>
        [DataMember] public Guid SiteId { get; set; }
        [DataMember] public Guid SessionId { get; set; }
        [DataMember] public DateTime BusinessDate { get; set; }
        /// <summary>
        /// An int here, unlike the Guid transaction ids of the vault payment contracts.
        /// </summary>
        [DataMember] public int TransactionId { get; set; }
        [DataMember] public TimeSpan PickUpTime { get; set; }
        /// <summary>
        /// The whole session as text. Turning it back into a session is left to the caller.
        /// </summary>
        [DataMember] public string SessionData { get; set; }
    }

    [DataContract(Name="AdvanceOrderItemResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvanceOrderApp.Data")]
    [Serializable]
    public class AdvanceOrderItemResponse {
        [DataMember] public Guid SiteId { get; set; }
        [DataMember] public Guid SessionId { get; set; }
        [DataMember] public DateTime BusinessDate { get; set; }
        [DataMember] public int TransactionId { get; set; }
        [DataMember] public TimeSpan PickUpTime { get; set; }
        [DataMember] public string SessionData { get; set; }
    }

    /// <summary>
    /// ConfigurationName is the name an endpoint in the client configuration uses to refer to this
    /// contract.
    /// </summary>
    [ServiceContract(ConfigurationName="AdvanceOrderService.IAdvanceOrder")]
    public interface IAdvanceOrder {
        [OperationContract]
        void Create(AdvanceOrderItem item);

        /// <summary>
        /// A single order can be looked up either by its transaction number or by its session id.
        /// </summary>
        [OperationContract]
        AdvanceOrderItemResponse RetrieveAndRemoveByTransactionId(Guid siteId, int transactionId);

        [OperationContract]
        AdvanceOrderItemResponse RetrieveAndRemoveBySessionId(Guid siteId, Guid sessionId);

        [OperationContract]
        AdvanceOrderItemResponse[] RetrieveByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate);

        [OperationContract]
        void Delete(Guid siteId, int transactionId);

        [OperationContract]
        int AdvanceOrderCountForDate(Guid siteId, DateTime businessDate);
    }

    public partial class AdvanceOrderClient : ClientBase<IAdvanceOrder>, IAdvanceOrder {
        /// <summary>
        /// The only constructor shown, so the binding and address are always supplied in code.
        /// </summary>
        public AdvanceOrderClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        public void Create(AdvanceOrderItem item) {
            base.Channel.Create(item);
        }

        public AdvanceOrderItemResponse RetrieveAndRemoveByTransactionId(Guid siteId, int transactionId) {
            return base.Channel.RetrieveAndRemoveByTransactionId(siteId, transactionId);
        }

        public AdvanceOrderItemResponse RetrieveAndRemoveBySessionId(Guid siteId, Guid sessionId) {
            return base.Channel.RetrieveAndRemoveBySessionId(siteId, sessionId);
        }

        public AdvanceOrderItemResponse[] RetrieveByDateRange(Guid siteId, DateTime businessStartDate, DateTime businessEndDate) {
            return base.Channel.RetrieveByDateRange(siteId, businessStartDate, businessEndDate);
        }

        public void Delete(Guid siteId, int transactionId) {
            base.Channel.Delete(siteId, transactionId);
        }

        public int AdvanceOrderCountForDate(Guid siteId, DateTime businessDate) {
            return base.Channel.AdvanceOrderCountForDate(siteId, businessDate);
        }
    }
}
