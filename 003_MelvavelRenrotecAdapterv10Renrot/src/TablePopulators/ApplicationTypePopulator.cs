/*
 * Copies every application type, as an id with a name and description, into the ApplicationTypes
 * table that ApplicationConfigurations references.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ApplicationTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ApplicationTypes"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ApplicationTypes] (
  [ApplicationTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_ApplicationTypes] PRIMARY KEY ([ApplicationTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The query has no filter, so every application type in the source is copied.
                return @"
SELECT
	ApplicationTypeId,
	Name,
	Description
FROM ApplicationTypes";
            }
        }
    }
}
