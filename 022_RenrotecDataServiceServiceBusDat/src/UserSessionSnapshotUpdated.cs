/*
 * Adds nothing to the user session snapshot: it forwards every argument unchanged to the base
 * constructor. Only its type sets it apart from the created variant.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public class UserSessionSnapshotUpdated : UserSessionSnapshot
    {
        public UserSessionSnapshotUpdated(Guid userSessionId, Guid siteId, DateTime businessDate, Int32 schemaVersion, SessionStateCode state, string sessionData)
            : base(userSessionId, siteId, businessDate, schemaVersion, state, sessionData)
        {
        }
    }
}
