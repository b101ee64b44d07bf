/*
 * Defines the destination ServingOptions table and copies all of the account's serving options,
 * active or not, since the query does not filter on IsActive.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ServingOptionCategoryPopulator))]
    class ServingOptionPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ServingOptions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // ServingOptionCategoryId is NOT NULL and has a foreign key, so every copied
                // option needs its category in ServingOptionCategories.
                // ServingOptionCategoryPopulator fills that table using the same @accountId
                // filter, and an option whose category falls outside that set would fail the
                // insert.
                return @"
CREATE TABLE [ServingOptions] (
  [ServingOptionId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [DisplayOrder] int NOT NULL
, [ServingOptionCategoryId] uniqueidentifier NOT NULL
, [ExternalCode] int NULL
, [ChangeMenuItemTotalPriceByPct] float DEFAULT ((0)) NULL
, [PrepDescription] ntext NULL
, [PrepType] int DEFAULT ((5)) NULL
, [IsActive] bit NOT NULL
, [KitchenTiming] int NULL
, CONSTRAINT [PK_ServingOptions] PRIMARY KEY ([ServingOptionId])
, CONSTRAINT [FK_ServingOptionCategoryServingOption] FOREIGN KEY ([ServingOptionCategoryId]) REFERENCES [ServingOptionCategories]([ServingOptionCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    ServingOptionId,
    Name,
    Description,
    DisplayOrder,
    ServingOptionCategoryId,
    ExternalCode,
    ChangeMenuItemTotalPriceByPct,
    PrepDescription,
    PrepType,
    IsActive,
    KitchenTiming
FROM ServingOptions
WHERE AccountId = @accountId";
            }
        }
    }
}
