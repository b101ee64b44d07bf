using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Xunit;

namespace Backend.Tests
{
    public class DatabaseTests
    {
        private static string NewConfigurationDatabase()
        {
            var path = ConfigurationDatabaseParameters.Instance.ConnectionString;
            File.Delete(path);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            return path;
        }

        [Fact]
        public void UpdateDatabase_CreatesConfigurationDatabase_DalWritesAndReadsIt()
        {
            NewConfigurationDatabase();

            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Tips" }, Guid.Empty);
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Delivery", IsSystemGenerated = true }, Guid.Empty);
            }
            using (var dal = new PaidOutReasonDal())
            {
                Assert.Equal(new[] { "Delivery", "Tips" }, dal.SelectRecordAll().Select(r => r.Name));
                Assert.True(dal.SelectRecordAll().First().IsSystemGenerated);
                Assert.Null(dal.SelectRecordById(Guid.NewGuid()));
            }
        }

        [Fact]
        public void UpdateDatabase_AddsColumnMissingFromExistingTable()
        {
            var path = NewConfigurationDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + path))
            {
                connection.Open();
                new SqlCeCommand("ALTER TABLE PaidOutReasons DROP COLUMN ExternalCode2", connection).ExecuteNonQuery();
            }

            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);

            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Tips", ExternalCode2 = "T2" }, Guid.Empty);
                Assert.Equal("T2", dal.SelectRecordAll().Single().ExternalCode2);
            }
        }

        private static MenuItem NewMenuItem(string name)
        {
            return new MenuItem { MenuItemId = Guid.NewGuid(), Name = name, SalesCategory = new SalesCategory { SalesCategoryId = Guid.NewGuid(), Name = "Food", Description = "Food" } };
        }

        [Fact]
        public void GetMenuItemIdsByProgramId_GivesTheMenuItemsAmongTheProgramsEntities()
        {
            NewConfigurationDatabase();
            var burger = NewMenuItem("Burger");
            var program = new Program { ProgramId = Guid.NewGuid(), Name = "Loyalty", Type2Enum = "Points", ValueTypeEnum = "Amount" };
            var type = new EntityType { EntityTypeId = Guid.NewGuid(), EntityType1 = "MenuItem" };
            program.ProgramEntities.Add(new ProgramEntity { ProgramEntityId = Guid.NewGuid(), EntityId = burger.MenuItemId, EntityType = type });
            program.ProgramEntities.Add(new ProgramEntity { ProgramEntityId = Guid.NewGuid(), EntityId = Guid.NewGuid(), EntityType = type });
            using (var db = new RenrotecModelContainer())
            {
                db.MenuItems.Add(burger);
                db.Programs.Add(program);
                db.SaveChanges();
            }

            using (var dal = new MenuItemDal())
            {
                Assert.Equal(new[] { burger.MenuItemId }, dal.GetMenuItemIdsByProgramId(program.ProgramId));
            }
        }

        [Fact]
        public void QualifierMenuItemSelectRecordById_FindsTheRowByItsOwnId()
        {
            NewConfigurationDatabase();
            var row = new QualifierMenuItem { Id = Guid.NewGuid(), MenuItem = NewMenuItem("Burger"), Qualifier = new Qualifier { QualifierId = Guid.NewGuid(), Name = "Any burger" } };
            using (var db = new RenrotecModelContainer())
            {
                db.QualifierMenuItems.Add(row);
                db.SaveChanges();
            }

            using (var dal = new QualifierMenuItemDal())
            {
                Assert.Equal(row.MenuItemId, dal.SelectRecordById(row.Id)?.MenuItemId);
            }
        }

        [Fact]
        public void GenerateNewTransactionNumber_CountsUpPerSite_BackToOneAfterMaximum()
        {
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var siteId = Guid.NewGuid();

            using (var dal = new SiteTransactionDal())
            {
                var first = dal.GenerateNewTransactionNumber(siteId, 1000);
                Assert.Equal(first + 1, dal.GenerateNewTransactionNumber(siteId, 1000));
                Assert.Equal(1, dal.GenerateNewTransactionNumber(siteId, first + 1));
                Assert.Equal(2, dal.GenerateNewTransactionNumber(siteId, 1000));
            }
        }
    }
}
