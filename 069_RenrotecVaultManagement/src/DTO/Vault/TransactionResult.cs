/*
 * The DAL's form of a vault operation outcome. It has the same seven members as the advance
 * payment service's own TransactionResult.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    /// <summary>
    /// Outcome of a credit, debit or void on a vault.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TransactionResult
    {
        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public Guid VaultId { get; set; }

        [DataMember]
        public TransactionType RequestType { get; set; }

        [DataMember]
        public TransactionStatus Status { get; set; }

        [DataMember]
        public ErrorCode ResultCode { get; set; }

        /// <summary>
        /// What the vault granted, kept apart from the resulting Balance.
        /// </summary>
        [DataMember]
        public decimal ApprovedAmount { get; set; }

        [DataMember]
        public decimal Balance { get; set; }
    }
}
