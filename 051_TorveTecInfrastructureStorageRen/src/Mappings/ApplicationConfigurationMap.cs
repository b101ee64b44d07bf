/*
 * Maps the ApplicationConfiguration entity onto the ApplicationConfigurations table, declaring its
 * key, which strings are required or length-limited, and an explicit column name for each
 * property. The mapped values cover password policy flags, card-number patterns, payment and gift
 * card limits and a default tax rate, each held as a plain column on one row per configuration.
 */
using System.Data.Entity.ModelConfiguration;
using TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration;

namespace TorveTec.Infrastructure.Storage.Renrotec.Mappings
{
    public class ApplicationConfigurationMap : EntityTypeConfiguration<ApplicationConfiguration>
    {
        public ApplicationConfigurationMap()
        {
            //Primary key
            HasKey(t => t.ApplicationConfigurationId);
            // Name and Version become non-nullable columns; Description gets no such rule here and
            // keeps the convention-based nullability of its type.
            Property(t => t.Name).IsRequired();
            Property(t => t.Version).IsRequired();
            // The three card patterns are each limited to 1000 characters but left optional, so a
            // configuration may omit any of them, while a longer pattern fails validation on save.
            Property(t => t.StaffCardRegex).HasMaxLength(1000);
            Property(t => t.CustomerCardRegex).HasMaxLength(1000);
            Property(t => t.GiftCardRegex).HasMaxLength(1000);


            //Table & Column Mapping
            ToTable("ApplicationConfigurations");
            Property(t => t.ApplicationConfigurationId).HasColumnName("ApplicationConfigurationId");
            Property(t => t.Name).HasColumnName("Name");
            Property(t => t.Description).HasColumnName("Description");
            Property(t => t.ApplicationTypeId).HasColumnName("ApplicationTypeId");
            Property(t => t.Version).HasColumnName("Version");
            Property(t => t.PreAuthAmount).HasColumnName("PreAuthAmount");
            Property(t => t.MinPaymentAmount).HasColumnName("MinPaymentAmount");
            // Only the column name is set; nothing in this map relates PasswordMinLength to
            // PasswordMaxLength, so the schema configured here does not enforce any ordering
            // between the two.
            Property(t => t.PasswordMinLength).HasColumnName("PasswordMinLength");
            Property(t => t.PasswordMaxLength).HasColumnName("PasswordMaxLength");
            Property(t => t.PasswordMayContainSymbols).HasColumnName("PasswordMayContainSymbols");
            Property(t => t.PasswordMayContainSpaces).HasColumnName("PasswordMayContainSpaces");
            Property(t => t.PasswordMustContainCapitalLetter).HasColumnName("PasswordMustContainCapitalLetter");
            Property(t => t.PasswordMustBeginWithLetter).HasColumnName("PasswordMustBeginWithLetter");
            Property(t => t.PasswordMustContainNumber).HasColumnName("PasswordMustContainNumber");
            Property(t => t.StaffCardRegex).HasColumnName("StaffCardRegex");
            Property(t => t.CustomerCardRegex).HasColumnName("CustomerCardRegex");
            Property(t => t.DefaultTaxRate).HasColumnName("DefaultTaxRate");
            Property(t => t.GiftCardRegex).HasColumnName("GiftCardRegex");
            Property(t => t.GiftCardMaxReloadAmount).HasColumnName("GiftCardMaxReloadAmount");
            Property(t => t.GiftCardMaxBalance).HasColumnName("GiftCardMaxBalance");
            Property(t => t.EnableOrderScreenQuantity).HasColumnName("EnableOrderScreenQuantity");
            Property(t => t.PlaceOrderReminderTimeout).HasColumnName("PlaceOrderReminderTimeout");
        }

    }
}
