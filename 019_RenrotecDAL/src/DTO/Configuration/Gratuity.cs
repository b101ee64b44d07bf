using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.DAL.DTO.Configuration
{
    using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
    /// <summary>
    /// For gratuity on a per check basis, NumberInPartyThreshold value should be zero
    /// For gratuity at the payment level based on number of guest in a party, set the party threshold accordingly
    /// For example, NumberInPartyThreshold = 8 means gratuity should be applied to customer that is attached to a payment and the party is greater or equeal to 8
    /// </summary>
    [DataContract]
    public class Gratuity
    {
        /// <summary>
        /// Lists start empty but neither is a DataMember, so both return null on deserialization,
        /// because the constructor is not run.
        /// </summary>
        public Gratuity()
        {
            Taxes = new List<Tax>();
            ValidAutoApplyAreas = new List<Guid>();
        }

        [DataMember]
        public Guid GratuityId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// When IsPercentage is true, Amount 18 means 18 percent; otherwise it is a fixed currency
        /// amount.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }

        [DataMember]
        public bool IsPercentage { get; set; }

        /// <summary>
        /// IsActive and IsBasedOnNetSales are not serialized and read as false after
        /// deserialization.
        /// </summary>
        public bool IsActive { get; set; }

        [DataMember]
        public bool AllowUserDefinableAmount { get; set; }

        [DataMember]
        public bool ApplyAutomatically { get; set; }

        public bool IsBasedOnNetSales { get; set; }

        /// <summary>
        /// Zero means per check; 8 applies to parties of eight or more.
        /// </summary>
        [DataMember]
        public int NumberInPartyThreshold { get; set; }

        public List<Tax> Taxes { get; set; }

        public List<Guid> ValidAutoApplyAreas { get; set; }

        /// <summary>
        /// Names 033 OrderManager's auto gratuity reads the same settings by.
        /// </summary>
        public bool IsAutoGratuity { get { return ApplyAutomatically; } }

        public List<Guid> ApplicableArea { get { return ValidAutoApplyAreas; } }

        public int GuestCountTrigger { get { return NumberInPartyThreshold; } }

        /// <summary>
        /// Lower levels come first among the auto gratuities of an area.
        /// </summary>
        [DataMember]
        public int PrecedenceLevel { get; set; }
    }
}
