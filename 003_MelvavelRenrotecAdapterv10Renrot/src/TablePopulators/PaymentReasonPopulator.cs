/*
 * Supplies the SQL for the PaymentReasons table: a two-column CREATE and a SELECT of one account's
 * reasons.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(PaymentOptionTypePopulator))]
    class PaymentReasonPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PaymentReasons"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PaymentReasons] (
  [PaymentReasonId] uniqueidentifier NOT NULL
, [Description] ntext NOT NULL
, CONSTRAINT [PK_PaymentReasons] PRIMARY KEY ([PaymentReasonId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Only reasons whose AccountId equals @accountId are read; the destination schema
                // keeps just the id and the description.
                return @"
SELECT
    PaymentReasonId,
    Description
FROM PaymentReasons
WHERE AccountId = @accountId";
            }
        }
    }
}
