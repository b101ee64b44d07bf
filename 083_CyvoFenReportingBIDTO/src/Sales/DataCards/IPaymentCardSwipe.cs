/*
 * Holds the data read by a card reader: three encrypted track strings, EncryptedMP, KSN, MPStatus
 * and the reading device's serial number, all as strings.
 */
using System.Runtime.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    public interface IPaymentCardSwipe
    {
        [DataMember]
        string EncryptedTrack1 { get; set; }

        [DataMember]
        string EncryptedTrack2 { get; set; }

        [DataMember]
        string EncryptedTrack3 { get; set; }

        [DataMember]
        string EncryptedMP { get; set; }

        [DataMember]
        string KSN { get; set; }

        [DataMember]
        string MPStatus { get; set; }

        [DataMember]
        string DeviceSerialNumber { get; set; }
    }
}
