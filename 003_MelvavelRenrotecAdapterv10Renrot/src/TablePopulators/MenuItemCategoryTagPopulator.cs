/*
 * Defines the MenuItemCategoryTags table, with a GUID key and a required TagName, and the query
 * that copies one account's tags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class MenuItemCategoryTagPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "MenuItemCategoryTags"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [MenuItemCategoryTags] (
  [MenuItemCategoryTagId] uniqueidentifier NOT NULL
, [TagName] ntext NOT NULL
, CONSTRAINT [PK_MenuItemCategoryTags] PRIMARY KEY ([MenuItemCategoryTagId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    MenuItemCategoryTagId,
    TagName
FROM MenuItemCategoryTags
WHERE AccountId = @accountId";
            }
        }
    }
}
