/*
 * Exercises the SQL CE configuration and local databases that CyvoFenDatabaseUpdater builds,
 * through both the DAL classes and the entity container. Most tests start from a new configuration
 * database made by NewConfigurationDatabase, write rows, then read them back through a fresh DAL
 * instance. DalsGivenAConnection_WorkOnItsDatabase checks that DALs given an EntityConnection act
 * on file copies and leave the default database untouched. The transaction-number test uses only
 * the local database and a new site id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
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
        /// <summary>
        /// The configuration connection string is used directly as a file path; deleting that file
        /// and then running the updater with the local connection string is how these tests get an
        /// empty, current-schema configuration database.
        /// </summary>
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

            // Each insert and read uses its own DAL, so the assertions check what reached the
            // database rather than state held by one context.
            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Tips" }, Guid.Empty);
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Delivery", IsSystemGenerated = true }, Guid.Empty);
            }
            using (var dal = new PaidOutReasonDal())
            {
                // Rows were inserted as Tips, then Delivery, but come back as Delivery, Tips, so
                // SelectRecordAll orders this data by name; First is therefore Delivery, the
                // system-generated row.
                Assert.Equal(new[] { "Delivery", "Tips" }, dal.SelectRecordAll().Select(r => r.Name));
                Assert.True(dal.SelectRecordAll().First().IsSystemGenerated);
                // An unknown id gives null rather than an exception.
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
                // Dropping the column imitates a database with an older table schema.
                new SqlCeCommand("ALTER TABLE PaidOutReasons DROP COLUMN ExternalCode2", connection).ExecuteNonQuery();
            }

            // The second updater run has to add ExternalCode2 back, or the insert and read below
            // fail.
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);

            using (var dal = new PaidOutReasonDal())
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Tips", ExternalCode2 = "T2" }, Guid.Empty);
                Assert.Equal("T2", dal.SelectRecordAll().Single().ExternalCode2);
            }
        }

        private static MenuItem NewMenuItem(string name)
        {
            // Each call makes its own sales category, so items built here never share a category
            // row.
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
            // The second entity is typed MenuItem but points at an id with no menu item row; the
            // assertion expects only the burger, so such ids are left out.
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
            // The row's own Id differs from its MenuItemId, so the lookup below shows that
            // SelectRecordById matches on Id.
            var row = new QualifierMenuItem { Id = Guid.NewGuid(), MenuItem = NewMenuItem("Burger"), Qualifier = new Qualifier { QualifierId = Guid.NewGuid(), Name = "Any burger" } };
            using (var db = new RenrotecModelContainer())
            {
                db.QualifierMenuItems.Add(row);
                db.SaveChanges();
            }

            using (var dal = new QualifierMenuItemDal())
            {
                // The null-conditional makes a missing row fail the equality check instead of
                // throwing.
                Assert.Equal(row.MenuItemId, dal.SelectRecordById(row.Id)?.MenuItemId);
            }
        }

        /// <summary>
        /// Supplies only the primary key selector; both select overrides throw, so the test can use
        /// only the base InsertRecord.
        /// </summary>
        private class PaidOutReasons : GenericDal<PaidOutReason>
        {
            public PaidOutReasons(EntityConnection connection) : base(connection) { }
            protected override Func<PaidOutReason, Guid> PrimaryKeyField => r => r.PaidOutReasonId;
            public override List<PaidOutReason> SelectRecordAll() => throw new NotSupportedException();
            public override PaidOutReason SelectRecordById(Guid id) => throw new NotSupportedException();
        }

        /// <summary>
        /// Reads the local database's LocationUsers through DataContext; only SelectRecordAll
        /// works.
        /// </summary>
        private class LocationUsers : DataAccessBase<Renrotec.DAL.EntityFramework.LocationUser>
        {
            public LocationUsers(EntityConnection connection) : base(connection) { }
            public override List<Renrotec.DAL.EntityFramework.LocationUser> SelectRecordAll() => DataContext.LocationUsers.ToList();
            public override Renrotec.DAL.EntityFramework.LocationUser SelectRecordById(Guid id) => throw new NotSupportedException();
            public override Guid InsertRecord(Renrotec.DAL.EntityFramework.LocationUser entity, Guid currentUser) => throw new NotSupportedException();
        }

        private static string CopyOf(string path)
        {
            var copy = path + ".copy";
            // Overwriting keeps a copy from an earlier run from blocking the test.
            File.Copy(path, copy, true);
            return copy;
        }

        private static EntityConnection ConnectionTo(string path)
        {
            return new EntityConnection("metadata=res://*/;provider=System.Data.SqlServerCe.4.0;provider connection string=\"Data Source=" + path + "\"");
        }

        [Fact]
        public void DalsGivenAConnection_WorkOnItsDatabase()
        {
            var configCopy = CopyOf(NewConfigurationDatabase());
            // The local file path is taken from the local connection string's Data Source.
            var localCopy = CopyOf(new SqlCeConnectionStringBuilder(LocalDatabaseParameters.Instance.ConnectionString).DataSource);
            var locationUserId = Guid.NewGuid();
            using (var connection = new SqlCeConnection("Data Source=" + localCopy))
            {
                connection.Open();
                // One id fills all three columns, and the row is written with plain SQL so the DAL
                // read below depends only on the connection passed in.
                var insert = new SqlCeCommand("INSERT INTO LocationUsers (LocationUserId, LocationId, UserId) VALUES (@id, @id, @id)", connection);
                insert.Parameters.AddWithValue("@id", locationUserId);
                insert.ExecuteNonQuery();
            }

            using (var connection = ConnectionTo(configCopy))
            using (var dal = new PaidOutReasons(connection))
            {
                dal.InsertRecord(new PaidOutReason { PaidOutReasonId = Guid.NewGuid(), Name = "Tips" }, Guid.Empty);
            }
            using (var connection = ConnectionTo(localCopy))
            using (var dal = new LocationUsers(connection))
            {
                Assert.Contains(dal.SelectRecordAll(), u => u.LocationUserId == locationUserId);
            }

            using (var dal = new PaidOutReasonDal())
            {
                // The default DAL still sees the new, empty configuration database, which shows
                // the earlier insert reached only the copy.
                Assert.Empty(dal.SelectRecordAll());
            }
            using (var connection = new SqlCeConnection("Data Source=" + configCopy))
            {
                connection.Open();
                Assert.Equal("Tips", new SqlCeCommand("SELECT Name FROM PaidOutReasons", connection).ExecuteScalar());
            }
        }

        [Fact]
        public void GenerateNewTransactionNumber_CountsUpPerSite_BackToOneAfterMaximum()
        {
            // Only the local database is brought up to date, and a new site id starts a counter of
            // its own.
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            var siteId = Guid.NewGuid();

            using (var dal = new SiteTransactionDal())
            {
                var first = dal.GenerateNewTransactionNumber(siteId, 1000);
                Assert.Equal(first + 1, dal.GenerateNewTransactionNumber(siteId, 1000));
                // Passing first + 1 as the maximum makes the next number, first + 2, too large, so
                // it wraps to 1; for example, if first is 1, the calls give 1, 2, 1, then 2.
                Assert.Equal(1, dal.GenerateNewTransactionNumber(siteId, first + 1));
                Assert.Equal(2, dal.GenerateNewTransactionNumber(siteId, 1000));
            }
        }
    }
}
