/*
 * Defines the MenuItemCategoryItems table, which links menu items to categories with an active
 * flag and a display order. It is filled with the links whose menu item appears in
 * viewSiteMenuItems for one site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemPopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    internal class MenuItemCategoryItemPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemCategoryItems"; }
        }

        /// <summary>
        /// Both foreign keys require MenuItems and MenuItemCategories to exist before this
        /// statement runs. IsActive defaults to 0.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemCategoryItems] (
  [MenuItemCategoryItemId] uniqueidentifier NOT NULL
, [MenuItemCategoryId] uniqueidentifier NULL
, [MenuItemId] uniqueidentifier NULL
, [IsActive] bit NOT NULL DEFAULT(0)
, [DisplayOrder] int NULL
, CONSTRAINT [PK_MenuItemCategoryItems] PRIMARY KEY ([MenuItemCategoryItemId])
, CONSTRAINT [FK_MenuItem] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_MenuItemCategory] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories]([MenuItemCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT mici.MenuItemCategoryItemId
	,mici.MenuItemCategoryId
	,mici.MenuItemId
	,mici.IsActive
    ,mici.DisplayOrder
FROM MenuItemCategoryItems mici
INNER JOIN viewSiteMenuItems smi ON mici.MenuItemId = smi.MenuItemId
WHERE smi.SiteId = @siteId
GROUP BY mici.MenuItemCategoryItemId
	,mici.MenuItemCategoryId
	,mici.MenuItemId
	,mici.IsActive
    ,mici.DisplayOrder";
            }
        }
    }
}
