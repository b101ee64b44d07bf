/*
 * Carries whether a notification service call succeeded and, if not, an error message, as a
 * serializable data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.NotificationManagement.DTO
{
    [Serializable]
    [DataContract]
    public class NotificationServiceResponse
    {
        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
