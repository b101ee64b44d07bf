/*
 * Defines the MediaShowMediaItems table and fills it for one account from the source
 * MediaShowItems table. Each row carries the display seconds and order of one media item.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MediaItemPopulator))]
    internal class MediaShowMediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MediaShowMediaItems"; } }

        /// <summary>
        /// No foreign key to MediaItems is declared, though MediaItemPopulator is named as a
        /// dependency.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MediaShowMediaItems] (
  [MediaShowMediaItemId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplaySeconds] int NOT NULL
, [DisplayOrder] int NOT NULL
, CONSTRAINT [PK_MediaShowMediaItems] PRIMARY KEY ([MediaShowMediaItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MediaShowItemId as MediaShowMediaItemId,
    MediaItemId,
    DisplaySeconds,
    DisplayOrder
FROM MediaShowItems
WHERE AccountId = @accountId";
            }
        }
    }
}
