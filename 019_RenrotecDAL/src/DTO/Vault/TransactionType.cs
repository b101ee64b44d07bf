/*
 * Vault transaction kinds, each with its own number; a separate type from the payments
 * TransactionType, with different members.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    [Serializable]
    [DataContract]
    public enum TransactionType
    {
        [EnumMember] Credit = 0,
        [EnumMember] Debit = 1,
        [EnumMember] Void = 2,
        [EnumMember]
        VoidTransaction = 3,
        [EnumMember] CreditVault = 4,
        [EnumMember] DebitVault = 5,
        [EnumMember] Preauth = 6
    }
}
