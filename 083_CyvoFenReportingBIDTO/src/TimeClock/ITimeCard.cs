/*
 * Sums up one user's punches over a pay period as regular, overtime and double-overtime hours,
 * with the period's bounds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;


namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    public interface ITimeCard
    {
        [DataMember]
        Guid UserId { get; set; }
        [DataMember]
        String UserName { get; set; }
        [DataMember]
        List<Punch> Punches { get; set; }
        [DataMember]
        decimal RegularHours { get; set; }
        [DataMember]
        decimal OvertimeHours { get; set; }
        [DataMember]
        decimal DoubleOvertimeHours { get; set; }

        /// <summary>
        /// The XmlElement DataType "dateTime" asks XmlSerializer for the XML schema date-and-time
        /// type.
        /// </summary>
        [XmlElement(DataType = "dateTime")]
        [DataMember]
        DateTimeOffset PeriodStartDateTime { get; set; }
        [XmlElement(DataType = "dateTime")]
        [DataMember]
        DateTimeOffset PeriodEndDateTime { get; set; }
        /// <summary>
        /// The business-date bounds ask for the XML schema "date" type, which is a date without a
        /// time.
        /// </summary>
        [XmlElement(DataType = "date")]
        [DataMember]
        DateTimeOffset PeriodStartBusinessDate { get; set; }
        [XmlElement(DataType = "date")]
        [DataMember]
        DateTimeOffset PeriodEndBusinessDate { get; set; }
    }
}
