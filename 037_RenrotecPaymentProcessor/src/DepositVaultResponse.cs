/*
 * Result of one deposit vault transaction: its type, payment, amount, balance, reference code,
 * outcome message and time. The class is marked both Serializable and DataContract, so it works
 * with binary serialization and with the data contract serializer, and the latter writes only the
 * DataMember properties.
 */
using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Vault;
using TransactionType = Renrotec.DAL.DTO.Vault.TransactionType;
using System.Runtime.Serialization;

namespace Renrotec.PaymentProcessor
{
    /// <summary>
    /// Serializable class to return deposit vault response.
    /// </summary>   
    [Serializable]
    [DataContract]
    public class DepositVaultResponse
    {
        [DataMember]
        public TransactionType Type { get; set; }
        
        [DataMember]
        public Payment PaymentInfo { get; set; }

        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public decimal Balance { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }
    }
}
