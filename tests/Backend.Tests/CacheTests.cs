/*
 * Tests the order-entry cache against a configuration database and a compressed JSON snapshot
 * file, both written once by PrepareDatabaseAndCachedFile before CacheManager.Instance.Startup
 * runs through the StartedCache class fixture. Every test then reads or writes the one shared
 * CacheManager.Instance, so data one test pushes or posts stays in the singleton for the tests
 * after it. The static Guid fields tie the database rows, the snapshot entries and the assertions
 * together: the device's registration id, its printer, and the user whose key code the sign-in
 * tests type. The drawer and labor schedule tests write through the cache and read back after a
 * Refresh, and the sign-in tests build an AdminManager on the same cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Newtonsoft.Json;
using System.ServiceModel;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utilities;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using Renrotec.TimeClockManagement;
using Xunit;

namespace Backend.Tests
{
    /// <summary>Prepares the configuration database and the cached file once and starts the cache on them.</summary>
    public class StartedCache
    {
        /// <summary>
        /// xUnit builds this fixture once for CacheTests before its first test, so the prepared
        /// database, the file and the started cache are shared by every test in the class.
        /// </summary>
        public StartedCache()
        {
            // Runs first so that Startup finds the database and the snapshot file already written.
            CacheTests.PrepareDatabaseAndCachedFile();
            CacheManager.Instance.Startup();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit create StartedCache even though no constructor takes it; the tests
    /// reach the started cache only through CacheManager.Instance.
    /// </summary>
    public class CacheTests : IClassFixture<StartedCache>
    {
        /// <summary>A site whose time clock is not the internal one, as 067's factory reports it then.</summary>
        private class NoTimeClock : ITimeClockFactory
        {
            /// <summary>
            /// Reports no time clock manager: the out value is null and the result false, which is
            /// what AdminManager is given in the sign-in tests.
            /// </summary>
            public bool TryGetTimeClockManager(out ITimeClockManager timeClockManager)
            {
                timeClockManager = null;
                return false;
            }
        }

        /// <summary>
        /// New on each run but fixed for the class: the same values go into the database, the
        /// snapshot and the assertions, so a lookup can only find what PrepareDatabaseAndCachedFile
        /// put there.
        /// </summary>
        internal static readonly Guid UserId = Guid.NewGuid();
        private static readonly Guid DeviceId = Guid.NewGuid();
        private static readonly Guid RegistrationId = Guid.NewGuid();
        private static readonly Guid PrinterId = Guid.NewGuid();
        private static readonly Guid AreaId = Guid.NewGuid();
        private static readonly Guid LocationId = Guid.NewGuid();
        private static readonly Guid RuleId = Guid.NewGuid();
        private static readonly Guid ComponentCategoryId = Guid.NewGuid();
        private static readonly Guid PricedMenuItemId = Guid.NewGuid();

        /// <summary>
        /// The configuration database gets its default configurations and a registered device
        /// through the DAL; the pushed CALSAVO snapshot is the cached file the cache starts from.
        /// </summary>
        internal static void PrepareDatabaseAndCachedFile()
        {
            // Deletes whatever file sits at the path the configuration connection string holds;
            // File.Delete raises nothing when no such file exists.
            File.Delete(ConfigurationDatabaseParameters.Instance.ConnectionString);
            CyvoFenDatabaseUpdater.UpdateDatabase(LocalDatabaseParameters.Instance.ConnectionString);
            using (var db = new RenrotecModelContainer())
            {
                var applicationType = new ApplicationType { ApplicationTypeId = Guid.NewGuid(), Name = "POS" };
                db.ApplicationTypes.Add(applicationType);
                db.ApplicationConfigurations.Add(new ApplicationConfiguration { ApplicationConfigurationId = Guid.NewGuid(), ApplicationTypeId = applicationType.ApplicationTypeId });
                db.DeviceConfigurations.Add(new DeviceConfiguration { DeviceConfigurationId = Guid.NewGuid() });
                db.ListenerTypes.Add(new ListenerType { ListenerTypeId = Guid.NewGuid(), Name = "Location" });
                db.SaveChanges();
            }
            // Stores RegistrationId for DeviceId, which is what lets
            // RegisterDevice(RegistrationId) in the startup test resolve to the device.
            using (var dal = new DeviceDal())
            {
                dal.SetDeviceRegistrationId(DeviceId, RegistrationId);
            }

            // The other CALSAVO lists are added to without being created, so the model already
            // provides them; PaymentOptionInActiveSites is the one given an empty list here.
            var snapshot = new CALSAVO { PaymentOptionInActiveSites = new List<PaymentOptionInActiveSites>() };
            snapshot.Devices.Add(new Devices { DeviceId = DeviceId, Name = "Till 1", PrinterId = PrinterId });
            snapshot.Printers.Add(new Printers { PrinterId = PrinterId, Name = "Kitchen" });
            snapshot.Areas.Add(new Areas { AreaId = AreaId, Name = "Patio" });
            snapshot.Locations.Add(new Locations { LocationId = LocationId, AreaId = AreaId, Name = "Table 7", IsActive = true });
            snapshot.Users.Add(new Users { UserId = UserId, UserName = "ann", FullName = "Ann Server", KeyCode = "4321" });
            // Two rules, but only the second is linked to ComponentCategoryId through RuleRuleId,
            // so the category lookup has to return one rule, not both.
            snapshot.Rules.Add(new Rules { RuleId = Guid.NewGuid(), Name = "Pick one" });
            snapshot.Rules.Add(new Rules { RuleId = RuleId, Name = "Pick two", MinRequired = 2 });
            snapshot.MenuItemComponentCategoryRules.Add(new MenuItemComponentCategoryRules { MenuItemComponentCategoryRuleId = Guid.NewGuid(), RuleRuleId = RuleId, ComponentCategoryId = ComponentCategoryId, MenuItemId = Guid.NewGuid() });
            var overrideId = Guid.NewGuid();
            // PricedMenuItemId gets one override and one pricing level, each reached only through
            // a junction row naming the item and the target's id.
            snapshot.PricingOverrides.Add(new PricingOverrides { PricingOverrideId = overrideId, Name = "Happy hour", PercentAdjustment = 10 });
            snapshot.PricingOverrideJunctions.Add(new PricingOverrideJunctions { PricingOverrideJunctionId = Guid.NewGuid(), MenuItemId = PricedMenuItemId, PricingOverrideId = overrideId });
            var levelId = Guid.NewGuid();
            snapshot.PricingLevels.Add(new PricingLevels { PricingLevelId = levelId, Name = "Lunch" });
            snapshot.PricingLevelJunctions.Add(new PricingLevelJunctions { PricingLevelJunctionId = Guid.NewGuid(), MenuItemId = PricedMenuItemId, PricingLvelId = levelId });
            // The snapshot is stored as Newtonsoft JSON, compressed, then Base64 encoded, under
            // the CALSAVOJsonData cache type.
            FileCache.Save(FileCache.CacheType.CALSAVOJsonData, Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompressNewtonsoft(snapshot)));
        }

        [Fact]
        public void Startup_FromDatabaseAndCachedFile_ServesConfiguration()
        {
            var configuration = new ConfigurationManager();

            Assert.Equal("Table 7", configuration.GetLocationById(LocationId).Name);
            Assert.Equal("Kitchen", configuration.GetDevicePrinter(DeviceId).Name);

            // A registration id stored in the database maps to its device with Online status; an
            // id never stored gives Unknown.
            var registration = configuration.RegisterDevice(RegistrationId);
            Assert.Equal(DeviceId, registration.DeviceId);
            Assert.Equal(RegistrationInfo.RegistrationStatus.Online, registration.Status);
            Assert.Equal(RegistrationInfo.RegistrationStatus.Unknown, configuration.RegisterDevice(Guid.NewGuid()).Status);
        }

        [Fact]
        public void ComponentCategoryRules_AreTheRulesItsLinksName()
        {
            // The unlinked rule shows that the lookup filters by the link rows rather than
            // returning every rule.
            var rules = CacheManager.Instance.CALSAVOJson.CacheData.Rules.GetItemsByComponentCategoryId(ComponentCategoryId);

            Assert.Equal(new[] { "Pick two" }, rules.Select(r => r.Name));
        }

        [Fact]
        public void MenuItemPricing_IsThePricingItsJunctionsName()
        {
            var data = CacheManager.Instance.CALSAVOJson.CacheData;

            Assert.Equal(new[] { "Happy hour" }, data.PricingOverrides.GetItemsByMenuItemId(PricedMenuItemId).Select(p => p.Name));
            Assert.Equal(new[] { "Lunch" }, data.PricingLevels.GetItemsByMenuItemId(PricedMenuItemId).Select(p => p.Name));
        }

        [Fact]
        public void PromoMediaItems_KeepTheirPresentationType()
        {
            var presentationTypeId = Guid.NewGuid();
            var items = new List<PromoMediaItems> { new PromoMediaItems { PromoMediaItemId = Guid.NewGuid(), MediaItemPresentationTypeId = presentationTypeId } };

            // GetAllItems runs on a plain list, not on cache data, to check that the item it hands
            // back still carries MediaItemPresentationTypeId.
            Assert.Equal(presentationTypeId, items.GetAllItems().Single().MediaItemPresentationTypeId);
        }

        [Fact]
        public void DrawerAssignments_WithAnApostropheInAUserName_SurviveAReload()
        {
            var deviceId = Guid.NewGuid();
            // One device, one drawer and one user whose full name contains an apostrophe, the
            // character the reload has to keep intact.
            var assignments = new Renrotec.DAL.DTO.Drawer.DrawerAssignments();
            assignments.DeviceDrawers.Add(new Renrotec.DAL.DTO.Drawer.DeviceDrawer { DeviceId = deviceId, DeviceName = "Till 2" });
            assignments.DeviceDrawers[0].CashDrawers.Add(new Renrotec.DAL.DTO.Drawer.CashDrawer { DrawerId = Guid.NewGuid(), DrawerName = "Drawer 1", DrawerNumber = 1 });
            assignments.DeviceDrawers[0].CashDrawers[0].DrawerUsers.Add(new Renrotec.DAL.DTO.Drawer.DrawerUser { UserId = UserId, UserFullName = "Pat O'Brien" });
            CacheManager.Instance.UpdateDrawerAssignmentCache(deviceId, assignments);

            // Refresh reloads drawer assignments from where UpdateDrawerAssignmentCache stored
            // them, so the assertion reads the reloaded data.
            CacheManager.Instance.Refresh(CacheMemberType.DrawerAssignments, Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance);

            var reloaded = CacheManager.Instance.DrawerAssignments.CacheData.DeviceDrawers.Single(d => d.DeviceId == deviceId);
            Assert.Equal("Pat O'Brien", reloaded.CashDrawers.Single().DrawerUsers.Single().UserFullName);
        }

        [Fact]
        public void PushedLaborSchedule_WithAnApostropheInAName_IsLoaded()
        {
            var employeeId = Guid.NewGuid();
            var shifts = new[] { new { EmployeeId = employeeId, EmployeeName = "Pat O'Brien", StartDateTime = new DateTime(2024, 5, 1, 9, 0, 0), EndDateTime = new DateTime(2024, 5, 1, 17, 0, 0) } };

            CacheManager.Instance.UpdateJSONLaborScheduleCache(Guid.Empty, Convert.ToBase64String(ObjUtils.ConvertToJsonAndCompressNewtonsoft(shifts)));

            // Single requires the pushed schedule to replace, not add to, any schedule already in
            // the shared cache, such as the one the posted schedule test writes.
            Assert.Equal(employeeId, CacheManager.Instance.LaborSchedules.CacheData.Shifts.Single().EmployeeId);
        }

        [Fact]
        public void PostedLaborSchedule_SurvivesAReload()
        {
            var employeeId = Guid.NewGuid();
            var schedules = new Renrotec.DAL.DTO.LaborSchedules.LaborSchedules();
            schedules.Shifts.Add(new Renrotec.DAL.DTO.LaborSchedules.Shift { EmployeeId = employeeId, StartDateTime = new DateTime(2024, 5, 1, 9, 0, 0), EndDateTime = new DateTime(2024, 5, 1, 17, 0, 0) });
            Assert.True(CacheManager.Instance.UpdateLaborScheduleCache(schedules));

            CacheManager.Instance.Refresh(CacheMemberType.LaborSchedules, Renrotec.DAL.Configuration.OrderEntryConfiguration.Instance);

            Assert.Equal(employeeId, CacheManager.Instance.LaborSchedules.CacheData.Shifts.Single().EmployeeId);
        }

        [Fact]
        public void AdminKeyCodeSignIn_AcceptsTheUsersCode_AndLocksTheDeviceOutAfterFiveWrongCodes()
        {
            var admin = new AdminManager(new NoTimeClock(), CacheManager.Instance);
            var device = Guid.NewGuid();

            Assert.Equal(UserId, admin.AuthenticateUserWithKeyCode("4321", device).UserId);

            // Attempts 1 to 4 are four wrong codes, each refused; the fifth, below, is refused
            // with the lockout reason.
            for (int attempt = 1; attempt < 5; attempt++)
                Assert.Throws<FaultException<RenrotecInvalidUserException>>(() => admin.AuthenticateUserWithKeyCode("9999", device));
            var lockedOut = Assert.Throws<FaultException<RenrotecInvalidUserException>>(() => admin.AuthenticateUserWithKeyCode("9999", device));
            // The expected reason is the common lockout format filled with 5.0, as the code passes
            // it.
            Assert.Equal(string.Format(CommonResource.faultreason_user_lockedout_format, 5.0), lockedOut.Reason.ToString());
            Assert.Throws<FaultException<RenrotecInvalidUserException>>(() => admin.AuthenticateUserWithKeyCode("4321", device));
            // A different device id still signs in with the right code, so the lockout counts per
            // device, not per user.
            Assert.Equal(UserId, admin.AuthenticateUserWithKeyCode("4321", Guid.NewGuid()).UserId);
        }

        [Fact]
        public void AdminKeyCodeSignIn_LeavesTheCachedUsersRolesAndJobRates()
        {
            // The AutoMapper maps are created before the AdminManager is built and signs in.
            Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
            var admin = new AdminManager(new NoTimeClock(), CacheManager.Instance);
            var cached = CacheManager.Instance.Users.Find(u => u.UserId == UserId);
            var roles = cached.UserRoles;
            var jobRates = cached.UserJobRates;

            // The returned user has no roles; the Assert.Same checks then require the cached
            // user's own role and job rate collections to be the same objects as before the
            // sign-in, neither cleared nor replaced.
            Assert.Null(admin.AuthenticateUserWithKeyCode("4321", Guid.NewGuid()).UserRoles);

            Assert.Same(roles, cached.UserRoles);
            Assert.Same(jobRates, cached.UserJobRates);
        }
    }
}
