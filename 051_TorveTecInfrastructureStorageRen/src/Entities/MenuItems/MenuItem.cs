/*
 * Describes one menu item: its name, an optional date range, the IsBYO, refill and age
 * verification flags, display order and placements, sales category, prep details, an optional type
 * key, a background color, and taxable and prepared flags.
 */
using System;
using System.Data.Entity.ModelConfiguration;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [Serializable]
    [DataContract]
    public class MenuItem : Entity
    {
        public MenuItem()
        {
        }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// StartDate, EndDate, ExternalCode, SalesCategoryId and the prep fields carry no
        /// DataMember, so DataContract serialization leaves them out. Serializable still includes
        /// them for binary serialization, which writes every field.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        [DataMember]
        public bool IsBYO { get; set; }

        [DataMember]
        public bool IsRefillable { get; set; }

        [DataMember]
        public int DisplayOrder { get; set; }

        [DataMember]
        public bool AgeVerificationRequired { get; set; }

        public int? ExternalCode { get; set; }

        [DataMember]
        public int NumberOfPlacements { get; set; }

        public Guid SalesCategoryId { get; set; }
        public string PrepDescription { get; set; }
        public int? PrepType { get; set; }

        [DataMember]
        public bool AllowSaveToFavorite { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        /// <summary>
        /// Nullable, unlike SalesCategoryId, so a menu item may hold no type key.
        /// </summary>
        [DataMember]
        public Guid? MenuItemTypeId { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public bool IsTaxable { get; set; }

        [DataMember]
        public bool IsPrepared { get; set; }
    }
}
