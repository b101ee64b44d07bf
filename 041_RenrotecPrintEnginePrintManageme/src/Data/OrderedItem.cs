using System;
using System.Collections.Generic;

namespace Renrotec.PrintEngine.PrintManagement.Data
{
    /// <summary>
    /// A line on a receipt; components, adjustments and serving options are nested OrderedItems.
    /// </summary>
    [Serializable]
    public class OrderedItem
    {
        private List<OrderedItem> components = new List<OrderedItem>();
        private List<OrderedItem> adjustments = new List<OrderedItem>();
        private List<OrderedItem> servingOptions = new List<OrderedItem>();

        /// <summary>
        /// The getter recreates the list when it is null, so callers can always call Add.
        /// </summary>
        public List<OrderedItem> Components
        {
            get
            {
                if (components == null)
                    components = new List<OrderedItem>();
                return components;
            }
            set
            {
                components = value;
            }
        }

        /// <summary>
        /// Auto-property: the adjustments field is never used, so this starts out null.
        /// </summary>
        public List<OrderedItem> Adjustments
        {
            get;
            set;
        }

        public List<OrderedItem> ServingOptions
        {
            get
            {
                return servingOptions;
            }
            set
            {
                servingOptions = value;
            }
        }

        public string Name
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public decimal Quantity
        {
            get;
            set;
        }

        public decimal UnitPrice
        {
            get;
            set;
        }

        /// <summary>
        /// Derived as Quantity times UnitPrice, e.g. 2 × 3.50 = 7.00. The setter discards its
        /// value.
        /// </summary>
        public decimal ExtendedPrice
        {
            get
            {
                return Quantity * UnitPrice;
            }
            set
            {

            }
        }

        public decimal Tax
        {
            get;
            set;
        }

        public bool IsTakeAway
        {
            get;
            set;
        }

        public string GuestName
        {
            get;
            set;
        }
       public List<OrderedItem> GiftCardTransaction
        {
            get;
            set;
        }

    }
}
