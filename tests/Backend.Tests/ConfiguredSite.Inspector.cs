/*
 * Adds the inspector's part of the site to two stores at once: the back office's
 * RenrotecModelContainer rows and the CALSAVO snapshot. The same ids go into both, so records made
 * on either side refer to each other. The static Guids are new for each test run and shared with
 * every test through ConfiguredSite.
 */
using System;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;

namespace Backend.Tests
{
    internal static partial class ConfiguredSite
    {
        /// <summary>
        /// Other tests clock in, register the device and seat the table with these ids, so they
        /// must match the rows below.
        /// </summary>
        internal static readonly Guid InspectorUserId = Guid.NewGuid();
        internal static readonly Guid InspectorJobId = Guid.NewGuid();
        internal static readonly Guid InspectorDeviceId = Guid.NewGuid();
        internal static readonly Guid InspectorRegistrationId = Guid.NewGuid();
        internal static readonly Guid PatioId = Guid.NewGuid();
        internal static readonly Guid PatioTableId = Guid.NewGuid();

        /// <summary>The inspector's rows: a host with a job to clock in to, the stand she clocks in at, a patio table she seats and the menu's grill category, which holds the burger.</summary>
        static partial void AddInspector(RenrotecModelContainer db, CALSAVO snapshot)
        {
            db.Jobs.Add(new Job { JobId = InspectorJobId, Name = "Host", Description = "Host" });
            db.Users.Add(new User { UserId = InspectorUserId, UserName = "ina", FullName = "Ina Host", KeyCode = "7531" });
            // Dated the day before the run, so the rate's activation comes before any clock-in
            // made during the tests.
            db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = InspectorUserId, JobId = InspectorJobId, ActivationDate = DateTime.Today.AddDays(-1) });
            var applicationType = new ApplicationType { ApplicationTypeId = Guid.NewGuid(), Name = "Host" };
            var applicationConfiguration = new ApplicationConfiguration { ApplicationConfigurationId = Guid.NewGuid(), ApplicationTypeId = applicationType.ApplicationTypeId, Name = "Host" };
            var deviceConfiguration = new DeviceConfiguration { DeviceConfigurationId = Guid.NewGuid(), Name = "Host stand" };
            db.ApplicationTypes.Add(applicationType);
            db.ApplicationConfigurations.Add(applicationConfiguration);
            db.DeviceConfigurations.Add(deviceConfiguration);
            // The device points at the configuration rows made just above, by their ids.
            db.Devices.Add(new Device { DeviceId = InspectorDeviceId, Name = "Host stand", RegistrationId = InspectorRegistrationId, DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId });
            db.Areas.Add(new Area { AreaId = PatioId, Name = "Patio" });
            db.Locations.Add(new Location { LocationId = PatioTableId, AreaId = PatioId, Name = "Patio 1", Description = "Patio 1", TableNumber = "31", IsActive = true, Available = true });
            // The snapshot's rows use the same ids as the database rows, so an area, table or user
            // is the same record on both sides.
            snapshot.Areas.Add(new Areas { AreaId = PatioId, Name = "Patio" });
            snapshot.Locations.Add(new Locations { LocationId = PatioTableId, AreaId = PatioId, Name = "Patio 1", TableNumber = "31", IsActive = true, Available = true });
            snapshot.Users.Add(new Users { UserId = InspectorUserId, UserName = "ina", FullName = "Ina Host", KeyCode = "7531" });
            snapshot.Jobs.Add(new Jobs { JobId = InspectorJobId, Name = "Host", Description = "Host" });
            var grill = Guid.NewGuid();
            snapshot.MenuItemCategories.Add(new MenuItemCategories { MenuItemCategoryId = grill, Name = "Grill", Description = "Grill" });
            // BurgerId comes from another part of ConfiguredSite; this row puts that item in the
            // grill category.
            snapshot.MenuItemCategoryItems.Add(new MenuItemCategoryItems { MenuItemCategoryItemId = Guid.NewGuid(), MenuItemCategoryId = grill, MenuItemId = BurgerId, IsActive = true });
            // Unlike the database row, the snapshot's job rate has no activation date.
            snapshot.UserJobRates.Add(new UserJobRates { UserJobRateId = Guid.NewGuid(), UserId = InspectorUserId, JobId = InspectorJobId });
            // The snapshot device repeats the database device's registration and configuration
            // ids.
            snapshot.Devices.Add(new Devices { DeviceId = InspectorDeviceId, Name = "Host stand", RegistrationId = InspectorRegistrationId, DeviceConfigurationId = deviceConfiguration.DeviceConfigurationId, ApplicationConfigurationId = applicationConfiguration.ApplicationConfigurationId });
        }
    }
}
