/*
 * Links one user to one cashout by id; Check holds a list of these in CashoutTeamUsers.
 */
using System;
using Renrotec.DAL;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// Serializable is needed so that Check.DeepClone's BinaryFormatter can copy these entries
    /// along with their check.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CashoutTeamUser
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid CashoutId { get; set; }
    }
}
