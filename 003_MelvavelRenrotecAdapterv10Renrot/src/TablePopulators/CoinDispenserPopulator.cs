/*
 * Copies the coin dispensers of one site into a CoinDispensers table, each with a name, COM port
 * number and disabled flag.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class CoinDispenserPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "CoinDispensers"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [CoinDispensers] (
  [CoinDispenserId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NULL
, [ComPort] int NOT NULL
, [Disabled] bit NOT NULL
, CONSTRAINT [PK_CoinDispensers] PRIMARY KEY ([CoinDispenserId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The source is filtered on SiteId, but the destination table has no SiteId
                // column, so copied rows do not record their site.
                return @"
SELECT
    CoinDispenserId,
    Name,
    ComPort,
    Disabled
FROM CoinDispensers
WHERE SiteId = @siteId";
            }
        }
    }
}
