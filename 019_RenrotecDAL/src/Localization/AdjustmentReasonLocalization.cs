using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.Localization
{
    /// <summary>
    /// Translated text of one adjustment reason for one account language, as sent to clients.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentReasonLocalization
    {
        public AdjustmentReasonLocalization()
        {
        }

        [DataMember]
        public Guid AdjustmentReasonLocalizationId { get; set; }

        [DataMember]
        public Guid AccountLanguageId { get; set; }

        [DataMember]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }
    }
}
