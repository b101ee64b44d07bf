/*
 * Holds a check search result plus who handled it and where: the user's id and full name, the
 * session id, and the location by both id and number.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.SearchResults
{
    [Serializable]
    [DataContract]
    public class CheckPayment : CheckResult
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public string LocationNumber { get; set; }
    }
}
