/*
 * Creates the MenuMenuCategories link table and copies the links whose menu belongs to the
 * requested account. Its foreign keys point at Menus and MenuItemCategories, which the DependsOn
 * attributes name by their populators.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// Each foreign key in the create statement refers to a table built by one of these two
    /// populators.
    /// </summary>
    [DependsOn(typeof(MenuPopulator))]
    [DependsOn(typeof(MenuItemCategoryPopulator))]
    internal class MenuMenuCategoryPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "MenuMenuCategories"; }
        }

        /// <summary>
        /// IsFeatured defaults to 0 and cannot be NULL.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [MenuMenuCategories] (
  [MenuMenuCategoryId] uniqueidentifier NOT NULL
, [MenuId] uniqueidentifier NOT NULL
, [MenuItemCategoryId] uniqueidentifier NOT NULL
, [IsFeatured]  BIT  DEFAULT ((0)) NOT NULL
, CONSTRAINT [PK_MenuMenuCategories] PRIMARY KEY ([MenuMenuCategoryId])
, CONSTRAINT [FK_MenuMenuCategory_MenuCategories] FOREIGN KEY ([MenuItemCategoryId]) REFERENCES [MenuItemCategories]([MenuItemCategoryId])
, CONSTRAINT [FK_MenuMenuCategory_Menus] FOREIGN KEY ([MenuId]) REFERENCES [Menus]([MenuId])
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    MenuMenuCategories.MenuMenuCategoryId,
    MenuMenuCategories.MenuId,
    MenuMenuCategories.MenuItemCategoryId,
    MenuMenuCategories.IsFeatured
FROM MenuMenuCategories
    INNER JOIN Menus
        ON MenuMenuCategories.MenuId = Menus.MenuId
WHERE Menus.AccountId = @accountId";
            }
        }
    }
}
