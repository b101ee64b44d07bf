/*
 * Describes a card processor by a supported-card-types integer and a BIN range regular expression
 * string.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class CardProcessorSummary
    {
        [DataMember]
        public int SupportedCardTypes { get; set; }

        [DataMember]
        public string BINRangeRegex { get; set; }
    }
}
