/*
 * Creates the destination ServingOptionCategoryTags table of tag ids and names and copies every
 * tag belonging to @accountId, with no site filter. It depends on nothing, and
 * ServingOptionCategoryPopulator depends on it because categories reference these tags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ServingOptionCategoryTagPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ServingOptionCategoryTags"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ServingOptionCategoryTags] (
  [ServingOptionCategoryTagId] uniqueidentifier NOT NULL
, [TagName] ntext NOT NULL
, CONSTRAINT [PK_ServingOptionCategoryTags] PRIMARY KEY ([ServingOptionCategoryTagId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    ServingOptionCategoryTagId
	,TagName
FROM ServingOptionCategoryTags
WHERE AccountId = @accountId";
            }
        }
    }
}
