/*
 * WCF client of the advance payment service. It credits, debits and voids vault transactions,
 * reads a vault with its transaction items, and reads a vault's available balance. Every client
 * method passes the vault id and request straight to the channel and returns the service's answer
 * unchanged. The result and item types carry the same DataContract namespace as the service, so
 * the wire names line up.
 */
namespace Renrotec.VaultManagement.AdvancePaymentService {
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    // The rest of the AdvancePayment service reference: the results, the vault view and the client
    // the VaultManager calls. The enums are the DAL's own (reused types).

    [DataContract(Name="TransactionResult", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentApp.Data")]
    [Serializable]
    public class TransactionResult {
        /// <summary>
        /// A Guid, unlike the integer transaction ids of advance orders.
        /// </summary>
        [DataMember] public Guid TransactionId { get; set; }
        [DataMember] public Guid VaultId { get; set; }
        /// <summary>
        /// Typed with the DAL's enums, so these values need no translation when copied into the
        /// DAL's TransactionResult.
        /// </summary>
        [DataMember] public Renrotec.DAL.DTO.Vault.TransactionType RequestType { get; set; }
        [DataMember] public Renrotec.DAL.DTO.Vault.TransactionStatus Status { get; set; }
        [DataMember] public Renrotec.DAL.DTO.Vault.ErrorCode ResultCode { get; set; }
        /// <summary>
        /// The amount the service approved, reported next to the vault's balance.
        /// </summary>
        [DataMember] public decimal ApprovedAmount { get; set; }
        [DataMember] public decimal Balance { get; set; }
    }

    [DataContract(Name="TransactionItem", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentApp.Data")]
    [Serializable]
    public class TransactionItem {
        [DataMember] public Guid TransactionId { get; set; }
        [DataMember] public Guid SiteId { get; set; }
        [DataMember] public Guid SessionId { get; set; }
        /// <summary>
        /// Ties a vault movement to a check and an object within a session of a site.
        /// </summary>
        [DataMember] public Guid CheckId { get; set; }
        [DataMember] public Guid ObjectId { get; set; }
        [DataMember] public DateTime BusinessDate { get; set; }
        [DataMember] public decimal Amount { get; set; }
    }

    [DataContract(Name="VaultInfo", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.Vault.Application.AdvancedPaymentApp.Data")]
    [Serializable]
    public class VaultInfo {
        [DataMember] public Guid VaultId { get; set; }
        /// <summary>
        /// The vault's movements as the service lists them.
        /// </summary>
        [DataMember] public TransactionItem[] TransactionItems { get; set; }
    }

    /// <summary>
    /// ConfigurationName is what a client configuration endpoint uses to find this contract.
    /// </summary>
    [ServiceContract(ConfigurationName="AdvancePaymentService.IAdvancePayment")]
    public interface IAdvancePayment {
        /// <summary>
        /// Each money operation takes the vault id separately from its request and answers with a
        /// TransactionResult.
        /// </summary>
        [OperationContract]
        TransactionResult CreditVault(Guid vaultId, CreditRequest request);

        [OperationContract]
        TransactionResult DebitVault(Guid vaultId, DebitRequest request);

        /// <summary>
        /// A void names the earlier vault transaction in its request rather than an amount.
        /// </summary>
        [OperationContract]
        TransactionResult VoidTransaction(Guid vaultId, VoidRequest request);

        [OperationContract]
        VaultInfo GetVault(Guid vaultId);

        [OperationContract]
        decimal GetVaultAvailableBalance(Guid vaultId);
    }

    public partial class AdvancePaymentClient : ClientBase<IAdvancePayment>, IAdvancePayment {
        /// <summary>
        /// Binding and address are always passed in code.
        /// </summary>
        public AdvancePaymentClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        public TransactionResult CreditVault(Guid vaultId, CreditRequest request) {
            return base.Channel.CreditVault(vaultId, request);
        }

        public TransactionResult DebitVault(Guid vaultId, DebitRequest request) {
            return base.Channel.DebitVault(vaultId, request);
        }

        public TransactionResult VoidTransaction(Guid vaultId, VoidRequest request) {
            return base.Channel.VoidTransaction(vaultId, request);
        }

        public VaultInfo GetVault(Guid vaultId) {
            return base.Channel.GetVault(vaultId);
        }

        public decimal GetVaultAvailableBalance(Guid vaultId) {
            return base.Channel.GetVaultAvailableBalance(vaultId);
        }
    }
}
