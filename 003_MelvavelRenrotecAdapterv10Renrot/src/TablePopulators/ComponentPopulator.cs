/*
 * Copies an account's components into a local Components table, each referencing a row of
 * ComponentCategories, the table built by the populator named in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentCategoryPopulator))]
    internal class ComponentPopulator : TablePopulator
    {
        protected override string DestinationTableName => "Components";

        /// <summary>
        /// PrepType is nullable with a default of 5, and KitchenDisplayOrder and CoverCount default
        /// to 0; StartDateTime and EndDateTime may both be null.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [Components] (
  [ComponentId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [DisplayOrder] int NOT NULL
, [ComponentCategoryId] uniqueidentifier NOT NULL
, [ExternalCode] int NULL
, [PrepDescription] ntext NULL
, [PrepType] int DEFAULT ((5)) NULL
, [IsActive] bit NOT NULL
, [KitchenDisplayOrder] int DEFAULT ((0)) NOT NULL
, [StartDateTime] datetime NULL
, [EndDateTime] datetime NULL
, [CoverCount] numeric(6,2) DEFAULT ((0)) NOT NULL
, [PrintOption] int NOT NULL
, CONSTRAINT [PK_Components] PRIMARY KEY ([ComponentId])
, CONSTRAINT [FK_ComponentCategoryComponent] FOREIGN KEY ([ComponentCategoryId]) REFERENCES [ComponentCategories]([ComponentCategoryId])
)";

        protected override string SELECT_SQL => @"
SELECT
    ComponentId
	,Name
	,Description
	,DisplayOrder
	,ComponentCategoryId
	,ExternalCode
	,PrepDescription
	,PrepType
	,IsActive
	,KitchenDisplayOrder
	,StartDateTime
	,EndDateTime
    ,CoverCount
    ,PrintOption
FROM Components
WHERE AccountId = @accountId
ORDER BY ComponentId";
    }
}
