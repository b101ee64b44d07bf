/*
 * Builds the MenuItemPrepCategories table for one site. Each of the account's menu items gets the
 * prep category and prep time that apply at that site, and a site override takes precedence over
 * the item's own setting.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(PrepCategoryPopulator))]
    [DependsOn(typeof(MenuItemPopulator))]
    internal class MenuItemPrepCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "MenuItemPrepCategories"; }
        }

        /// <summary>
        /// The foreign keys require MenuItems and PrepCategories to exist first. PrepTimeInSeconds
        /// defaults to 0.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemPrepCategories] (
  [MenuItemPrepCategoryId] uniqueidentifier NOT NULL
, [MenuItemId] uniqueidentifier NOT NULL
, [PrepCategoryId] uniqueidentifier NOT NULL
, [PrepTimeInSeconds] int DEFAULT ((0)) NOT NULL
, CONSTRAINT [PK_MenuItemPrepCategories] PRIMARY KEY ([MenuItemPrepCategoryId])
, CONSTRAINT [FK_MenuItemPrepCategories_MenuItems] FOREIGN KEY ([MenuItemId]) REFERENCES [MenuItems]([MenuItemId])
, CONSTRAINT [FK_MenuItemPrepCategories_PrepCategories] FOREIGN KEY ([PrepCategoryId]) REFERENCES [PrepCategories]([PrepCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT 
	COALESCE(mipc.MenuItemPrepCategoryId, NEWID()) as MenuItemPrepCategoryId, 
	mi.MenuItemId, 
	COALESCE(mio.PrepCategoryId, mipc.PrepCategoryId) as PrepCategoryId, 
	COALESCE(mio.PrepTimeInSeconds, mipc.PrepTimeInSeconds) as PrepTimeInSeconds
FROM 
	MenuItems AS mi
    INNER JOIN Sites AS s
          ON s.AccountId = mi.AccountId
	LEFT JOIN MenuItemPrepCategories as mipc
		  ON mi.MenuItemId = mipc.MenuItemId
    LEFT JOIN MenuItemOverrides AS mio
          ON mi.MenuItemId = mio.MenuItemId
          AND s.Siteid = mio.SiteId
WHERE s.SiteId = @siteId 
AND COALESCE(mio.PrepCategoryId, mipc.PrepCategoryId) IS NOT NULL
GROUP BY
    mipc.MenuItemPrepCategoryId,
	mi.MenuItemId, 
	mio.PrepCategoryId, 
	mipc.PrepCategoryId, 
    mio.PrepTimeInSeconds,
	mipc.PrepTimeInSeconds";
            }
        }
    }
}
