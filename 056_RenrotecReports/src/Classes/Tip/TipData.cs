/*
 * Tip summary report container: a list of per-area tip totals that ReportableBase exports by
 * serializing this type. Each row keeps BusinessDate out of the XML and writes it as a yyyy-MM-dd
 * string element first, followed by area and tip amount.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Tip
{
    [Serializable]
    public class TipData : ReportableBase<TipData>
    {
        [XmlArray]
        public List<TipSummaryRecord> Tips = new List<TipSummaryRecord>();
    }

    [Serializable]
    public class TipSummaryRecord
    {
        [XmlIgnore]
        public DateTime BusinessDate;

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString 
        { 
            get 
            { 
                return BusinessDate.ToString("yyyy-MM-dd");            
            }
            // Values read during deserialization are discarded, leaving BusinessDate at its
            // default.
            set
            {
                //nothing to do here..we need the setter because the object is serializable
            }
        }

        [XmlElement(Order = 2)]
        public string Area;

        [XmlElement(Order = 3)]
        public decimal Tips;

        public TipSummaryRecord() { }

        public TipSummaryRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }
    }
}
