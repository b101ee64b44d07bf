/*
 * Copies one account's reporting category items into a ReportingCategoryItems table, with a name,
 * description and optional external code for each.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ReportingCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ReportingCategoryItems";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ReportingCategoryItems] (
  [ReportingCategoryItemId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] ntext NOT NULL
, [ExternalCode] int
, CONSTRAINT [PK_ReportingCategoryItems] PRIMARY KEY ([ReportingCategoryItemId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The source is filtered on AccountId, which the destination table does not keep.
                return @"
SELECT
	ReportingCategoryItemId,
	Name,
	Description,
    ExternalCode
FROM ReportingCategoryItems
WHERE AccountId = @accountId";
            }
        }
    }
}
