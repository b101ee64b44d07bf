using System;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    /// <summary>
    ///   File name: CALSAVO-BreakSiteSettings.xml
    /// </summary>
    [Serializable]
    [DataContract]
    public class BreakSiteSettings
    {

        /// <summary>
        ///   Field name: "SiteId"
        /// </summary>
        [DataMember]
        public Guid SiteId { get; set; }

        /// <summary>
        ///   Field name: "BreakViolationWarningTime"
        /// </summary>
        [DataMember]
        public DateTime? BreakViolationWarningTime { get; set; }

        /// <summary>
        ///   Field name: "Break1Label"
        /// </summary>
        [DataMember]
        public string Break1Label { get; set; }

        /// <summary>
        ///   Field name: "Break1DurationTime"
        /// </summary>
        [DataMember]
        public DateTime? Break1DurationTime { get; set; }

        /// <summary>
        ///   Field name: "Break1RepeatTime"
        /// </summary>
        [DataMember]
        public DateTime? Break1RepeatTime { get; set; }

        /// <summary>
        ///   Field name: "Break1AlertTime"
        /// </summary>
        [DataMember]
        public DateTime? Break1AlertTime { get; set; }

        /// <summary>
        ///   Field name: "Break1IsActive"
        /// </summary>
        [DataMember]
        public bool? Break1IsActive { get; set; }

        /// <summary>
        ///   Field name: "Break1IsUnPaid"
        /// </summary>
        [DataMember]
        public bool? Break1IsUnPaid { get; set; }

        /// <summary>
        ///   Field name: "Break2Label"
        /// </summary>
        [DataMember]
        public string Break2Label { get; set; }

        /// <summary>
        ///   Field name: "Break2DurationTime"
        /// </summary>
        [DataMember]
        public DateTime? Break2DurationTime { get; set; }

        /// <summary>
        ///   Field name: "Break2RepeatTime"
        /// </summary>
        [DataMember]
        public DateTime? Break2RepeatTime { get; set; }

        /// <summary>
        ///   Field name: "Break2AlertTime"
        /// </summary>
        [DataMember]
        public DateTime? Break2AlertTime { get; set; }

        /// <summary>
        ///   Field name: "Break2IsActive"
        /// </summary>
        [DataMember]
        public bool? Break2IsActive { get; set; }

        /// <summary>
        ///   Field name: "Break2IsUnPaid"
        /// </summary>
        [DataMember]
        public bool? Break2IsUnPaid { get; set; }
    }
}
