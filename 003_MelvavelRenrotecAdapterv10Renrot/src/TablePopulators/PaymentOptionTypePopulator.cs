/*
 * Supplies the SQL for the PaymentOptionTypes table, the parent of PaymentOptions through its
 * foreign key.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    class PaymentOptionTypePopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PaymentOptionTypes"; } }

        protected override string CREATE_SQL
        {
            get
            {
                // The NEWID() default applies only when an insert leaves PaymentOptionTypeId out;
                // EnumName, EnumValue and ExternalCode are all required.
                return @"
CREATE TABLE [PaymentOptionTypes] (
  [PaymentOptionTypeId] uniqueidentifier DEFAULT (NEWID()) NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [EnumName] nvarchar(50) NOT NULL
, [EnumValue] int NOT NULL
, [ExternalCode] int NOT NULL
, CONSTRAINT [PK_PaymentOptionTypes] PRIMARY KEY ([PaymentOptionTypeId])
);";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Reads every type with no account filter, so types referenced by any account's
                // payment options are present.
                return @"
SELECT
    PaymentOptionTypeId,
    Name,
    Description,
    EnumName,
    EnumValue,
    ExternalCode
FROM PaymentOptionTypes";
            }
        }
    }
}
