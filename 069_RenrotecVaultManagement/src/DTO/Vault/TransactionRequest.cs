/*
 * Request types for vault operations. A shared base carries the request id, vault, site, session
 * and business date. Credit and debit each add a check, an object and a requested amount, and a
 * void adds the vault transaction it cancels.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    /// <summary>
    /// Fields every vault request carries; shaped like the AdvancePayment service's own request.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TransactionRequest
    {
        /// <summary>
        /// Identifies this request, separately from the vault transaction it creates or voids.
        /// </summary>
        [DataMember]
        public Guid TransactionRequestId { get; set; }

        [DataMember]
        public Guid VaultId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public DateTime BusinessDate { get; set; }
    }

    /// <summary>
    /// Adds a check, an object and an amount to the base fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CreditRequest : TransactionRequest
    {
        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid ObjectId { get; set; }

        [DataMember]
        public decimal RequestedAmount { get; set; }
    }

    /// <summary>
    /// Has the same members as CreditRequest. As a separate type it lets debit and credit
    /// operations take distinct parameters.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DebitRequest : TransactionRequest
    {
        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid ObjectId { get; set; }

        [DataMember]
        public decimal RequestedAmount { get; set; }
    }

    [Serializable]
    [DataContract]
    public class VoidRequest : TransactionRequest
    {
        /// <summary>
        /// The vault transaction to void.
        /// </summary>
        [DataMember]
        public Guid TransactionId { get; set; }
    }
}
