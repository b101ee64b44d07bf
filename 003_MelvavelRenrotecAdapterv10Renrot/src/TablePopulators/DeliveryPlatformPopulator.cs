/*
 * Copies the DeliveryPlatforms rows into a local table with the same six columns and the same
 * primary key.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// A lookup table copied whole, inactive platforms included. WebOrderingChowlyDeliveryPlatforms
    /// refers to it.
    /// </summary>
    internal class DeliveryPlatformPopulator : TablePopulator
    {
        protected override string DestinationTableName => "DeliveryPlatforms";

        /// <summary>
        /// There are no foreign keys and no DependsOn attribute, so no dependency edge leads into
        /// this populator.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [DeliveryPlatforms] (
  [DeliveryPlatformId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] nvarchar(500) NULL
, [EnumName] nvarchar(50) NOT NULL
, [EnumValue] int NOT NULL
, [IsActive] bit NOT NULL
, CONSTRAINT [PK_DeliveryPlatforms] PRIMARY KEY ([DeliveryPlatformId])
)";

        protected override string SELECT_SQL => @"
SELECT
    DeliveryPlatformId,
    Name,
    Description,
    EnumName,
    EnumValue,
    IsActive
FROM DeliveryPlatforms";
    }
}
