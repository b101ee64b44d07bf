/*
 * Holds one adjustment-reason translation as a data contract: only [DataMember] properties are
 * serialized, each under its own property name, so renaming one changes the element name that
 * existing data must match.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-AdjustmentReasonLocalizations.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class AdjustmentReasonLocalizations
    {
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
