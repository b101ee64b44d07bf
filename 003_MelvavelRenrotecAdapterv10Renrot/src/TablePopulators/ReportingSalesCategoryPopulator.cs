/*
 * Copies the links between reporting category items and sales categories for one account into a
 * ReportingSalesCategoryItems table. The DependsOn attributes match the two foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ReportingCategoryPopulator))]
    [DependsOn(typeof(SalesCategoryPopulator))]
    class ReportingSalesCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ReportingSalesCategoryItems";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The composite key allows each pairing of a reporting category and a sales
                // category only once.
                return @"
CREATE TABLE [ReportingSalesCategoryItems] (
  [ReportingCategoryItemId] uniqueidentifier NOT NULL
, [SalesCategoryId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_ReportingSalesCategoryItems] PRIMARY KEY ([ReportingCategoryItemId], [SalesCategoryId])
, CONSTRAINT [FK_ReportingSalesCategoryItems_ReportingCategoryItems] FOREIGN KEY ([ReportingCategoryItemId]) REFERENCES [ReportingCategoryItems]([ReportingCategoryItemId])
, CONSTRAINT [FK_ReportingSalesCategoryItems_SalesCategories] FOREIGN KEY ([SalesCategoryId]) REFERENCES [SalesCategories]([SalesCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get {

                // The link table has no account column, so the join to ReportingCategoryItems
                // filters by the category's AccountId. The sales category side is not filtered.
                return @"
SELECT
    rs.ReportingCategoryItemId,
    rs.SalesCategoryId
FROM ReportingSalesCategoryItems rs
    INNER JOIN ReportingCategoryItems rc
        ON rs.ReportingCategoryItemId = rc.ReportingCategoryItemId
WHERE rc.AccountId = @accountId";
            }
        }
    }
}
