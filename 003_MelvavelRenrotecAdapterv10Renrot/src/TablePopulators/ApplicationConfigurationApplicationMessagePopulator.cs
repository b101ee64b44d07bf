/*
 * Copies the link rows that pair application configurations with application messages, one row for
 * each pairing, keyed by its own id. The DependsOn attributes name the populators for the two
 * tables that the link's foreign keys reference.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
	[DependsOn(typeof(ApplicationConfigurationPopulator))]
	[DependsOn(typeof(ApplicationMessagePopulator))]
    class ApplicationConfigurationApplicationMessagePopulator : TablePopulator
    {
		protected override string DestinationTableName
        {
            get { return "ApplicationConfigurationApplicationMessages"; }
		}

        protected override string CREATE_SQL
        {
            get { 
				// Each link carries its own uniqueidentifier primary key rather than a composite
				// key, so the table itself does not stop the same configuration and message from
				// being paired twice.
				return @"
CREATE TABLE [ApplicationConfigurationApplicationMessages] (
  [ApplicationConfigurationApplicationMessageId] uniqueidentifier NOT NULL
, [ApplicationConfigurationId] uniqueidentifier NOT NULL
, [ApplicationMessageId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ApplicationConfigurationApplicationMessages] PRIMARY KEY ([ApplicationConfigurationApplicationMessageId])
, CONSTRAINT [FK_ApplicationConfigurationApplicationConfigurationApplicationMessage] FOREIGN KEY ([ApplicationConfigurationId]) REFERENCES [ApplicationConfigurations]([ApplicationConfigurationId])
, CONSTRAINT [FK_ApplicationMessageApplicationConfigurationApplicationMessage] FOREIGN KEY ([ApplicationMessageId]) REFERENCES [ApplicationMessages]([ApplicationMessageId])
)";
			}
		}

        protected override string SELECT_SQL
        {
            get
            {
				// This query is unfiltered, like the configuration and message queries, so both
				// ends of every copied link are copied as well.
				return @"
SELECT 
	ApplicationConfigurationApplicationMessageId,
	ApplicationConfigurationId,
	ApplicationMessageId
FROM ApplicationConfigurationApplicationMessages";
            }
        }
    }
}
