/*
 * Maps the ApplicationMessage entity to the ApplicationMessages table, making Code, Message,
 * Locale, Description and ShortMessage required and limiting ShortMessage to 50 characters.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ApplicationMessageMap : EntityTypeConfiguration<ApplicationMessage>
    {
        public ApplicationMessageMap()
        {
            //Primary key
            HasKey(t => t.ApplicationMessageId);
            Property(t => t.Code).IsRequired();
            Property(t => t.Message).IsRequired();
            Property(t => t.Locale).IsRequired();
            Property(t => t.Description).IsRequired();
            Property(t => t.ShortMessage).IsRequired().HasMaxLength(50);


            //Table & Column Mapping
            ToTable("ApplicationMessages");
            Property(t => t.ApplicationMessageId).HasColumnName("ApplicationMessageId");
            Property(t => t.Code).HasColumnName("Code");
            Property(t => t.Message).HasColumnName("Message");
            Property(t => t.Locale).HasColumnName("Locale");
            Property(t => t.Description).HasColumnName("Description");
            // The MessageTypeId property is stored in a column named MessageType_MessageTypeId
            // rather than one matching its own name, so raw SQL and schema changes must use that
            // column name.
            Property(t => t.MessageTypeId).HasColumnName("MessageType_MessageTypeId");
            Property(t => t.ShortMessage).HasColumnName("ShortMessage");
        }

    }
}
