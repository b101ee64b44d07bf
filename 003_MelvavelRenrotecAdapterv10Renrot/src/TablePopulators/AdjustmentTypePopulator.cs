/*
 * Copies every adjustment type, with its name, description and enum name, into an AdjustmentTypes
 * table that adjustment reasons reference.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class AdjustmentTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "AdjustmentTypes"; }
        }

        protected override string CREATE_SQL
        {
            get 
            {
                return @"
CREATE TABLE [AdjustmentTypes] (
  [AdjustmentTypeID] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [EnumName] nvarchar(50) NOT NULL
, CONSTRAINT [PK_AdjustmentTypes] PRIMARY KEY ([AdjustmentTypeID])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The query has no site or account parameter, so every type in the source is
                // copied.
                return @"
SELECT
	AdjustmentTypeID,
	Name,
	Description,
	EnumName
FROM AdjustmentTypes";
            }
        }
    }
}
