/*
 * Entity Framework migrations configuration for RenrotecModelContainer. Automatic migrations are
 * on, and so is data loss during them.
 */
using System.Data.Entity.Migrations;

namespace Renrotec.DAL.Migrations
{
    internal sealed class ConfigDbConfiguration : DbMigrationsConfiguration<RenrotecModelContainer>
    {
        public ConfigDbConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
        }

        /// <summary>
        /// The body is empty, so nothing is seeded after migrating.
        /// </summary>
        protected override void Seed(RenrotecModelContainer context)
        {
        }
    }
}
