/*
 * Supplies the SQL for the ListenerTypes table: a CREATE with id, name and optional description,
 * and a SELECT over the whole source table.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ListenerTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "ListenerTypes"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ListenerTypes] (
  [ListenerTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, CONSTRAINT [PK_ListenerTypes] PRIMARY KEY ([ListenerTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Has no WHERE clause and uses no @accountId, so every listener type row is read
                // regardless of account.
                return @"
SELECT
    ListenerTypeId,
    Name,
    Description
FROM ListenerTypes";

            }
        }
    }
}
