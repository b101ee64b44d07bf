/*
 * Creates the destination ServingOptionCategories table and copies the account's serving option
 * categories, which ServingOptions rows then reference.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ServingOptionCategoryTagPopulator))]
    class ServingOptionCategoryPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "ServingOptionCategories"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // ServingOptionCategoryTagId is nullable, so a category without a tag passes the
                // foreign key. A non-null tag must already exist in ServingOptionCategoryTags,
                // which is why the tag populator is a dependency. MaxAllowed defaults to 0 but,
                // unlike MinRequired, accepts NULL.
                return @"
CREATE TABLE [ServingOptionCategories] (
  [ServingOptionCategoryId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [DisplayOrder] int NOT NULL
, [ExternalCode] int NULL
, [MinRequired] int DEFAULT ((0)) NOT NULL
, [ServingOptionCategoryTagId] uniqueidentifier NULL
, [MaxAllowed] int DEFAULT ((0)) NULL
, [AutoApplyOptionsToLikeComponents] bit DEFAULT ((0)) NOT NULL
, [BackgroundColor] nvarchar(50) NULL
, CONSTRAINT [PK_ServingOptionCategories] PRIMARY KEY ([ServingOptionCategoryId])
, CONSTRAINT [FK_ServingOptionCategoryTagServingOptionCategory] FOREIGN KEY ([ServingOptionCategoryTagId]) REFERENCES [ServingOptionCategoryTags]([ServingOptionCategoryTagId])
)";
            }
        }
        
        protected override string SELECT_SQL
        {
            get
            {
                // Filters on the source AccountId only, with no site scope, and AccountId itself
                // is not a destination column.
                return @"
SELECT
ServingOptionCategoryId,
Name,
Description,
DisplayOrder,
ExternalCode,
MinRequired,
ServingOptionCategoryTagId,
MaxAllowed,
AutoApplyOptionsToLikeComponents,
BackgroundColor
FROM ServingOptionCategories
WHERE AccountId = @accountId";
            }
        }
    }
}
