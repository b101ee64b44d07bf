/*
 * Defines the MediaItems table and the query that fills it with one account's media items. Each
 * row is keyed by MediaItemId and has a required MediaTypeId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class MediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MediaItems"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MediaItems] (
  [MediaItemId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [MediaTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MediaItems] PRIMARY KEY ([MediaItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MediaItemId,
    Name,
    Description,
    MediaTypeId
FROM MediaItems
WHERE AccountId = @accountId";
            }
        }
    }
}
