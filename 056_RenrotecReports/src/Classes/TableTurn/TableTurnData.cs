/*
 * Table-turn report container: a list of per-table session rows that ReportableBase exports by
 * serializing this type. Each row serializes only part of its fields. BusinessDate is written as a
 * yyyy-MM-dd string, and the session start, end and modified times and the first payment time stay
 * out of the XML. Pre-auth time and last payment time are written as full date-time values.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.TableTurn
{
    [Serializable]
    public class TableTurnData : ReportableBase<TableTurnData>
    {
        [XmlArray]
        public List<TableTurnRecord> TableTurnDataRecords = new List<TableTurnRecord>();
    }

    [Serializable]
    public class TableTurnRecord
    {
        [XmlIgnore]
        public DateTime BusinessDate;

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString
        {
            get
            {
                // Emits only the date part, so the row's business day appears without a time.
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
        public string Location;

        /// <summary>
        /// XmlIgnore fields stay in memory but are not written to the XML the stylesheet reads, so
        /// they never reach the CSV.
        /// </summary>
        [XmlIgnore]
        public DateTime SessionStartTime;
        
        [XmlIgnore]
        public DateTime SessionEndTime;

        [XmlIgnore]
        public DateTime SessionModifiedDate;

        [XmlElement(Order = 4)]
        public int NumberInParty;

        [XmlElement(Order = 5)]
        public string PreAuthType;

        /// <summary>
        /// Serialized as a full date and time, unlike the date-only business date element.
        /// </summary>
        [XmlElement(Order = 6)]
        public DateTime PreAuthTime;

        [XmlIgnore]
        public DateTime FirstPaymentTime;

        [XmlElement(Order = 7)]
        public DateTime LastPaymentTime;

        /// <summary>
        /// Written as a double, so fractional minutes are kept.
        /// </summary>
        [XmlElement(Order = 8)]
        public double TableTimeInMinutes;

        [XmlElement(Order = 9)]
        public decimal TotalPayments;

        [XmlElement(Order = 10)]
        public decimal TotalTips;

        public TableTurnRecord() { }

        public TableTurnRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }
    }
}
