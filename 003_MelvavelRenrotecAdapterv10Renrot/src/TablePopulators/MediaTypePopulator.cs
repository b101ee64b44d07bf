/*
 * Defines the MediaTypes table, keyed by MediaTypeId with required ntext Name and Description, and
 * the query that copies it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class MediaTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MediaTypes"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MediaTypes] (
  [MediaTypeId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_MediaTypes] PRIMARY KEY ([MediaTypeId])
)";
            }
        }

        /// <summary>
        /// Reads every media type without an account or site filter.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MediaTypeId,
    Name,
    Description
FROM MediaTypes";
            }
        }
    }
}
