using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Sites;
using Renrotec.PrintEngine.PrintManagement.ReceiptPrinter;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.CacheManagement;
using Renrotec.ConfigurationManagement;
using CyvoFen.OrderEntry.CalculationEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using static Renrotec.PrintEngine.PrintManagement.ReceiptPrinter.ReceiptDocument;
using CyvoFen.OrderEntry.PrinterManagement;
using Renrotec.DAL.DTO.Customer;
using CyvoFen.Reporting.BI;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A base type to hold the receipt data to be printed.
    /// </summary>
    [Serializable]
    public abstract class ReceiptData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReceiptData"/> class.
        /// </summary>
        public ReceiptData()
        {
            //By default we will include the ordered items and the suspense items.
            OrderedItemList = new List<OrderedItem>();
            SuspenseItemList = new List<OrderedItem>();
        }

        /// <summary>
        /// Gets or sets the format of the receipt.
        /// </summary>
        /// <value>
        /// The format of the receipt.
        /// </value>
        public GuestReceiptFormat ReceiptFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the information to be printed on a guest receipt.
        /// </summary>
        public RestaurantInfo Restaurant { get; set; }

        /// <summary>
        /// Gets or sets the check that contains the data to be printed on the the guest receipt.
        /// </summary>
        public CustomerCheck CheckData { get; set; }

        /// <summary>
        /// Gets or sets the location where the guests is seated.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public TableLocation LocationData { get; set; }

        /// <summary>
        /// Gets or sets the collection of servers.
        /// </summary>
        public List<ServerInfo> Servers { get; set; }

        /// <summary>
        /// Gets or sets the print time.
        /// </summary>
        /// <value>
        /// The print time.
        /// </value>
        public DateTime PrintTime { get; set; }

        /// <summary>
        /// Gets or sets the marketing messages.
        /// </summary>
        /// <value>
        /// The marketing messages.
        /// </value>
        public List<string> MarketingMessages { get; set; }

        /// <summary>
        /// Gets or sets the receipt footer.
        /// </summary>
        /// <value>
        /// The receipt footer.
        /// </value>
        public string ReceiptFooter { get; set; }

        /// <summary>
        /// Gets or sets the card holder pay agreement.
        /// </summary>
        /// <value>
        /// The card holder pay agreement.
        /// </value>
        public string CardHolderPayAgreement { get; set; }

        /// <summary>
        /// Gets or sets the suggested tip.
        /// </summary>
        /// <value>
        /// The suggested tip.
        /// </value>
        public decimal SuggestedTip { get; set; }

        /// <summary>
        /// Gets or sets the comp amount.
        /// </summary>
        /// <value>
        /// The comp amount.
        /// </value>
        public decimal CompAmount { get; set; }

        /// <summary>
        /// Gets or sets the promo amount.
        /// </summary>
        /// <value>
        /// The promo amount.
        /// </value>
        public decimal PromoAmount { get; set; }

        /// <summary>
        /// Gets or sets the discount amount.
        /// </summary>
        /// <value>
        /// The discount amount.
        /// </value>
        public decimal DiscountAmount { get; set; }

        /// <summary>
        /// Gets or sets the tip amount.
        /// </summary>
        /// <value>
        /// The tip amount.
        /// </value>
        public decimal TipAmount { get; set; }

        /// <summary>
        /// Gets or sets the total paid.
        /// </summary>
        /// <value>
        /// The total paid.
        /// </value>
        public decimal TotalPaid { get; set; }

        /// <summary>
        /// Gets or sets the receipt's session transaction id.
        /// </summary>
        /// <value>
        /// The receipt's session transaction id.
        /// </value>
        public int SessionTransactionId { get; set; }

        /// <summary>
        /// Gets or sets the ordered item list.
        /// </summary>
        /// <value>
        /// The ordered item list.
        /// </value>
        public List<OrderedItem> OrderedItemList { get; set; }
        /// <summary>
        /// Gets or sets the suspense item list.
        /// </summary>
        /// <value>
        /// The suspense item list.
        /// </value>
        public List<OrderedItem> SuspenseItemList { get; set; }

        /// <summary>
        /// Gets the ordered items.
        /// </summary>
        /// <param name="check">The check.</param>
        /// <param name="receiptFormat">receiptFormat</param>
        /// <returns></returns>
        protected static List<OrderedItem> ExtractOrderedItems(Check check, GuestReceiptFormat receiptFormat)
        {

            // One component DAL is shared by every component lookup in this call, so a missing
            // component name costs a query rather than a new DAL.
            var compDal = new ComponentDal();

            List<OrderedItem> orderedItems = new List<OrderedItem>();
            // An empty OrderItems list yields an empty result, not null; a null OrderItems list
            // throws here.
            if (check.OrderItems.Count > 0)
            {
                foreach (OrderItem item in check.OrderItems)
                {
                    OrderedItem orderedItem = new OrderedItem();
                    // Linear scan of the cached menu per order item; a menu item missing from the
                    // cache falls back to the item's display name below.
                    var menuItem = CacheManager.Instance.MenuItems.Where(mi => mi.MenuItemId == item.MenuItemId).FirstOrDefault();
                    if (menuItem != null)
                    {
                        // Skip zero-priced items that are set to not print
                        if (!menuItem.PrintOnCheck && item.Price == decimal.Zero) continue;
                        orderedItem.Name = menuItem.Name;
                    }
                    else
                    {
                        orderedItem.Name = item.DisplayName;
                    }
                    // The sentinel is compared by exact text against check.GuestName, so a check
                    // storing any other placeholder is treated as a real guest name.
                    const string NO_GUEST_NAME = "-- NO GUEST NAME --";

                    orderedItem.DisplayName = item.DisplayName;
                    orderedItem.UnitPrice = item.Price;
                    orderedItem.Quantity = item.Quantity;
                    orderedItem.Tax = item.Tax;

                    // Set whether the item is take away item or not
                    orderedItem.IsTakeAway = item.OrderType == DAL.DTO.OrderType.ToGo;

                    // Starts from the sentinel so an item printed on an unnamed check with no
                    // guest name of its own still shows the placeholder.
                    string name = NO_GUEST_NAME;
                    if (check.GuestName == NO_GUEST_NAME)
                    {
                        if (!String.IsNullOrEmpty(item.GuestName))
                        {
                            name = item.GuestName;
                        }
                    }
                    else
                    {
                        // Joins check and item guest names, e.g. "Smith" and "Seat 2" give "Smith:
                        // Seat 2", or just "Smith" when the item has no guest name.
                        name = String.Format("{0}{1}{2}", check.GuestName, ((String.IsNullOrEmpty(item.GuestName)) ? "" : ": "), item.GuestName);
                    }
                    orderedItem.GuestName = name;

                    // keep track of the serving options if any
                    if (item.ServingOptions != null && item.ServingOptions.Count > 0)
                    {
                        // Serving options become child OrderedItems that carry only a name, with
                        // no price or quantity.
                        foreach (OrderItemServingOption service in item.ServingOptions)
                        {
                            OrderedItem s = new OrderedItem()
                            {
                                Name = service.Name
                            };
                            orderedItem.ServingOptions.Add(s);
                        }
                    }

                    // keep track of the components
                    if (item.Components != null)
                    {
                        // Each component prints as one unit at its own price, whatever its
                        // quantity on the order.
                        foreach (OrderItemComponent comp in item.Components)
                        {
                            OrderedItem c = new OrderedItem();
                            // Falls back to a database lookup only when the component arrived
                            // without a name; an unknown id gives an empty name.
                            if (!String.IsNullOrEmpty(comp.Name))
                            {
                                c.Name = comp.Name;
                            }
                            else
                            {
                                c.Name = GetComponentName(compDal, comp.ComponentId);
                            }
                            c.UnitPrice = comp.Price;
                            c.Quantity = 1;

                            // keep track of the serving options for the component
                            if (comp.MenuItemComponentServingOptions.Count > 0)
                            {
                                foreach (OrderItemServingOption servicecom in comp.MenuItemComponentServingOptions)
                                {
                                    OrderedItem s = new OrderedItem()
                                    {
                                        Name = servicecom.Name
                                    };
                                    c.ServingOptions.Add(s);
                                }
                            }
                            // add the component to the list of components
                            orderedItem.Components.Add(c);
                        }
                    }

                    // keep track of adjustments to the item
                    if (item.OrderItemAdjustments != null && item.OrderItemAdjustments.Count > 0)
                    {
                        item.OrderItemAdjustments.TrimExcess();
                        // Adjustments stays as OrderedItem left it unless the item has at least
                        // one adjustment.
                        orderedItem.Adjustments = new List<OrderedItem>();
                        foreach (DAL.DTO.OrderAdjustment adjustment in item.OrderItemAdjustments)
                        {
                            // Adjustments without a reason description are dropped from the
                            // receipt, though their amount is still part of the item.
                            if (!(string.IsNullOrEmpty(adjustment.AdjustmentReasonDescription)))
                            {
                                OrderedItem di = new OrderedItem();
                                di.Name = adjustment.AdjustmentReasonDescription;
                                // Negated so an adjustment prints as a deduction, e.g. an applied
                                // amount of 2.50 prints as -2.50.
                                di.UnitPrice = -adjustment.ExtendedAppliedAdjustmentAmount;
                                di.Quantity = 1;
                                orderedItem.Adjustments.Add(di);
                            }
                        }
                    }

                    // keep track of the gift card transactions
                    if (item.GiftCardTransaction != null && item.GiftCardTransaction.GiftCardInfo != null)
                    {
                        orderedItem.GiftCardTransaction = new List<OrderedItem>();

                        OrderedItem gct = new OrderedItem();
                        // Keeps only the part of the card number before the first '='; a number
                        // with no '=' prints whole.
                        var cardNumber = item.GiftCardTransaction.GiftCardInfo.CardNumber.Split('=')[0];
                        gct.Name = string.Format("Card #: {0}", cardNumber);
                        orderedItem.GiftCardTransaction.Add(gct);

                        gct = new OrderedItem();
                        // The "c" format uses the current culture's currency symbol and decimals.
                        gct.Name = string.Format("Balance: {0}", item.GiftCardTransaction.GiftCardInfo.Balance.ToString("c"));
                        orderedItem.GiftCardTransaction.Add(gct);

                        // Gift card balance receipt doesn't include a transaction number (no transaction performed)
                        if (receiptFormat != GuestReceiptFormat.GiftCardBalance)
                        {
                            gct = new OrderedItem();
                            gct.Name = string.Format("Trans #: {0}", item.GiftCardTransaction.TransactionNumber);
                            orderedItem.GiftCardTransaction.Add(gct);
                        }
                    }

                    //Assign values of ordered item and add to the list
                    orderedItems.Add(orderedItem);
                }
            }
            // Items are returned in the check's order; skipped zero-priced items leave no gap.
            return orderedItems;
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <param name="compDal">The comp dal.</param>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        protected static string GetComponentName(ComponentDal compDal, Guid id)
        {
            // An unknown component id yields an empty string, never null, unless the stored name
            // is null.
            string str = String.Empty;
            var comp = compDal.SelectRecordById(id);
            if (comp != null)
            {
                str = comp.Name;
            }

            return str;
        }

    }
}
