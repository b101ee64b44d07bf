/*
 * Copies the site to menu-item-category links for one site into StaffFacingSiteMenuItemCategories;
 * DependsOn names the site and menu item category populators.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    class StaffFacingSiteMenuItemCategoriesPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "StaffFacingSiteMenuItemCategories";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // Only a primary key on StaffFacingSiteMenuItemCategoryId is declared, so SiteId
                // and MenuItemCategoryId are not checked against other tables by the database.
                return @"
                    CREATE TABLE [StaffFacingSiteMenuItemCategories](
                          [StaffFacingSiteMenuItemCategoryId] uniqueidentifier NOT NULL
                        , [SiteId] uniqueidentifier NOT NULL
                        , [MenuItemCategoryId] uniqueidentifier NOT NULL
                        , CONSTRAINT [PK_StaffFacingSiteMenuItemCategories] PRIMARY KEY ([StaffFacingSiteMenuItemCategoryId])
                    )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // SiteId is filtered directly on @siteId with no join, and is kept as a column, so
                // every copied row carries the same SiteId.
                return @"
                    SELECT
                        StaffFacingSiteMenuItemCategoryId,
                        SiteId,
                        MenuItemCategoryId
                    FROM StaffFacingSiteMenuItemCategories
                        WHERE SiteId = @siteId";
            }
        }
    }
}
