namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The account's item reporting categories. They have no foreign keys, so there is no
    /// load-order dependency.
    /// </summary>
    internal class ItemReportingCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName => "ItemReportingCategories";

        protected override string CREATE_SQL => @"
CREATE TABLE [ItemReportingCategories] (
  [ItemReportingCategoryId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [AccountId] uniqueidentifier NOT NULL
, [ExternalCode] int NULL
, [ExternalCode2] nvarchar(100) NULL
, CONSTRAINT [PK_ItemReportingCategories] PRIMARY KEY ([ItemReportingCategoryId])
)";

        protected override string SELECT_SQL => @"
SELECT
    ItemReportingCategoryId,
    Name,
    AccountId,
    ExternalCode,
    ExternalCode2
FROM ItemReportingCategories
WHERE AccountId = @accountId";
    }
}
