/*
 * Serializable data contract for one menu item. It holds labels and descriptions, an optional
 * StartDate and EndDate window, display, preparation, tax, weighing, barcode and ordering options,
 * a required SalesCategoryId and an optional MenuItemTypeId. Every property is a DataMember with
 * no Order set, so DataContractSerializer writes them alphabetically rather than in declaration
 * order. Reordering properties does not change the XML, but renaming one does.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItems
    {
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string ButtonLabel { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// Both dates are nullable, so either end of the window can be open. A null date is written
        /// as nil rather than DateTime.MinValue.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> StartDate { get; set; }
        [DataMember]
        public Nullable<System.DateTime> EndDate { get; set; }
        [DataMember]
        public bool IsBYO { get; set; }
        [DataMember]
        public bool IsRefillable { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public bool AgeVerificationRequired { get; set; }
        [DataMember]
        public Nullable<int> ExternalCode { get; set; }
        [DataMember]
        public int NumberOfPlacements { get; set; }
        [DataMember]
        public System.Guid SalesCategoryId { get; set; }
        [DataMember]
        public string PrepDescription { get; set; }
        [DataMember]
        public Nullable<int> PrepType { get; set; }
        [DataMember]
        public bool AllowSaveToFavorite { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public Nullable<System.Guid> MenuItemTypeId { get; set; }
        [DataMember]
        public string BackgroundColor { get; set; }
        [DataMember]
        public bool IsTaxable { get; set; }
        [DataMember]
        public bool IsPrepared { get; set; }
        [DataMember]
        public bool PrintOnCheck { get; set; }
        [DataMember]
        public int RedemptionCount { get; set; }
        [DataMember]
        public bool AllowForWebOrdering { get; set; }
        /// <summary>
        /// Decimal rather than double, so a value such as 0.05 round-trips exactly through
        /// serialization.
        /// </summary>
        [DataMember]
        public decimal TareWeight { get; set; }
        [DataMember]
        public bool IsSoldByWeight { get; set; }
        [DataMember]
        public string Barcode { get; set; }
        [DataMember]
        public bool EnableSeatNumber { get; set; }
        [DataMember]
        public bool RestrictedPermissionRequired { get; set; }
        /// <summary>
        /// Also a decimal, so it can hold fractional values such as 0.5.
        /// </summary>
        [DataMember]
        public decimal CoverCount { get; set; }
        [DataMember]
        public bool GuestModificationCheckboxView { get; set; }
        [DataMember]
        public bool IsSystemGenerated { get; set; }
        /// <summary>
        /// A single string rather than a list; any structure inside it is left to its readers.
        /// </summary>
        [DataMember]
        public string ExternalTaxCodes { get; set; }
    }
}
