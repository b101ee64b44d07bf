/*
 * Maps AreaDayPartMenu to the AreaDayPartMenus table, keyed on AreaDayPartMenuId, with columns for
 * an area id, a day part id, a menu id and a menu display order. No relationships or required
 * rules are set here, so each column's nullability follows the property's declared type.
 */
using System.Data.Entity.ModelConfiguration;

using TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class AreaDayPartMenuMap : EntityTypeConfiguration<AreaDayPartMenu>
    {
        public AreaDayPartMenuMap()
        {
            // Primary Key
            HasKey(t => t.AreaDayPartMenuId);

            // Table & Column Mappings
            ToTable("AreaDayPartMenus");
            Property(t => t.AreaDayPartMenuId).HasColumnName("AreaDayPartMenuId");
            Property(t => t.DayPartId).HasColumnName("DayPartId");
            Property(t => t.MenuId).HasColumnName("MenuId");
            Property(t => t.AreaId).HasColumnName("AreaId");
            Property(t => t.MenuDisplayOrder).HasColumnName("MenuDisplayOrder");
        }
    }
}
