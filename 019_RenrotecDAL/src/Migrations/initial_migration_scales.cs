/*
 * Entity Framework migration whose Up and Down are empty, so applying or reverting it changes no
 * schema.
 */
namespace Renrotec.DAL.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class initial_migration_scales : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
