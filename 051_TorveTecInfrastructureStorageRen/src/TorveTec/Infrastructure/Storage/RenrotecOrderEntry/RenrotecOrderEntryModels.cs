/*
 * Defines an Entity Framework code-first model of providers and their menu items, reached through
 * the two DbSets on OrderEntryContext. Column rules come from data annotations on the entity
 * classes plus one fluent setting in OnModelCreating, and EF checks the annotations when changes
 * are saved. The two classes are linked only by the plain ProviderMenuItem.ProviderId value.
 * Neither class has a navigation property, so this model declares no relationship between them.
 */
namespace TorveTec.Infrastructure.Storage.RenrotecOrderEntry
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;

    public class OrderEntryContext : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF look the connection string up in the application config and
        /// throw if it is missing, instead of building a database name by convention.
        /// </summary>
        public OrderEntryContext()
            : base("name=OrderEntryConnection")
        {
        }

        public virtual DbSet<ProviderMenuItem> ProviderMenuItems { get; set; }

        public virtual DbSet<Provider> Providers { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Scale 2 keeps the cents of Price when it is stored, as for UnitPrice and DealPrice.
            modelBuilder.Entity<ProviderMenuItem>()
                .Property(e => e.Price)
                .HasPrecision(18, 2);
        }
    }

    public class Provider
    {
        /// <summary>
        /// The database assigns Id on insert and EF writes it back after saving, so a value set
        /// beforehand is not stored.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Required rejects null, empty or whitespace-only names, and StringLength rejects more
        /// than 50 characters, when changes are validated on save.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        public DateTime? ProviderMenuitemsLastUpdated { get; set; }
    }

    public class ProviderMenuItem
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int ProviderId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [Required]
        [StringLength(50)]
        public string ScanCode { get; set; }

        public Guid MenuItemId { get; set; }

        public decimal Price { get; set; }

        public bool RequireAgeVerification { get; set; }

        public bool RequireQuantity { get; set; }

        public bool RequireWeight { get; set; }

        public bool RequirePrice { get; set; }

        public bool IsNotForSale { get; set; }

        public bool IsRestricted { get; set; }

        public bool IsRx { get; set; }

        public bool IsFuel { get; set; }

        public bool DiscountsNotAllowed { get; set; }

        [StringLength(50)]
        public string LinkedItemScanCode { get; set; }

        /// <summary>
        /// Required with no length limit, so the column is unbounded text, unlike the 50-character
        /// strings.
        /// </summary>
        [Required]
        public string ObjectData { get; set; }

        public DateTime LastModifiedDateTime { get; set; }

        public int Type { get; set; }

        public int PricingMethod { get; set; }

        public int PriceMultiple { get; set; }

        /// <summary>
        /// UnitPrice and DealPrice get no precision setting, so they keep the default decimal
        /// mapping, two decimal places as Price has.
        /// </summary>
        public decimal UnitPrice { get; set; }

        public decimal DealPrice { get; set; }
    }

}
