/*
 * Plain serializable data for a detailed check. A check carries its item and payment lists, and
 * each item carries its adjustment and component lists. The classes have no behavior beyond
 * constructors and field initializers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Renrotec.Reports.Classes.Check
{
    [Serializable]
    public class CheckAdjustmentDetailData
    {
        public decimal AdjustmentApplied;
        public string AdjustmentName;
        public string AdjustmentUser;
        public string AdjustmentUserKeyCode;
        public DateTime TimeAdjusted;
    }

    [Serializable]
    public class CheckComponentDetailData
    {
        public string ComponentName;
        public string ComponentPlacement;
        public decimal ComponentPrice;
    }

    [Serializable]
    public class CheckDetailData
    {
        public CheckDetailData()
        {
        }

        /// <summary>
        /// Sets only BusinessDate; every other field keeps its default value.
        /// </summary>
        public CheckDetailData(DateTime businessdate)
        {
            BusinessDate = businessdate;
        }

        /// <summary>
        /// Item and payment lists start empty rather than null, so code can add to them right after
        /// construction.
        /// </summary>
        [XmlArray]
        public List<CheckItemDetailData> Items = new List<CheckItemDetailData>();
        [XmlArray]
        public List<CheckPaymentDetailData> Payments = new List<CheckPaymentDetailData>();
        
        public string Area;
        public DateTime BusinessDate;
        public string CheckNumber;
        public string Location;
        public int NumberInParty;
        public string OrderType;
        public DateTime SeatedDateTime;
        public string SiteNumber;
        public decimal SubTotal;
        public decimal TaxTotal;
        public decimal Total;
        public string TransactionType;
    }

    [Serializable]
    public class CheckDetailDataRecord
    {
        public string AuthorizationStatus;
        public decimal Decimal1;
        public decimal Decimal2;
        public string LineDescription;
        public DateTime SeatSendAdjustPayTime;
        public string StringValue;
        public string TransactionState;
        public string TransactionType;
        public string UserKeyCode;
        public string UserName;
    }

    [Serializable]
    public class CheckItemDetailData
    {
        public CheckItemDetailData()
        {
        }

        /// <summary>
        /// Each item's adjustment and component lists also start empty, so an item with neither
        /// serializes as empty arrays.
        /// </summary>
        [XmlArray]
        public List<CheckAdjustmentDetailData> Adjustments = new List<CheckAdjustmentDetailData>();
        [XmlArray]
        public List<CheckComponentDetailData> Components = new List<CheckComponentDetailData>();
        public string ItemName;
        public decimal ItemPrice;
        public decimal ItemQuantity;
        public decimal ItemTax;
        public decimal RefundQuantity;
        public DateTime TimeSent;
    }
}
