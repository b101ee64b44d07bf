/*
 * Supplies the SQL for the Gratuities table: the destination schema and an account-scoped SELECT
 * with the same ten columns in the same order.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class GratuityPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "Gratuities"; } }

        protected override string CREATE_SQL
        {
            get
            {
                // Name, ExternalCode and NumberInPartyThreshold are the only nullable columns, so
                // source rows must carry values for every flag and for Amount; numeric(18,6) keeps
                // six decimal places of Amount.
                return @"
CREATE TABLE [Gratuities] (
  [GratuityId] uniqueidentifier NOT NULL
, [Name] nvarchar(2000) NULL
, [Amount] numeric(18,6) NOT NULL
, [ExternalCode] int NULL
, [IsActive] bit NOT NULL
, [IsPercentage] bit NOT NULL
, [AllowUserDefinableAmount] bit NOT NULL
, [ApplyAutomatically] bit NOT NULL
, [NumberInPartyThreshold] int NULL
, [IsBasedOnNetSales] bit NOT NULL
, CONSTRAINT [PK_GratuityId] PRIMARY KEY ([GratuityId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Restricted to @accountId; inactive gratuities are still read, with IsActive
                // carried across as a column.
                return @"
SELECT GratuityId,
        Name,
        Amount,
        ExternalCode,
        IsActive,
        IsPercentage,
        AllowUserDefinableAmount,
        ApplyAutomatically,
        NumberInPartyThreshold,
        IsBasedOnNetSales
FROM Gratuities
WHERE AccountId = @accountId";
            }
        }
    }
}
