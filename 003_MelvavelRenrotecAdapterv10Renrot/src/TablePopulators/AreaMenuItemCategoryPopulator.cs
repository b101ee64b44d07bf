/*
 * Copies area to menu-item-category links for one site into AreaMenuItemCategories, using the same
 * AreaSites join as the other area tables to limit rows to areas linked to @siteId.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(AreaSitePopulator))]
    class AreaMenuItemCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "AreaMenuItemCategories";
            }
        }

        /// <summary>
        /// Unlike the other area tables here, this one declares only a primary key and no foreign
        /// keys, so its AreaId and MenuItemCategoryId values are not checked against Areas or a
        /// category table by the database.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
                    CREATE TABLE [AreaMenuItemCategories](
                          [AreaMenuItemCategoryId] uniqueidentifier NOT NULL
                        , [AreaId] uniqueidentifier NOT NULL
                        , [MenuItemCategoryId] uniqueidentifier NOT NULL
                        , CONSTRAINT [PK_AreaMenuItemCategories] PRIMARY KEY ([AreaMenuItemCategoryId])
                    )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
                    SELECT
                        amic.AreaMenuItemCategoryId,
                        amic.AreaId,
                        amic.MenuItemCategoryId
                    FROM AreaMenuItemCategories amic
                        INNER JOIN AreaSites asi 
                              ON asi.AreaId = amic.AreaId
                        WHERE asi.SiteId = @siteId";
            }
        }

    }
}
