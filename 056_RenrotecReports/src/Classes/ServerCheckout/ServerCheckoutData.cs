/*
 * A server checkout report as a list of line name and value rows. BusinessDate is XmlIgnore, so
 * only LineName and Value appear in serialized output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.ServerCheckout
{
    [Serializable]
    public class ServerCheckoutData : ReportableBase<ServerCheckoutData>
    {
        [XmlArray]
        public List<ServerCheckoutRecord> ServerCheckoutRecords = new List<ServerCheckoutRecord>();
    }

    [Serializable]
    public class ServerCheckoutRecord : Common.IBusinessDateLineNameValue
    {
        [XmlIgnore]
        public DateTime BusinessDate { get; set; }

        public string LineName { get; set; }

        public decimal Value { get; set; }
    }
}
