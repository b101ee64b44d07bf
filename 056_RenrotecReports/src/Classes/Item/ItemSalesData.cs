/*
 * Data shapes for item reports. There is an item line nested in check listings, item sales rows
 * with serving-option columns added by a subclass, and a menu item listing. Sales records write
 * BusinessDate as a yyyy-MM-dd string and keep display orders out of XML. Option fields are
 * ordered 101–103, after the base elements. ItemListingRecord serializes its Components only when
 * ComponentsSpecified is set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Item
{
    [Serializable]
    public class ItemListingRecord
    {
        public string ItemName;
        public decimal ItemQuantity;
        public decimal RefundQuantity;
        public decimal ItemPrice;
        public decimal ItemTaxCollected;
        public decimal ItemTaxForgiven;
        public decimal ItemAppliedAdjustments;
        public DateTime SentForPrepOn;
        public string DayPart;

        /// <summary>
        /// By XmlSerializer's Specified naming rule, Components is written only when this is true.
        /// It defaults to false, so component lists are left out of XML unless a caller turns it
        /// on.
        /// </summary>
        [XmlIgnore]
        public bool ComponentsSpecified { get; set; }

        /// <summary>
        /// Starts empty, so CheckListingData's export can read Components.Count without a null
        /// check for newly built records.
        /// </summary>
        [XmlArray()]
        public List<Renrotec.Reports.Classes.Component.ComponentListingRecord> Components = new List<Renrotec.Reports.Classes.Component.ComponentListingRecord>();
        public string PricingOverrideName;
    }

    [Serializable()]
    public class ItemSalesData : ReportableBase<ItemSalesData>
    {
        [XmlArray()]
        public List<ItemSalesRecord> ItemSales = new List<ItemSalesRecord>();
    }

    [Serializable()]
    public class ItemSalesRecord : IItemSalesRecord
    {
        public ItemSalesRecord()
        {
        }

        public ItemSalesRecord(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        [XmlElement("BusinessDate", Order = 1)]
        public string BusinessDateString
        {
            // Serializes only the date part, as yyyy-MM-dd. The empty setter below keeps the
            // property serializable but ignores incoming values.
            get { return BusinessDate.ToString("yyyy-MM-dd"); }
            set { }
        }

        [XmlIgnore]
        public DateTime BusinessDate { get; set; }

        /// <summary>
        /// Orders only fix relative position: numbering skips 2, and SalesCategory still follows
        /// BusinessDate.
        /// </summary>
        [XmlElement(Order = 3)]
        public string SalesCategory { get; set; }

        [XmlElement(Order = 4)]
        public string ItemCategory { get; set; }

        [XmlElement(Order = 5)]
        public string Name { get; set; }

        /// <summary>
        /// Price is serialized here, unlike ComponentSalesRecord.Price.
        /// </summary>
        [XmlElement(Order = 6)]
        public decimal Price { get; set; }

        [XmlElement(Order = 7)]
        public decimal Count { get; set; }

        [XmlElement(Order = 8)]
        public decimal RefundCount { get; set; }

        /// <summary>
        /// Display orders are left out of XML and stay available only in memory.
        /// </summary>
        [XmlIgnore]
        public int ItemDisplayOrder { get; set; }

        [XmlIgnore]
        public int MenuItemCategoryDisplayOrder { get; set; }
    }

    [Serializable()]
    public class ItemSalesRecordWithServingOption : ItemSalesRecord
    {
        public ItemSalesRecordWithServingOption()
        {
        }

        public ItemSalesRecordWithServingOption(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        /// <summary>
        /// Order 101 places the option elements after all base elements.
        /// </summary>
        [XmlElement(Order = 101)]
        public string OptionName { get; set; }

        [XmlIgnore]
        public decimal OptionPrice { get; set; }

        [XmlElement(Order = 102)]
        public decimal OptionCount { get; set; }

        [XmlElement(Order = 103)]
        public decimal OptionRefundCount { get; set; }
    }

    [Serializable()]
    public class MenuItemListingData : ReportableBase<ItemSalesData>
    {
        [XmlArray()]
        public List<MenuItemListingRecord> MenuItems = new List<MenuItemListingRecord>();
    }

    [Serializable]
    public class MenuItemListingRecord
    {
        public MenuItemListingRecord() { }
        /// <summary>
        /// Copies all five fields from milr into a new record. Passing null throws on the first
        /// field read.
        /// </summary>
        public MenuItemListingRecord(MenuItemListingRecord milr)
        {
            ItemName = milr.ItemName;
            ItemDescription = milr.ItemDescription;
            ExternalCode = milr.ExternalCode;
            ItemCategorey = milr.ItemCategorey;
            ItemPrice = milr.ItemPrice;
        }

        public string ItemName;
        public string ItemDescription;
        public int ExternalCode;
        public decimal ItemPrice;
        public string ItemCategorey;
    }
}
