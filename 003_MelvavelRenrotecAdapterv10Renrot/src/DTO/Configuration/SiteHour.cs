/*
 * Opening hours for one day at a site, sent by data-contract serialization. The day is held as a
 * short number plus its name, and the start and end times as text, with an operation id and notes.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class SiteHour
    {
        [DataMember]
        public Guid SiteHourId { get; set; }

        [DataMember]
        public Guid SiteId { get; set; }

        [DataMember]
        public int OperationId { get; set; }

        /// <summary>
        /// DayOfWeek is a short here, not System.DayOfWeek, and DayOfWeekName is stored apart from
        /// it; this class does not keep the two in step.
        /// </summary>
        [DataMember]
        public short DayOfWeek { get; set; }

        [DataMember]
        public string DayOfWeekName { get; set; }

        [DataMember]
        public string StartTime { get; set; }

        [DataMember]
        public string EndTime { get; set; }

        [DataMember]
        public string Notes { get; set; }
    }
}
