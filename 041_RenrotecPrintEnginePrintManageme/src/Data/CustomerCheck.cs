/*
 * Builds a copy of a payments check for customer-facing display and printing, copying its fields
 * and replacing some with derived values: the expected total, the day part name and the tax owed.
 * Create is the entry point, and the private constructor does all the copying.
 */
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using Renrotec.Common.Utilities;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.DAL.DTO;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    [Serializable]
    public class CustomerCheck : Check
    {
        public string GuestPhone { get; set; }

        /// <summary>
        /// A null check still yields an object, because the constructor returns early and leaves
        /// every property at its default.
        /// </summary>
        public static CustomerCheck Create(Renrotec.DAL.DTO.Payments.Check check)
        {
            return new CustomerCheck(check);
        }
        
        public CustomerCheck()
        {
        }

        private CustomerCheck(Check c)
        {
            if (c == null)
            {
                return;
            }
            CheckId = c.CheckId;
            CheckNumber = c.CheckNumber;           
            OrderType = c.OrderType;            
            SubTotal = c.SubTotal;            
            TaxTotal = c.TaxTotal;
            base.Total = c.Total;
            PrintCount = c.PrintCount;            
            OpenDateTime = c.OpenDateTime;           
            BusinessDate = c.BusinessDate;           
            PrintDateTime = c.PrintDateTime;
            DayPartId = c.DayPartId;            
            TaxTotals = c.TaxTotals;
            NumberInParty = c.NumberInParty;
            Locked = c.Locked;
            DeviceId = c.DeviceId;
            AppliedPayments = c.AppliedPayments;
            OrderItems = c.OrderItems;
            Receipts = c.Receipts;
            TransactionType = c.TransactionType;
            DayPartName = c.GetDayPartName();
            Total = c.GetExpectedCheckTotal();
            //Logic to show "Name" on Customerdisplay
            GuestName = (!String.IsNullOrWhiteSpace(c.GuestName) && !(c.GuestName.ToLower().StartsWith("check #")) ) ? c.GuestName : string.Empty;
            // A blank or whitespace identifier becomes an empty string rather than staying null.
            GuestIdentifier = (!String.IsNullOrWhiteSpace(c.GuestIdentifier) ) ? c.GuestIdentifier : string.Empty;
            ExtendedItemSubTotal = c.ExtendedItemSubTotal;
            ExtendedSubTotal = c.ExtendedSubTotal;
            // This overwrites the TaxTotal copied earlier with the tax owed.
            TaxTotal = c.TaxOwed;
            PickupTime = c.PickupTime;
            //Copies the order adjustments so the delivery pickup ticket and order detail print them
            CheckAdjustments = new List<OrderAdjustment>();
            if (c.CheckAdjustments != null)
            {
                foreach (OrderAdjustment orderAdjustment in c.CheckAdjustments)
                {                    
                    // This writes 0 into the same adjustment object the source check holds, so the
                    // source also changes.
                    if (orderAdjustment.AdjustmentAmount == null) orderAdjustment.AdjustmentAmount = 0;
                    
                    CheckAdjustments.Add(orderAdjustment);
                }
                // If the source has no adjustments, CheckAdjustments stays an empty list, never
                // null.
                CheckAdjustments.TrimExcess();
            }
        }
        
        public string DayPartName { get; set; }
        
        public new Decimal Total { get; set; }
        }

           
}
