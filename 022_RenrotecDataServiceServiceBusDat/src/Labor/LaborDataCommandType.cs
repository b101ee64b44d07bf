/*
 * Labor command kinds, serialized by member name; SendPunchCommand is 0 and the default,
 * UpdateClock is 1.
 */
using System.Runtime.Serialization;

namespace Renrotec.DataService.ServiceBus.Data.Labor
{
    [DataContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.DataService")]
    public enum LaborDataCommandType
    {
        [EnumMember]
        SendPunchCommand,

        [EnumMember]
        UpdateClock
    }
}
