using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.DataCards.CreditCards;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using log4net;
using Renrotec.DAL.DTO.Configuration;
using static Renrotec.PrintEngine.PrintManagement.ReceiptPrinter.ReceiptDocument;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using Renrotec.SessionManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// Receipt data for a guest check: check totals plus any suspense items, with applied payments,
    /// tips, footer, marketing messages, restaurant and table location. Every Create overload
    /// stamps PrintTime with local DateTime.Now.
    /// </summary>
    [Serializable]
    public class GuestReceiptData : ReceiptData
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public Receipt ReceiptData { get; set; }
        public List<Renrotec.DAL.DTO.Payments.Payment> PaymentListData { get; set; }

        public DateTime? PickupTime { get; set; }

        /// <summary>
        /// Sum of suspense item extended prices (quantity times unit price), or 0 when no suspense
        /// list was set. The setter discards its value, so assignments have no effect.
        /// </summary>
        public decimal SuspensePrice
        {
            get
            {
                decimal Retorno = 0;
                if (SuspenseItemList != null)
                {
                    Retorno = SuspenseItemList.Sum(sp => sp.ExtendedPrice);
                }

                return Retorno;
            }
            set
            {

            }
        }

        /// <summary>
        /// Sum of suspense item taxes, 0 when there is no suspense list. The setter discards its
        /// value.
        /// </summary>
        public decimal SuspenseTax
        {
            get
            {
                decimal Retorno = 0;
                if (SuspenseItemList != null)
                {
                    Retorno = SuspenseItemList.Sum(sp => sp.Tax);
                }

                return Retorno;
            }
            set
            {

            }
        }

        /// <summary>
        /// Check item subtotal before discounts plus the suspense price. CheckData must be set, or
        /// reading this throws. The setter discards its value.
        /// </summary>
        public decimal PreDiscountSubtotal
        {
            get
            {
                return this.CheckData.ExtendedItemSubTotal + SuspensePrice;
            }
            set
            {

            }
        }

        /// <summary>
        /// Check subtotal after discounts plus the suspense price; suspense items add to both
        /// subtotals the same way.
        /// </summary>
        public decimal PostDiscountSubtotal
        {
            get
            {
                return this.CheckData.ExtendedSubTotal + SuspensePrice;
            }
            set
            {

            }
        }

        /// <summary>
        /// Check tax plus suspense tax, e.g. 2.10 + 0.40 = 2.50.
        /// </summary>
        public decimal TotalTax
        {
            get
            {
                return this.CheckData.TaxTotal + SuspenseTax;
            }
            set
            {

            }
        }

        /// <summary>
        /// Check total plus suspense price and tax, e.g. 25.00 + (4.00 + 0.40) = 29.40. TotalPaid
        /// set in Create uses only CheckData.Total plus tips, so it leaves suspense amounts out.
        /// </summary>
        public decimal Total
        {
            get
            {
                return this.CheckData.Total + (SuspensePrice + SuspenseTax);
            }
            set
            {

            }
        }

        public GuestReceiptData() : base()
        {
            this.ReceiptFormat = GuestReceiptFormat.Standard;
        }

        /// <summary>
        /// CheckData is never assigned here; the items argument is used as the ordered item list.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, List<OrderedItem> items)
        {
            if (deviceId == Guid.Empty)
            {
                // An empty Guid is rejected with ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException("deviceId");
            }

            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFooter = GetReceiptText("ReceiptFooter");
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings();
            data.LocationData = RetrieveLocation(deviceId);
            data.Servers = RetrieveServerInfo();
            data.OrderedItemList = items;

            return data;
        }

        public static GuestReceiptData Create(Guid deviceId, Guid checkId)
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException("deviceId");
            }

            if (checkId == Guid.Empty)
            {
                throw new ArgumentNullException("checkId");
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFooter = GetReceiptText("ReceiptFooter");
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings();
            data.LocationData = RetrieveLocation(deviceId);
            data.Servers = RetrieveServerInfo();
            data.CheckData = RetrieveCheck(deviceId, checkId);

            // RetrieveCheck yields whatever CustomerCheck.Create returns when there is no session
            // or check; when that is null, items, payments and tips stay unset.
            if (data.CheckData != null)
            {
                data.OrderedItemList = ExtractOrderedItems(data.CheckData, data.ReceiptFormat);
                data.PaymentListData = RetrieveCheckPayments(data.CheckData);

                // Tips and TotalPaid are only set when at least one closed payment qualifies;
                // otherwise they keep their defaults.
                if (data.PaymentListData.Any())
                {
                    data.TipAmount = data.PaymentListData.Sum(p => p.TipAmount);

                    // TotalPaid is the check total plus all tips, not the sum of payment amounts.
                    data.TotalPaid = data.CheckData.Total + data.TipAmount;
                }
            }

            return data;
        }

        /// <summary>
        /// Replaces the server list with just the given server, even when server is null.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, Guid checkId, ServerInfo server)
        {
            GuestReceiptData data = Create(deviceId, checkId);
            data.Servers = new List<ServerInfo>() { server };

            return data;
        }

        public static GuestReceiptData Create(Guid deviceId, Receipt receipt)
        {
            // One ArgumentNullException without a parameter name covers both the device id and the
            // receipt.
            if (deviceId == Guid.Empty || receipt == null)
            {
                throw new ArgumentNullException();
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFooter = GetReceiptText("ReceiptFooter");
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings();
            data.ReceiptData = receipt;
            data.LocationData = RetrieveLocation(deviceId);
            data.Servers = RetrieveServerInfo();
            data.CheckData = RetrieveCheck(deviceId, receipt.CheckId);

            if (data.CheckData != null)
            {
                data.OrderedItemList = ExtractOrderedItems(data.CheckData, data.ReceiptFormat);
                data.PaymentListData = RetrieveCheckPayments(data.CheckData);

                if (data.PaymentListData.Any())
                {
                    data.TipAmount = data.PaymentListData.Sum(p => p.TipAmount);

                    data.TotalPaid = data.CheckData.Total + data.TipAmount;
                }
            }

            return data;
        }

        public static GuestReceiptData Create(Guid deviceId, Receipt receipt, ServerInfo server)
        {
            GuestReceiptData data = Create(deviceId, receipt);
            // A null server keeps the list from RetrieveServerInfo.
            if (server != null)
            {
                data.Servers = new List<ServerInfo>() { server };
            }

            return data;
        }

        /// <summary>
        /// Takes the check directly instead of looking it up from the session. No location is
        /// loaded here, so LocationData stays unset. A null check is passed straight to
        /// CustomerCheck.Create.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, Receipt receipt, DAL.DTO.Payments.Check check, IList<DAL.DTO.OrderItems.OrderItem> suspenseItems)
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException("deviceId");
            }

            if (receipt == null)
            {
                throw new ArgumentNullException("receipt");
            }

            if (suspenseItems == null)
            {
                throw new ArgumentNullException("suspenseItems");
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFooter = GetReceiptText("ReceiptFooter");
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings();
            data.ReceiptData = receipt;
            data.Servers = RetrieveServerInfo();

            // An empty suspense list leaves SuspenseItemList unset; the suspense totals then
            // return 0.
            if(suspenseItems.Any())
            {
                data.SuspenseItemList = CopyRenrotecOrderItems(suspenseItems);
            }
            else
            {
                Log.DebugFormat("suspenseItems has 0 items");
            }
            

            Log.DebugFormat("Getting CheckData via CustomerCheck.Create(check)");
            data.CheckData = CustomerCheck.Create(check);

            if (data.CheckData != null)
            {
                data.OrderedItemList = ExtractOrderedItems(data.CheckData, data.ReceiptFormat);
                data.PaymentListData = RetrieveCheckPayments(data.CheckData);

                if (data.PaymentListData.Any())
                {
                    data.TipAmount = data.PaymentListData.Sum(p => p.TipAmount);

                    data.TotalPaid = data.CheckData.Total + data.TipAmount;
                }
            }
            else
            {
                Log.DebugFormat("data.CheckData is null");
            }

            return data;
        }

        /// <summary>
        /// Standard-format overload; failures are logged and then rethrown.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, Receipt receipt, Check check, Location location, IList<DAL.DTO.OrderItems.OrderItem> suspenseItems)
        {

            try
            {
                return Create(deviceId, receipt, check, location, suspenseItems, GuestReceiptFormat.Standard);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

        }

        /// <summary>
        /// Only this overload sets a non-standard format. It must be set before the footer and item
        /// extraction, because both depend on it.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, Receipt receipt, DAL.DTO.Payments.Check check, DAL.DTO.Configuration.Location location, IList<DAL.DTO.OrderItems.OrderItem> suspenseItems, GuestReceiptFormat receiptFormat)
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException("deviceId");
            }

            if (receipt == null)
            {
                throw new ArgumentNullException("receipt");
            }

            if (location == null)
            {
                throw new ArgumentNullException("location");
            }

            if (suspenseItems == null)
            {
                throw new ArgumentNullException("suspenseItems");
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFormat = receiptFormat;
            data.ReceiptFooter = GetFooterByReceiptFormat(receiptFormat);
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings();
            data.ReceiptData = receipt;
            data.LocationData = TableLocation.Create(location);
            data.Servers = RetrieveServerInfo();

            if (suspenseItems.Any())
            {
                data.SuspenseItemList = CopyRenrotecOrderItems(suspenseItems);
            }
            else
            {
                Log.DebugFormat("suspenseItems has 0 items");
            }


            Log.DebugFormat("Getting CheckData via CustomerCheck.Create(check)");
            data.CheckData = CustomerCheck.Create(check);

            if (data.CheckData != null)
            {
                data.OrderedItemList = ExtractOrderedItems(data.CheckData, data.ReceiptFormat);
                data.PaymentListData = RetrieveCheckPayments(data.CheckData);

                if (data.PaymentListData.Any())
                {
                    data.TipAmount = data.PaymentListData.Sum(p => p.TipAmount);

                    data.TotalPaid = data.CheckData.Total + data.TipAmount;
                }

                // This reads the check argument directly, so it relies on CustomerCheck.Create
                // giving null whenever check is null.
                if (check.PickupTime.HasValue)
                    data.PickupTime = check.PickupTime.Value;
            }
            else
            {
                Log.DebugFormat("data.CheckData is null");
            }

            return data;
        }

        /// <summary>
        /// Uses the configured server site id to load restaurant info.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, DAL.DTO.Payments.Check check, Location location, List<DAL.DTO.OrderItems.OrderItem> suspenseItems, bool onlineOrder = false)
        {
            return Create(deviceId, ApplicationSettings.ServerSite.SiteId, check, location, suspenseItems, onlineOrder);
        }

        /// <summary>
        /// The check's guest name is always overwritten, with the placeholder text when no name is
        /// passed. The receipt argument is not taken, so ReceiptData stays null.
        /// </summary>
        public static GuestReceiptData Create(Guid deviceId, Guid siteId, DAL.DTO.Payments.Check check, DAL.DTO.Configuration.Location location, List<DAL.DTO.OrderItems.OrderItem> suspenseItems, bool onlineOrder, string sessionGuestName = "-- NO GUEST NAME --")
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException("deviceId");
            }
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (suspenseItems == null)
            {
                throw new ArgumentNullException("suspenseItems");
            }

            GuestReceiptData data = new GuestReceiptData();
            data.ReceiptFooter = GetReceiptText("ReceiptFooter");
            data.CardHolderPayAgreement = GetReceiptText("CardHolderPayAgreement");
            data.MarketingMessages = ReadMarketingMessagesFromConfig();
            data.PrintTime = DateTime.Now;
            data.Restaurant = RestaurantInfo.LoadFromSettings(siteId);
            data.LocationData = TableLocation.Create(location);
            data.Servers = RetrieveServerInfo();

            if (suspenseItems.Any())
            {
                data.SuspenseItemList = CopyRenrotecOrderItems(suspenseItems);
            }

            data.CheckData = CustomerCheck.Create(check);

            if (data.CheckData != null)
            {
                // GuestName is set before items are extracted from the check.
                data.CheckData.GuestName = sessionGuestName;
                data.OrderedItemList = ExtractOrderedItems(data.CheckData, data.ReceiptFormat);
                data.PaymentListData = RetrieveCheckPayments(data.CheckData);

                if (data.PaymentListData.Any())
                {
                    data.TipAmount = data.PaymentListData.Sum(p => p.TipAmount);

                    data.TotalPaid = data.CheckData.Total + data.TipAmount;
                }
            }

            return data;
        }


        #region PRIVATE

        #region Static Functions
        /// <summary>
        /// GiftCard format uses its own footer setting; every other format uses the standard
        /// footer.
        /// </summary>
        private static string GetFooterByReceiptFormat(GuestReceiptFormat format)
        {
            string footer = string.Empty;

            if (format == GuestReceiptFormat.GiftCard)
            {
                footer = GetReceiptText("GiftCardReceiptFooter");
            }
            else
            {
                footer = GetReceiptText("ReceiptFooter");
            }

            return footer;
        }

        /// <summary>
        /// A missing setting or one with an empty value gives an empty string, never null.
        /// </summary>
        private static string GetReceiptText(string name)
        {
            string receiptText = string.Empty;
            Setting fsSetting = Renrotec.Common.Utils.SystemSettings.Instance.GetSetting("Receipt", name);
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                receiptText = fsSetting.Value;
            }
            return receiptText;
        }

        /// <summary>
        /// Each message is prefixed with its slot digit: 0 for the account message, 1 to 4 for the
        /// numbered ones. Slots left unset or empty are skipped, so the list can have gaps or be
        /// empty.
        /// </summary>
        private static List<string> ReadMarketingMessagesFromConfig()
        {
            List<string> messages = new List<string>();

            Setting fsSetting = Renrotec.Common.Utils.SystemSettings.Instance.GetSetting("Receipt", "AccountMarketingMessage");
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                messages.Add("0" + fsSetting.Value);
            }

            fsSetting = Common.Utils.SystemSettings.Instance.GetSetting("Receipt", "MarketingMessage1");
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                messages.Add("1" + fsSetting.Value);
            }

            fsSetting = Common.Utils.SystemSettings.Instance.GetSetting("Receipt", "MarketingMessage2");
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                messages.Add("2" + fsSetting.Value);
            }

            fsSetting = Common.Utils.SystemSettings.Instance.GetSetting("Receipt", "MarketingMessage3");
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                messages.Add("3" + fsSetting.Value);
            }

            fsSetting = Common.Utils.SystemSettings.Instance.GetSetting("Receipt", "MarketingMessage4");
            if ((fsSetting != null) && (!string.IsNullOrEmpty(fsSetting.Value)))
            {
                messages.Add("4" + fsSetting.Value);
            }

            return messages;
        }

        /// <summary>
        /// Always returns null, so Servers is null unless an overload sets a server explicitly.
        /// </summary>
        private static List<ServerInfo> RetrieveServerInfo()
        {
            return null;
        }

        /// <summary>
        /// When the device has no session, a null check is passed to CustomerCheck.Create.
        /// </summary>
        private static CustomerCheck RetrieveCheck(Guid deviceId, Guid checkId)
        {
            ISessionManager sessionManager = SessionManagement.SessionManager.CreateInstance();

            UserSession session = sessionManager.GetUserSessionByDeviceId(deviceId);

            DAL.DTO.Payments.Check check = null;
            if (session != null)
            {
                check = session.GetCheckById(checkId);
            }

            return CustomerCheck.Create(check);
        }

        /// <summary>
        /// Keeps only closed payments, except refunds whose transaction requires a retry.
        /// </summary>
        private static List<DAL.DTO.Payments.Payment> RetrieveCheckPayments(DAL.DTO.Payments.Check check)
        {
            List<DAL.DTO.Payments.Payment> list = new List<DAL.DTO.Payments.Payment>();

            // AppliedPayments is enumerated directly; a null collection throws.
            foreach (DAL.DTO.Payments.Payment p in check.AppliedPayments)
            {
                if (p.PaymentStatus == DAL.DTO.Payments.AuthorizationStatus.Closed)
                {
                    if ((p.TransactionType != DAL.DTO.Payments.TransactionType.TransactionRefund) || (p.TransactionStatus != DAL.DTO.Payments.TransactionState.TransactionRequiresRetry))
                    {
                        list.Add(p);
                    }
                }
            }

            return list;
        }

        private static List<OrderedItem> CopyRenrotecOrderItems(IEnumerable<DAL.DTO.OrderItems.OrderItem> items)
        {
            ComponentDal comp = new ComponentDal();

            List<OrderedItem> copyItems = new List<OrderedItem>();

            foreach (DAL.DTO.OrderItems.OrderItem oi in items)
            {
                OrderedItem item = new OrderedItem();

                // The menu item comes from the cache; if its id is missing there, mi is null and
                // the next line throws.
                MenuItem mi = Renrotec.CacheManagement.CacheManager.Instance.MenuItems.Where(x => x.MenuItemId == oi.MenuItemId).FirstOrDefault();

                // Zero-priced items are skipped unless their menu item is marked to print on
                // check.
                if (mi.PrintOnCheck || oi.Price != 0)
                {

                    item.Name = mi.Name;
                    item.DisplayName = oi.DisplayName;
                    // Quantity is always 1, so ExtendedPrice equals the item's price.
                    item.Quantity = 1;
                    item.UnitPrice = oi.Price;
                    item.Tax = oi.Tax;

                    if (oi.Components != null)
                    {
                        foreach (var c in oi.Components)
                        {
                            OrderedItem cm = new OrderedItem();

                            // The component name stored on the order item is used first; the
                            // component lookup only runs when that name is empty.
                            if (!string.IsNullOrEmpty(c.Name))
                            {
                                cm.Name = c.Name;
                            }
                            else
                            {
                                cm.Name = GetComponentName(comp, c.ComponentId);
                            }

                            cm.UnitPrice = c.Price;
                            cm.Quantity = 1;
                            item.Components.Add(cm);
                        }
                    }

                    copyItems.Add(item);
                }
            }

            return copyItems;
        }

        private static TableLocation RetrieveLocation(Guid deviceId)
        {
            Guid locationId = ((ISessionManager)SessionManagement.SessionManager.CreateInstance()).GetLocationByDevice(deviceId);

            // A device with no location in the session or the database throws
            // NullReferenceException, which aborts the whole receipt build.
            if (locationId == Guid.Empty)
            {
                Log.ErrorFormat("Location not found for device from the session");
                throw new NullReferenceException("Location not found for device");
            }

            ConfigurationManager configManager = new ConfigurationManager();
            Location location = configManager.GetLocationById(locationId);

            if (location == null)
            {
                Log.ErrorFormat("Location could not be loaded from database");
                throw new NullReferenceException("Location could not be loaded from database");
            }

            return TableLocation.Create(location);
        }
        #endregion

        #endregion

    }
}
