/*
 * Report container holding item sales rows that carry serving-option columns after the base item
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Item
{
    [Serializable()]
    public class ItemSalesDataWithServingOption : ReportableBase<ItemSalesDataWithServingOption>
    {
        [XmlArray()]
        public List<ItemSalesRecordWithServingOption> ItemSales = new List<ItemSalesRecordWithServingOption>();
    }
}
