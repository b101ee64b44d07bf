/*
 * Maps the Function entity onto the Functions table, keyed by FunctionId, with Name and
 * Description required; FunctionCode gets no constraint and keeps convention defaults.
 */
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class FunctionMap : EntityTypeConfiguration<Function>
    {
        public FunctionMap()
        {
            HasKey(t => t.FunctionId);

            Property(t => t.Name)
                .IsRequired();

            Property(t => t.Description)
                .IsRequired();

            ToTable("Functions");
            // These explicit column names keep the schema fixed even if a property is renamed, as
            // long as the string here is left unchanged.
            Property(t => t.FunctionId).HasColumnName("FunctionId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.FunctionCode).HasColumnName("FunctionCode");
        }
    }
}
