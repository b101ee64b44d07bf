/*
 * Vault error codes; Unknown (0) is the default, and NotApplicable uses int.MaxValue, which sorts
 * above every other code.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Vault
{
    [Serializable]
    [DataContract]
    public enum ErrorCode
    {
        [EnumMember] Unknown = 0,
        [EnumMember] InvalidRequestValue = 1,
        [EnumMember] MissingRequestValue = 2,
        [EnumMember] VaultNotFound = 3,
        [EnumMember] InsufficientFund = 4,
        [EnumMember] NotApplicable = int.MaxValue
    }
}
