/*
 * Entity row for one adjustment reason, mapped through column attributes to ntext and numeric
 * columns. AdjustmentTypeID is required and matches the AdjustmentType navigation, while the two
 * collections hold its menu item and category links. The navigation properties are virtual so
 * related rows can be loaded on demand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Price adjustment reason (discount, comp, void, tax exempt) of one adjustment type, with the menu items it excludes and the categories it includes.
    /// </summary>
    public class AdjustmentReason
    {
        public AdjustmentReason()
        {
            // Both link collections start as empty sets, so items or categories can be added to a
            // new reason before it is saved, with no null check.
            this.MenuItems = new HashSet<MenuItem>();
            this.MenuItemCategories = new HashSet<MenuItemCategory>();
        }

        public System.Guid AdjustmentReasonID { get; set; }
        [Column(TypeName = "ntext")]
        public string Description { get; set; }
        public System.Guid AdjustmentTypeID { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> DefaultAmount { get; set; }
        public bool IsPercentage { get; set; }
        public bool ItemApplicable { get; set; }
        public bool CheckApplicable { get; set; }
        public bool AllowUserDefinableAmount { get; set; }
        public bool IsTaxable { get; set; }
        public Nullable<bool> IncludeItemsInGrossSales { get; set; }
        public Nullable<System.Guid> AccountId { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        public bool IsProgramAdjustment { get; set; }
        public bool IsSystemGenerated { get; set; }
        /// <summary>
        /// Barcode is stored as ntext, which SQL Server cannot compare with =, so a barcode lookup
        /// written in SQL needs a cast to nvarchar.
        /// </summary>
        [Column(TypeName = "ntext")]
        public string Barcode { get; set; }
        /// <summary>
        /// Start and end are each nullable, so either bound of the window may be absent.
        /// </summary>
        public Nullable<System.DateTime> StartDateTime { get; set; }
        public Nullable<System.DateTime> EndDateTime { get; set; }
        public bool AllowDiscountUsedMultipleTimes { get; set; }
        public bool Alert { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> DollarThreshold { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> PercentageThreshold { get; set; }
        public bool AlwaysApplyToAllEligibleItems { get; set; }
        public int Memo { get; set; }
        public bool IsExclusive { get; set; }
        [Column(TypeName = "numeric")]
        public Nullable<decimal> MinSpend { get; set; }
        public virtual AdjustmentType AdjustmentType { get; set; }
        public virtual ICollection<MenuItem> MenuItems { get; set; }
        public virtual ICollection<MenuItemCategory> MenuItemCategories { get; set; }
    }
}
