/*
 * Declares the local table that attaches media items to menu items, with a display order and a
 * presentation type, and the query that pulls those attachments for a single site. It has no
 * DependsOn attribute, and its CREATE statement declares no key or foreign key constraints, so no
 * other table must exist before it runs.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         MenuItemMediaItem table populator
    ///     </summary>
    internal class MenuItemMediaItemPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            get { return "MenuItemMediaItems"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [MenuItemMediaItems] (
  [MenuItemMediaItemId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NOT NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
)";
            }
        }

        /// <summary>
        ///     The select sql.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                // The join to viewSiteMenuItems on MenuItemId, filtered by SiteId, keeps only
                // attachments for menu items at @siteId. The GROUP BY works as a de-duplication
                // step for when the view yields the same menu item more than once for that site.
                return @"
SELECT
    MenuItemMediaItems.MenuItemMediaItemId,
    MenuItemMediaItems.MenuItemId,
    MenuItemMediaItems.MediaItemId,
    MenuItemMediaItems.DisplayOrder,
    MenuItemMediaItems.MediaItemPresentationTypeId
FROM            MenuItemMediaItems 

	INNER JOIN viewSiteMenuItems smi
		ON MenuItemMediaItems.MenuItemId = smi.MenuItemId

WHERE smi.SiteId = @siteId

GROUP BY MenuItemMediaItems.MenuItemMediaItemId, MenuItemMediaItems.MenuItemId, MenuItemMediaItems.MediaItemId, MenuItemMediaItems.MediaDisplayTypeId, 
                         MenuItemMediaItems.DisplayOrder, MenuItemMediaItems.MediaItemPresentationTypeId
";
            }
        }
    }
}
