/*
 * Creates the ServingOptionMediaItems table and copies media item links for serving options owned
 * by one account, with their display order and presentation type.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class ServingOptionMediaItemPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "ServingOptionMediaItems"; }
        }

        /// <summary>
        /// No primary or foreign keys are declared. MediaItemPresentationTypeId is required here,
        /// but DisplayOrder may be NULL.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [ServingOptionMediaItems] (
  [ServingOptionMediaItemId] uniqueidentifier NOT NULL
, [ServingOptionId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    ServingOptionMediaItems.ServingOptionMediaItemId,
    ServingOptionMediaItems.ServingOptionId,
    ServingOptionMediaItems.MediaItemId, 
    ServingOptionMediaItems.DisplayOrder,
    ServingOptionMediaItems.MediaItemPresentationTypeId
FROM
    ServingOptionMediaItems INNER JOIN
                         ServingOptions ON ServingOptionMediaItems.ServingOptionId = ServingOptions.ServingOptionId
WHERE        (ServingOptions.AccountId = @accountId)";
            }
        }
    }
}
