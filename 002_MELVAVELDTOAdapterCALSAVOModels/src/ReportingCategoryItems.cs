/*
 * Reporting category item record; ExternalCode is a nullable int, so a record without a code
 * deserializes to null rather than 0, unlike the Modes records.
 */
using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-ReportingCategoryItems.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReportingCategoryItems
    {
        [DataMember]
        public Guid ReportingCategoryItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }
    }
}
