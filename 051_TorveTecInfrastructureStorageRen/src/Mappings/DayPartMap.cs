/*
 * Maps DayPart to the DayParts table, keyed on DayPartId. Name and Description must be non-null.
 * The other columns, covering start and end times and dates, DOW and a layer number, only get
 * explicit names.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class DayPartMap : EntityTypeConfiguration<DayPart>
    {
        public DayPartMap()
        {
            // Primary Key
            HasKey(t => t.DayPartId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired();
            this.Property(t => t.Description)
                .IsRequired();

            // Table & Column Mappings
            ToTable("DayParts");
            Property(t => t.DayPartId).HasColumnName("DayPartId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            // No rule here links EndTime to StartTime or EndDate to StartDate, so the mapping
            // itself does not reject a range that ends before it starts.
            Property(t => t.StartTime).HasColumnName("StartTime");
            Property(t => t.EndTime).HasColumnName("EndTime");
            Property(t => t.StartDate).HasColumnName("StartDate");
            Property(t => t.EndDate).HasColumnName("EndDate");
            Property(t => t.DOW).HasColumnName("DOW");
            Property(t => t.DayPartLayerNumber).HasColumnName("DayPartLayerNumber");
        }
    }
}
