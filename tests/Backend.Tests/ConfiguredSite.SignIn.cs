/*
 * Writes the site, its till, one server user with a job and rate, and three dining-room tables
 * into both the configuration database context and the CALSAVO snapshot, using the same ids on
 * both sides. Most ids come from Guid.NewGuid in static fields, so they change from one test run
 * to the next but stay fixed within a run. Tests can therefore sign in with ServerKeyCode and seat
 * tables by Table1Id to Table3Id. ConfiguredSite.Prepare calls this method first among the parts
 * and saves the context only after every part has added its rows.
 */
using System;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Backend.Tests
{
    internal static partial class ConfiguredSite
    {
        /// <summary>The server's site (070's SiteServerId).</summary>
        internal static readonly Guid SiteId = new Guid("6f1c2a9e-4d3b-4f7a-9c1e-2b8d5a7e0c11");
        /// <summary>A till the back office created; it registers itself with this id.</summary>
        internal static readonly Guid TillId = Guid.NewGuid();
        /// <summary>
        /// Stored as RegistrationId on both the Device row and the snapshot Devices row for TillId.
        /// </summary>
        internal static readonly Guid TillRegistrationId = Guid.NewGuid();
        internal static readonly Guid ServerUserId = Guid.NewGuid();
        /// <summary>
        /// Used as the user's KeyCode in both stores, so a sign-in test enters this code.
        /// </summary>
        internal const string ServerKeyCode = "2468";
        internal static readonly Guid ServerJobId = Guid.NewGuid();
        /// <summary>
        /// The area that holds all three tables below.
        /// </summary>
        internal static readonly Guid DiningRoomId = Guid.NewGuid();
        internal static readonly Guid Table1Id = Guid.NewGuid();
        internal static readonly Guid Table2Id = Guid.NewGuid();
        internal static readonly Guid Table3Id = Guid.NewGuid();

        /// <summary>
        /// Only adds rows to the context and the snapshot; nothing is saved here, so the ids stay
        /// unchecked until Prepare calls SaveChanges.
        /// </summary>
        static partial void AddSignInAndTables(RenrotecModelContainer db, CALSAVO snapshot)
        {
            // The database row carries the address and pay-period fields; the snapshot row at the
            // next statement copies only the name and the business-time fields.
            db.Sites.Add(new Site
            {
                SiteId = SiteId, Name = "Main St", Address1 = "1 Main St", City = "Springfield", State = "IL", Zip = "62701",
                StartOfBusinessTime = new DateTime(2000, 1, 1), StartOfBusinessWeek = "Sunday", PayPeriodStartDate = new DateTime(2026, 1, 4), TimeZoneId = "UTC"
            });
            snapshot.Sites.Add(new Sites { SiteId = SiteId, Name = "Main St", StartOfBusinessTime = new DateTime(2000, 1, 1), StartOfBusinessWeek = "Sunday", TimeZoneId = "UTC" });
            // Guest counting is enabled only in the snapshot; the database gets no matching
            // setting here.
            snapshot.StaffFacingSiteSettings.Add(new StaffFacingSiteSettings { SiteId = SiteId, IsGuestCountEnabled = true });

            // Tables are seated through the guest-management simulator (the site has no external table system).
            var table = new SystemSetting { SystemSettingId = Guid.NewGuid(), Name = "Table", NodeTypeId = 1, ModifiedOn = DateTime.Now };
            // The parent setting is added first, and its id is read below as ParentSettingId,
            // which ties the engine setting to "Table".
            db.SystemSettings.Add(table);
            db.SystemSettings.Add(new SystemSetting { SystemSettingId = Guid.NewGuid(), Name = "TableManagementEngine", Value = "GuestManagementSimulator", NodeTypeId = 32767, ParentSettingId = table.SystemSettingId, ModifiedOn = DateTime.Now });

            // One POS application type, one configuration of that type and one tablet device
            // configuration; the till below refers to both configurations by id.
            var applicationType = new ApplicationType { ApplicationTypeId = Guid.NewGuid(), Name = "POS" };
            var applicationConfiguration = new ApplicationConfiguration { ApplicationConfigurationId = Guid.NewGuid(), ApplicationTypeId = applicationType.ApplicationTypeId, Name = "POS" };
            var deviceConfiguration = new DeviceConfiguration { DeviceConfigurationId = Guid.NewGuid(), Name = "Tablet" };
            db.ApplicationTypes.Add(applicationType);
            db.ApplicationConfigurations.Add(applicationConfiguration);
            db.DeviceConfigurations.Add(deviceConfiguration);
            // The snapshot rows reuse the ids generated for the database rows, so both stores
            // point to the same configurations.
            snapshot.ApplicationConfigurations.Add(new ApplicationConfigurations { ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId, ApplicationTypeId = applicationType.ApplicationTypeId, Name = "POS" });
            snapshot.DeviceConfigurations.Add(new DeviceConfigurations { DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, Name = "Tablet" });
            db.Devices.Add(new Device { DeviceId = TillId, Name = "Till 1", RegistrationId = TillRegistrationId, DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId });
            snapshot.Devices.Add(new Devices { DeviceId = TillId, Name = "Till 1", RegistrationId = TillRegistrationId, DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId });

            // The user, the job and a rate of 9 that links them; the snapshot's rate row gets its
            // own generated id and no activation date.
            db.Users.Add(new User { UserId = ServerUserId, UserName = "sam", FullName = "Sam Server", KeyCode = ServerKeyCode });
            db.Jobs.Add(new Job { JobId = ServerJobId, Name = "Server", Description = "Server" });
            db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = ServerUserId, JobId = ServerJobId, Rate = 9m, ActivationDate = new DateTime(2026, 1, 1) });
            snapshot.Users.Add(new Users { UserId = ServerUserId, UserName = "sam", FullName = "Sam Server", KeyCode = ServerKeyCode });
            snapshot.Jobs.Add(new Jobs { JobId = ServerJobId, Name = "Server", Description = "Server" });
            snapshot.UserJobRates.Add(new UserJobRates { UserJobRateId = Guid.NewGuid(), UserId = ServerUserId, JobId = ServerJobId, Rate = 9m });

            db.Areas.Add(new Area { AreaId = DiningRoomId, Name = "Dining Room" });
            // All three tables are active and available and sit in the dining room, with table
            // numbers "1" to "3".
            db.Locations.Add(new Location { LocationId = Table1Id, AreaId = DiningRoomId, Name = "Table 1", Description = "Table 1", TableNumber = "1", IsActive = true, Available = true });
            db.Locations.Add(new Location { LocationId = Table2Id, AreaId = DiningRoomId, Name = "Table 2", Description = "Table 2", TableNumber = "2", IsActive = true, Available = true });
            db.Locations.Add(new Location { LocationId = Table3Id, AreaId = DiningRoomId, Name = "Table 3", Description = "Table 3", TableNumber = "3", IsActive = true, Available = true });
            snapshot.Areas.Add(new Areas { AreaId = DiningRoomId, Name = "Dining Room" });
            snapshot.Locations.Add(new Locations { LocationId = Table1Id, AreaId = DiningRoomId, Name = "Table 1", Description = "Table 1", TableNumber = "1", IsActive = true, Available = true });
            snapshot.Locations.Add(new Locations { LocationId = Table2Id, AreaId = DiningRoomId, Name = "Table 2", Description = "Table 2", TableNumber = "2", IsActive = true, Available = true });
            snapshot.Locations.Add(new Locations { LocationId = Table3Id, AreaId = DiningRoomId, Name = "Table 3", Description = "Table 3", TableNumber = "3", IsActive = true, Available = true });
        }
    }
}
