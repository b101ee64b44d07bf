/*
 * Creates the ServingOptionCategoryMediaItems table and copies the media item links of serving
 * option categories that belong to one account. The column names in the query match the create
 * statement exactly, including DiaplayOrder.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class ServingOptionCategoryMediaItemPopulator : TablePopulator
    {

        protected override string DestinationTableName
        {
            get { return "ServingOptionCategoryMediaItems"; }
        }

        /// <summary>
        /// MediaItemPresentationTypeId is nullable here, and no foreign keys are declared, so this
        /// create does not depend on other tables existing.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ServingOptionCategoryMediaItems] (
  [ServingOptionCategoryMediaItemId] uniqueidentifier NOT NULL
, [ServingOptionCategoryId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DiaplayOrder] int NULL
, [MediaItemPresentationTypeId] uniqueidentifier NULL
, CONSTRAINT [PK_ServingOptionCategoryMediaItemId] PRIMARY KEY ([ServingOptionCategoryMediaItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    ServingOptionCategoryMediaItems.ServingOptionCategoryMediaItemId,
    ServingOptionCategoryMediaItems.ServingOptionCategoryId, 
    ServingOptionCategoryMediaItems.MediaItemId,
    ServingOptionCategoryMediaItems.DiaplayOrder, 
    ServingOptionCategoryMediaItems.MediaItemPresentationTypeId
FROM
    ServingOptionCategoryMediaItems INNER JOIN
                         ServingOptionCategories ON ServingOptionCategoryMediaItems.ServingOptionCategoryId = ServingOptionCategories.ServingOptionCategoryId
WHERE ServingOptionCategories.AccountId = @accountId";
            }
        }
    }
}
