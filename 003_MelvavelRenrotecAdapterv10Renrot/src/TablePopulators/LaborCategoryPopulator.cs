/*
 * Defines the LaborCategories table, which has no foreign keys and no DependsOn, and reads one
 * account's labor categories into it.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class LaborCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName => @"LaborCategories";
        protected override string CREATE_SQL => @"
CREATE TABLE [LaborCategories]
(
	[LaborCategoryId] UNIQUEIDENTIFIER NOT NULL
    ,[Name] NVARCHAR(255) NOT NULL
    ,[Description] NVARCHAR(255) NULL
    ,[ExternalCode] INT NULL
    ,CONSTRAINT [PK_LaborCategories] PRIMARY KEY ([LaborCategoryId])
)";

        /// <summary>
        /// AccountId only filters the rows and is not copied. Description and ExternalCode may be
        /// null.
        /// </summary>
        protected override string SELECT_SQL => @"
SELECT
	LaborCategoryId,
    Name,
    Description,
    ExternalCode
FROM LaborCategories
WHERE AccountId = @accountId";
    }
}
