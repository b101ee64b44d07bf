/*
 * Copies an account's component category tags, just id and tag name, into a local
 * ComponentCategoryTags table; no DependsOn is declared, and the table has no foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class ComponentCategoryTagPopulator : TablePopulator
    {
        protected override string DestinationTableName => "ComponentCategoryTags";

        protected override string CREATE_SQL => @"
CREATE TABLE [ComponentCategoryTags] (
  [ComponentCategoryTagId] uniqueidentifier NOT NULL
, [TagName] ntext NOT NULL
, CONSTRAINT [PK_ComponentCategoryTagId] PRIMARY KEY ([ComponentCategoryTagId])
)";

        protected override string SELECT_SQL => @"
SELECT 
    ComponentCategoryTagId,
    TagName
FROM ComponentCategoryTags
WHERE AccountId = @accountId";
    }
}
