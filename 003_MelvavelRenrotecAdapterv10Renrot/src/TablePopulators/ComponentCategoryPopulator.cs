/*
 * Copies an account's component categories into ComponentCategories, whose optional
 * ComponentCategoryTagId references the ComponentCategoryTags table built by the populator named
 * in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentCategoryTagPopulator))]
    internal class ComponentCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName => 
            "ComponentCategories";

        /// <summary>
        /// ComponentCategoryTagId is nullable, so a category need not carry a tag;
        /// KitchenDisplayOrder and ComponentsDisplay default to 0 when an insert omits them.
        /// </summary>
        protected override string CREATE_SQL => @"
CREATE TABLE [ComponentCategories] (
  [ComponentCategoryId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [DisplayOrder] int NOT NULL
, [ExternalCode] int NULL
, [ComponentCategoryTagId] uniqueidentifier NULL
, [IsSplittable] bit NULL
, [NumberOfPlacements] int NULL
, [BackgroundColor] nvarchar(50) NULL
, [KitchenDisplayOrder] int DEFAULT ((0)) NOT NULL
, [ComponentsDisplay] int DEFAULT ((0)) NOT NULL
, CONSTRAINT [PK_ComponentCategories] PRIMARY KEY ([ComponentCategoryId])
, CONSTRAINT [FK_ComponentCategoryTagComponentCategory] FOREIGN KEY ([ComponentCategoryTagId]) REFERENCES [ComponentCategoryTags]([ComponentCategoryTagId])
)";

        /// <summary>
        /// Rows are read straight from ComponentCategories by AccountId, with no join, and the
        /// AccountId column itself is not copied.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
    ComponentCategoryId,
    Name,
    Description,
    DisplayOrder,
    ExternalCode,
    ComponentCategoryTagId,
    IsSplittable,
    NumberOfPlacements,
    BackgroundColor,
    KitchenDisplayOrder,
    ComponentsDisplay
FROM ComponentCategories
WHERE AccountId = @accountId";
    }
}
