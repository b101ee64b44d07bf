/*
 * Describes one serving option with a display order, an optional percentage change to the menu
 * item's total price, an active flag, its category key and prep details.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [Serializable]
    [DataContract]
    public class ServingOption : Entity
    {
        public ServingOption()
        {
        }

        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public double? ChangeMenuItemTotalPriceByPct { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// ServingOptionCategoryId, ExternalCode and the prep fields have no DataMember, so they
        /// are left out of DataContract serialization.
        /// </summary>
        public Guid ServingOptionCategoryId { get; set; }
        public int? ExternalCode { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }
    }
}
