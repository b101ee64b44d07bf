/*
 * Maps Course to the Courses table, keyed on CourseId, with a SortOrder column and length limits
 * on both text fields.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class CourseMap : EntityTypeConfiguration<Course>
    {
        public CourseMap()
        {
            // Primary Key
            HasKey(t => t.CourseId);

            // Properties
            this.Property(t => t.Name)
                .IsRequired()
                .HasMaxLength(100);

            // Description is limited to 200 characters but is not required, so null is stored as a
            // null column value.
            this.Property(t => t.Description)
                .HasMaxLength(200);

            // Table & Column Mappings
            ToTable("Courses");
            Property(t => t.CourseId).HasColumnName("CourseId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.SortOrder).HasColumnName("SortOrder");
        }
    }
}
