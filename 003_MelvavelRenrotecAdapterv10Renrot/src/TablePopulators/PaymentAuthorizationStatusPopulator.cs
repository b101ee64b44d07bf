/*
 * Supplies the SQL for the PaymentAuthorizationStatus table, whose rows pair a display name with
 * an EnumName and EnumValue and an optional ExternalCode.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class PaymentAuthorizationStatusPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PaymentAuthorizationStatus"; } }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [PaymentAuthorizationStatus] (
  [PaymentAuthorizationStatusId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [Description] nvarchar(200) NULL
, [EnumName] nvarchar(50) NOT NULL
, [EnumValue] int NOT NULL
, [ExternalCode] int NULL
, CONSTRAINT [PK_PaymentAuthorizationStatus] PRIMARY KEY ([PaymentAuthorizationStatusId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Reads every status row without any account or site filter; the six selected
                // columns match the six created columns by name and order.
                return @"
SELECT
    PaymentAuthorizationStatusId,
    Name,
    Description,
    EnumName,
    EnumValue,
    ExternalCode
FROM PaymentAuthorizationStatus";
            }
        }
    }
}
