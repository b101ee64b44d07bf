/*
 * Defines the MenuItemCategories table with display, upsell, payment pre-authorization and UI
 * visibility settings, and fills it with one account's categories. Each category may point at a
 * tag in MenuItemCategoryTags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(MenuItemCategoryTagPopulator))]
    internal class MenuItemCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MenuItemCategories"; } }

        /// <summary>
        /// The tag foreign key requires MenuItemCategoryTags to exist first. MenuItemCategoryTagId
        /// is nullable, so untagged categories are allowed, and IsPaymentPreAuthRequired defaults
        /// to 0.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemCategories] (
  [MenuItemCategoryId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [DisplayOrder] int NULL
, [ShouldUpSell] bit NOT NULL
, [MenuItemCategoryTagId] uniqueidentifier NULL
, [IsPaymentPreAuthRequired] bit DEFAULT ((0)) NOT NULL
, [DisplayInGuestUI] bit NOT NULL
, [DisplayInStaffUI] bit NOT NULL
, [BackgroundColor] nvarchar(50) NULL
, [ExternalCode] [int] NULL
, CONSTRAINT [PK_MenuItemCategories] PRIMARY KEY ([MenuItemCategoryId])
, CONSTRAINT [FK_MenuItemCategoryTagMenuItemCategory] FOREIGN KEY ([MenuItemCategoryTagId]) REFERENCES [MenuItemCategoryTags]([MenuItemCategoryTagId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MenuItemCategoryId,
    Name,
    Description,
    DisplayOrder,
    ShouldUpSell,
    MenuItemCategoryTagId,
    IsPaymentPreAuthRequired,
    DisplayInGuestUI,
    DisplayInStaffUI, 
    BackgroundColor,
    ExternalCode
FROM MenuItemCategories
WHERE AccountId = @accountId";
            }
        }
    }
}
