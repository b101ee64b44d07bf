/*
 * Creates the destination PricingLevels table and copies only the pricing levels that some pricing
 * row at the site refers to, with no account filter.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class PricingLevelPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "PricingLevels"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PricingLevels] (
  [PricingLevelId] uniqueidentifier NOT NULL
, [Layer] smallint NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [Price] float NOT NULL
, CONSTRAINT [PK_PricingLevels] PRIMARY KEY ([PricingLevelId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The leading semicolon ends any earlier statement, which T-SQL requires before
                // WITH. The CTE takes PricingLevelId from the same four functions that
                // PricingLevelJunctionPopulator reads, and UNION collapses repeats so each level
                // joins once. For example, a level used by two menu items and one component yields
                // one row.
                return @"
;WITH PLJ AS (

	SELECT PricingLevelId
	    FROM dbo.fnGetSiteMenuItemPricing(@siteId)

	UNION

	SELECT PricingLevelId
	    FROM dbo.fnGetSiteMenuItemComponentServingOptionPricing(@siteId)

	UNION

	SELECT PricingLevelId
	    FROM dbo.fnGetSiteComponentPricing(@siteId)

    UNION

	SELECT PricingLevelId
	    FROM dbo.fnGetSiteComponentServingOptionsPricing(@siteId)
)
SELECT pl.PricingLevelId,
		pl.Layer,
		pl.Name,
		pl.Description,
		pl.Price
FROM PricingLevels pl
	INNER JOIN plj
		ON pl.PricingLevelId = plj.PricingLevelId";
            }
        }
        
    }
}
