using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    /// <summary>
    /// One advance payment transaction held in a vault.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TransactionItem
    {
        /// <summary>
        /// Each property marked DataMember is serialized under its own name, so renaming one
        /// changes the contract unless a Name is given.
        /// </summary>
        [DataMember]
        public Guid TransactionId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid ObjectId { get; set; }

        [DataMember]
        public DateTime BusinessDate { get; set; }

        [DataMember]
        public decimal Amount { get; set; }
    }
}
