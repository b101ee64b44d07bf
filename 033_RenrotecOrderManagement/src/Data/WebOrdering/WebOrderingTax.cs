/*
 * Describes one tax: its internal and display names, rate, display order and display flag, and the
 * menu ids it can apply to.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{

    [Serializable]
    [DataContract]
    public class WebOrderingTax
    {
        [DataMember]
        public Guid TaxId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool DisplaySeparately { get; set; }
        
        [DataMember]
        public decimal TaxRate { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// A null or empty array means no eligible menus are listed.
        /// </summary>
        [DataMember]
        public Guid[] EligibleMenuIds { get; set; }
    }
}
