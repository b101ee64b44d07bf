/*
 * Copies an account's convenience center categories into ConvenienceCenterCategories; the class
 * declares no DependsOn and its table has no foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ConvenienceCenterCategoriesPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ConvenienceCenterCategories";
            }
        }

        /// <summary>
        /// Description is the only nullable column; Name, DisplayOrder and IsActive must all be
        /// present in every copied row, and ConvenienceCenterCategoryId is the primary key.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"CREATE TABLE [ConvenienceCenterCategories] (
                            [ConvenienceCenterCategoryId] UNIQUEIDENTIFIER  NOT NULL,
                            [Name]                        NVARCHAR (4000)   NOT NULL,
                            [Description]                 NVARCHAR (4000)   NULL,
                            [DisplayOrder]                INT               NOT NULL,
                            [IsActive]                    BIT               NOT NULL,
                            CONSTRAINT [PK_ConvenienceCenterCategories] PRIMARY KEY ([ConvenienceCenterCategoryId])
                        )";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Rows are filtered on the AccountId column of the source table, which is not
                // copied, so the local table holds no account column.
                return @"SELECT [ConvenienceCenterCategoryId]
                          ,[Name]
                          ,[Description]
                          ,[DisplayOrder]
                          ,[IsActive]
                            FROM [ConvenienceCenterCategories]
                            WHERE [AccountId] = @accountId";
            }
        }
    }
}
