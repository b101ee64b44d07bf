/*
 * Defines how the MediaDisplayTypes table is created and which source rows fill it. The table has
 * a GUID key and required ntext Name and Description columns.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class MediaDisplayTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MediaDisplayTypes"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MediaDisplayTypes] (
  [MediaDisplayTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_MediaDisplayType] PRIMARY KEY ([MediaDisplayTypeId])
)";
            }
        }

        /// <summary>
        /// There is no WHERE clause, so every source row is read regardless of account or site.
        /// </summary>
        protected override string SELECT_SQL
        {
            get { return @"
SELECT
    MediaDisplayTypeId,
    Name,
    Description
FROM MediaDisplayTypes"; }
        }
    }
}
