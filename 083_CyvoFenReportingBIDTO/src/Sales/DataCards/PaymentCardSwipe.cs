namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines certain properties to identify gift cards and credit cards uniquely
    /// from other cards with the same permanent card number
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentCardSwipe : IPaymentCardSwipe
    {
        /// <summary>
        /// Gets or sets track 1 data (not using)
        /// </summary>
        [DataMember]
        public string EncryptedTrack1 { get; set; }

        /// <summary>
        /// Gets or sets track 2 data
        /// </summary>
        [DataMember]
        public string EncryptedTrack2 { get; set; }

        /// <summary>
        /// Gets or sets track 3 data (not using)
        /// </summary>
        [DataMember]
        public string EncryptedTrack3 { get; set; }

        /// <summary>
        /// Gets or sets encrypted data from KM3DES
        /// </summary>
        [DataMember]
        public string EncryptedMP { get; set; }

        /// <summary>
        /// Gets or sets Key Serial Number (KSN) that identifies the card
        /// </summary>
        [DataMember]
        public string KSN { get; set; }

        /// <summary>
        /// Gets or sets KM3DES status flags
        /// </summary>
        [DataMember]
        public string MPStatus { get; set; }

        /// <summary>
        /// Gets or sets the value of the DeviceSerialNumber property.
        /// </summary>
        [DataMember]
        public string DeviceSerialNumber { get; set; }
    }
}
