/*
 * A daily sales report as rows of business date, line name and value. DsrListingData groups the
 * rows under an optional day part name. DsrListingDatas gathers one of those per day part and
 * selects the DSRByDayPart transform template.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.DSR
{
    [Serializable()]
    public class DsrListingData : ReportableBase<DsrListingData>
    {
        /// <summary>
        /// XmlSerializer writes DayPartName only while this flag is true. The flag defaults to
        /// false and is XmlIgnore itself, so a caller must set it for the name to appear.
        /// </summary>
        [XmlIgnore]
        public bool DayPartNameSpecified { get; set; }
        public string DayPartName;

        [XmlArray()]
        public List<DsrListingRecord> DsrData = new List<DsrListingRecord>();
    }

    [Serializable()]
    public class DsrListingDatas : ReportableBase<DsrListingDatas>
    {
        [XmlArray()]
        public List<DsrListingData> DayPartDsrData = new List<DsrListingData>();

        public DsrListingDatas()
            : base()
        {
            // Chains to the base constructor first, then overrides its template, so by-day-part
            // output uses DSRByDayPart.
            this.TransformTemplate = XSLTemplate.DSRByDayPart;
        }
    }

    [Serializable()]
    public class DsrListingRecord : Classes.Common.IBusinessDateLineNameValue
    {
        public DsrListingRecord()
        { }
        public DsrListingRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString
        {
            get { return BusinessDate.ToString("yyyy-MM-dd"); }
            // The empty setter makes BusinessDateString serializable; values read from XML are
            // discarded.
            set { }
        }

        [XmlIgnore]
        public DateTime BusinessDate { get; set; }

        [XmlElement(Order = 2)]
        public string LineName { get; set; }

        [XmlElement(Order = 3)]
        public decimal Value { get; set; }
    }
}
