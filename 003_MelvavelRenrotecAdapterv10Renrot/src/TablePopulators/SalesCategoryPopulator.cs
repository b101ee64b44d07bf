/*
 * Creates the SalesCategories table and copies the account's sales categories into it, with
 * columns in the same order as CREATE_SQL, since the base class copies them by index.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    internal class SalesCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "SalesCategories"; }
        }

        /// <summary>
        /// MenuItemPopulator's foreign key on SalesCategoryId references this table, and that
        /// populator depends on this one.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return
 @"
CREATE TABLE [SalesCategories] (
  [SalesCategoryId] uniqueidentifier NOT NULL
, [Name] nvarchar(100) NOT NULL
, [Description] ntext NOT NULL
, [ExternalCode] int
, [TipShareCalcExcluded] [bit] NOT NULL DEFAULT ((0))
, CONSTRAINT [PK_SalesCategories] PRIMARY KEY ([SalesCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
	SalesCategoryId,
	Name,
	Description,
    ExternalCode,
    TipShareCalcExcluded
FROM SalesCategories
WHERE AccountId = @accountId";
            }
        }
    }
}
