/*
 * Creates the MenuItemTypes table in the destination and fills it from the source table of the
 * same name, unfiltered, since the select uses neither @siteId nor @accountId and the base class
 * binds neither.
 */
using Melvavel.RenrotecAdapter_v_1_0.Adapters;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class MenuItemTypePopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemTypes"; }
        }

        /// <summary>
        /// MenuItemPopulator's foreign key on MenuItemTypeId points at this table.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return
 @"
CREATE TABLE [MenuItemTypes] (
  [MenuItemTypeId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(100) NULL
, [EnumName] nvarchar(50) NOT NULL
, [ExternalCode] int NULL
, CONSTRAINT [PK_MenuItemTypes] PRIMARY KEY ([MenuItemTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	MenuItemTypeId,
	Name,
	Description,
	EnumName,
	ExternalCode
from MenuItemTypes;";
            }
        }
    }
}
