/*
 * Vault transaction status; an unset value reads as Unknown (0), and Approved is int.MaxValue.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    [Serializable]
    [DataContract]
    public enum TransactionStatus
    {
        [EnumMember] Unknown = 0,
        [EnumMember] Declined = 1,
        [EnumMember] Approved = int.MaxValue
    }
}
