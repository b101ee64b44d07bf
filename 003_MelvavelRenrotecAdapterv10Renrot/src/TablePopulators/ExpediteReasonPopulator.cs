/*
 * Supplies the SQL for the ExpediteReasons table: a two-column CREATE for the destination and a
 * SELECT for one account's reasons.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class ExpediteReasonPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "ExpediteReasons"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [ExpediteReasons] (
  [ExpediteReasonId] uniqueidentifier NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_ExpediteReasons] PRIMARY KEY ([ExpediteReasonId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Only rows with AccountId equal to @accountId are read; the key and description
                // map directly onto the created columns.
                return @"
SELECT
    ExpediteReasonId,
    Description
FROM ExpediteReasons
WHERE AccountId = @accountId";
            }
        }
    }
}
