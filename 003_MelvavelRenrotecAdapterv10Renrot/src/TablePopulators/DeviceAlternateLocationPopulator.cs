namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// DeviceId and LocationId are foreign keys, so Devices and Locations are filled first.
    /// </summary>
    [DependsOn(typeof(DevicePopulator))]
    [DependsOn(typeof(LocationPopulator))]
    internal class DeviceAlternateLocationPopulator : TablePopulator
    {
        protected override string DestinationTableName => "DeviceAlternateLocations";

        protected override string CREATE_SQL => @"
CREATE TABLE [DeviceAlternateLocations] (
  [DeviceAlternateLocationId] uniqueidentifier NOT NULL
, [DeviceId] uniqueidentifier NOT NULL
, [LocationId] uniqueidentifier NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, [IsDefault] bit DEFAULT ((0)) NOT NULL
, [DisplayOrder] int NOT NULL
, CONSTRAINT [PK_DeviceAlternateLocations] PRIMARY KEY ([DeviceAlternateLocationId])
, CONSTRAINT [FK_Device_AlternateLocation_Device] FOREIGN KEY ([DeviceId]) REFERENCES [Devices]([DeviceId])
, CONSTRAINT [FK_Device_AlternateLocation_Location] FOREIGN KEY ([LocationId]) REFERENCES [Locations]([LocationId])
)";

        /// <summary>
        /// Devices are picked through the same view and filter as DevicePopulator, and locations
        /// through their area's link to this site, as LocationPopulator picks them.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    dal.DeviceAlternateLocationId,
    dal.DeviceId,
    dal.LocationId,
    dal.AreaId,
    dal.IsDefault,
    dal.DisplayOrder
FROM DeviceAlternateLocations dal
    INNER JOIN viewMELVAVELSiteConceptDevices v
        ON dal.DeviceId = v.DeviceId
    INNER JOIN Locations l
        ON l.LocationId = dal.LocationId
    INNER JOIN AreaSites asi
        ON asi.AreaId = l.AreaId
WHERE (v.SiteId = @siteId OR v.IsSiteDevice = 1) AND v.AccountId = @accountId
    AND asi.SiteId = @siteId";
    }
}
