/*
 * Configures how the AdjustmentReason entity maps onto the AdjustmentReasons table through the
 * Entity Framework fluent API: the constructor declares AdjustmentReasonID as the key, marks
 * Description as required, then names the table and one column for each mapped property. Entity
 * Framework reads this when it builds the model, so a changed name here must match the real
 * schema.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AdjustmentReasonMap : EntityTypeConfiguration<AdjustmentReason>
    {
        public AdjustmentReasonMap()
        {
            //Primary key
            HasKey(t => t.AdjustmentReasonID);
            // Required makes Description a non-nullable column, and a save with a null Description
            // fails validation; no maximum length is set, so the width follows the provider
            // default.
            Property(t => t.Description).IsRequired();


            //Table & Column Mapping
            ToTable("AdjustmentReasons");
            Property(t => t.AdjustmentReasonID).HasColumnName("AdjustmentReasonID");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.AdjustmentTypeID).HasColumnName("AdjustmentTypeID");
            Property(t => t.DefaultAmount).HasColumnName("DefaultAmount");
            Property(t => t.IsPercentage).HasColumnName("IsPercentage");
            Property(t => t.ItemApplicable).HasColumnName("ItemApplicable");
            Property(t => t.CheckApplicable).HasColumnName("CheckApplicable");
            Property(t => t.AllowUserDefinableAmount).HasColumnName("AllowUserDefinableAmount");
            Property(t => t.IsTaxable).HasColumnName("IsTaxable");
            Property(t => t.IncludeItemsInGrossSales).HasColumnName("IncludeItemsInGrossSales");
            Property(t => t.StartDateTime).HasColumnName("StartDateTime");
            Property(t => t.EndDateTime).HasColumnName("EndDateTime");
            Property(t => t.AllowDiscountUsedMultipleTimes).HasColumnName("AllowDiscountUsedMultipleTimes");
        }

    }
}
