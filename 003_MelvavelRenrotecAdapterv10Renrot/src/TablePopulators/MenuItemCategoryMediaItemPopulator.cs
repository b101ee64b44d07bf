/*
 * Defines the MenuItemCategoryMediaItems table, which attaches media items to menu categories with
 * an order and a presentation type. It is filled with the links whose category belongs to one
 * account.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MediaItemPresentationTypePopulator))]
    [DependsOn(typeof(MediaItemPopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    internal class MenuItemCategoryMediaItemPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MenuItemCategoryMediaItems"; } }

        /// <summary>
        /// The three foreign keys require MediaItemPresentationTypes, MediaItems and
        /// MenuItemCategories to exist first. Every inserted row must reference ids present in
        /// those tables.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemCategoryMediaItems] (
  [MenuItemCategoryMediaItemId] uniqueidentifier NOT NULL
, [MenuItemCategoryId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [DisplayOrder] int NOT NULL
, [MediaItemPresentationTypeId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_MenuItemCategoryMediaItems] PRIMARY KEY ([MenuItemCategoryMediaItemId])
, CONSTRAINT [FK_MenuItemCategoryMediaItems_MediaItemPresentationType] FOREIGN KEY ([MediaItemPresentationTypeId]) REFERENCES [MediaItemPresentationTypes]([MediaItemPresentationTypeId])
, CONSTRAINT [FK_MenuItemCategoryMediaItems_MediaItems] FOREIGN KEY ([MediaItemId]) REFERENCES [MediaItems]([MediaItemId])
, CONSTRAINT [FK_MenuItemCategoryMediaItems_MenuItemCategories] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories]([MenuItemCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT micmi.MenuItemCategoryMediaItemId,
		micmi.MenuItemCategoryId,
		micmi.MediaItemId,
		ISNULL(micmi.DisplayOrder,1) DisplayOrder,
		micmi.MediaItemPresentationTypeId

FROM MenuItemCategoryMediaItems micmi
	INNER JOIN MenuItemCategories mic
		ON micmi.MenuItemCategoryId = mic.MenuItemCategoryId
WHERE mic.AccountId = @accountId";
            }
        }
    }
}
