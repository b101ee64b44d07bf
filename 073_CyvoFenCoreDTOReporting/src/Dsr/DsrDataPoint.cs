/*
 * Adds a DsrDataPointType tag to the shared DataPoint, serialized as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Dsr
{
    [Serializable]
    [DataContract]
    public class DsrDataPoint : Shared.DataPoint, IDsrDataPoint
    {
        [DataMember]
        public DsrDataPointType DataPointType { get; set; }
    }
}
