/*
 * Filter set for searching checks. It combines order types, check number, owners, a time window,
 * card last four digits, location, area, an approximate amount, session state and handling codes,
 * and a MatchAny flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class CheckSearchCriteria
    {
        /// <summary>
        /// All four lists start empty rather than null, so SessionStatesEnum can enumerate
        /// SessionStates safely unless a caller assigns null.
        /// </summary>
        public CheckSearchCriteria()
        {
            OrderTypes = new List<int>();
            OwnerIds = new List<Guid>();
            SessionStates = new List<int>();
            SessionHandling = new List<int>();
        }

        [DataMember]
        public List<int> OrderTypes { get; set; }
                
        [DataMember]
        public string CheckNumber { get; set; }

        [DataMember]
        public List<Guid> OwnerIds { get; set; }

        /// <summary>
        /// Both ends of the window are nullable, so either bound can be left unset.
        /// </summary>
        [DataMember]
        public DateTime? StartDateTime { get; set; }

        [DataMember]
        public DateTime? EndDateTime { get; set; }

        [DataMember]
        public int SearchWindowType { get; set; }

        [DataMember]
        public string LastFourDigits { get; set; }

        [DataMember]
        public string LocationNumber { get; set; }

        [DataMember]
        public Guid? AreaId { get; set; }

        [DataMember]
        public decimal? ApproximateAmount { get; set; }

        [DataMember]
        public bool MatchAny { get; set; }

        [DataMember]
        public List<int> SessionStates { get; set; }

        /// <summary>
        /// This is a read-only view that casts each stored integer to UserSessionState and builds a
        /// new list on every read. Under C# enum casting, an integer with no matching member is
        /// still cast without error; for example, [1, 2] becomes two enum values.
        /// </summary>
        public List<UserSessionState> SessionStatesEnum
        {
            get
            {
                List<UserSessionState> ret = new List<UserSessionState>();
                foreach (int i in this.SessionStates)
                {
                    ret.Add((UserSessionState)i);
                }
                return ret;
            }
        }

        [DataMember]
        public List<int> SessionHandling { get; set; }
    }
}
