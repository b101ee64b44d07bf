/*
 * Payment option translation as a data contract; the class is [Serializable] too, so field-based
 * formatters can also handle it by serializing the backing fields of the auto-properties.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-PaymentOptionLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class PaymentOptionLocalizations
    {
        [DataMember]
        public Guid PaymentOptionLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
