/*
 * One component line (name, price, half) nested under an item's Components list.
 */
using System;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Component
{
    [Serializable()]
    public class ComponentListingRecord
    {
        public string ComponentName;
        public decimal ComponentPrice;
        public string Half;
    }
}
