/*
 * Describes a posting for the PMS: per-category sale amounts, plus a posting header with item
 * lines. PostingDetail.ToString flattens the header and items into one string, using character
 * code 28 between fields and "|" inside each item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    [DataContract]
    public class CategorySale
    {

        [DataMember(Name = "POO")]
        public string SalesCategoryId { get; set; }

        [DataMember(Name = "POV")]
        public decimal Amount { get; set; }

        [DataMember(Name = "POD")]
        public decimal AdjustmentAmount { get; set; }
        [DataMember(Name = "POC")]
        public decimal ServiceChargeAmount { get; set; }
        [DataMember(Name = "POT")]
        public decimal TipAmount { get; set; }
        [DataMember(Name = "POX")]
        public decimal TaxAmount { get; set; }
    }
    [DataContract]
    public class PostingDetail
    {
        private const byte SEP = 28;
        private const string SUB = "|";

        public PostingDetail()
        {
            // The list starts empty so that ToString works for a posting with no items.
            this.PostingItemDetails = new List<PostingItemDetail>();
        }

        [DataMember]
        public int EmployeeNumber { get; set; }
        [DataMember]
        public string EmployeeName { get; set; }
        [DataMember]
        public int GuestCount { get; set; }
        [DataMember]
        public int TableNumber { get; set; }
        [DataMember]
        public string OutletName { get; set; }

        [DataMember]
        public List<PostingItemDetail> PostingItemDetails { get; set; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();


            //data format :
            //EmployeeNbr/EmployeeName/GuestCount/TableNanber/OutletName/{<itemNumeber>|<itemDesc>|<quantity>|<totalSales>}...{<itemNumeber>|<itemDesc>|<quantity>|<totalSales>}
            sb.AppendFormat("{0}{1}", this.EmployeeNumber, Convert.ToChar(SEP));
            sb.AppendFormat("{0}{1}", this.EmployeeName, Convert.ToChar(SEP));
            sb.AppendFormat("{0}{1}", this.GuestCount, Convert.ToChar(SEP));
            sb.AppendFormat("{0}{1}", this.TableNumber, Convert.ToChar(SEP));
            // Only the first argument is used here, so no separator follows OutletName; each item
            // adds its own leading separator.
            sb.AppendFormat("{0}", this.OutletName, Convert.ToChar(SEP));


            //Posting Item Details
            foreach (var detail in this.PostingItemDetails)
            {
                sb.Append(Convert.ToChar(SEP));
                // With employee 12, guest count 2, table 5, outlet "Bar" and one item 101 "Soup"
                // x2 totalling 2.345, the result is 12·name·2·5·Bar·101|Soup|2|2.34, where ·
                // stands for character 28. Math.Round rounds halves to even, so 2.345 becomes
                // 2.34.
                sb.AppendFormat("{1}{0}{2}{0}{3}{0}{4}", SUB, detail.ItemNumber, detail.ItemName, detail.Quantity, Math.Round(detail.SalesTotal, 2));
            }

            return sb.ToString();
        }

    }

    [DataContract]
    public class PostingItemDetail
    {
        [DataMember]
        public int ItemNumber { get; set; }
        [DataMember]
        public string ItemName { get; set; }
        [DataMember]
        public int Quantity { get; set; }
        [DataMember]
        public decimal SalesTotal { get; set; }
    }
}
