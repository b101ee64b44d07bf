/*
 * Supplies the SQL for the PaymentOptions table, whose rows point to a payment option type through
 * a foreign key and are read for one account plus rows shared by all accounts.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// PaymentOptionTypes must exist before this CREATE runs, because the table declares a foreign
    /// key to it.
    /// </summary>
    [DependsOn(typeof(PaymentOptionTypePopulator))]
    class PaymentOptionPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "PaymentOptions"; } }

        protected override string CREATE_SQL
        {
            get
            {
                // The NEWID() default fills PaymentOptionId only when an insert omits it;
                // FK_PaymentOptions_PaymentOptionTypes rejects any row whose PaymentOptionTypeId
                // has no matching PaymentOptionTypes row.
                return @"
CREATE TABLE [PaymentOptions] (
  [PaymentOptionId] uniqueidentifier DEFAULT (NEWID()) NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NULL
, [PaymentOptionTypeId] uniqueidentifier NOT NULL
, [ExternalCode] int NOT NULL
, [Interface] int NOT NULL
, [IsActive] bit NOT NULL
, [RequireCaptureOfPmsCardNumber] bit NOT NULL
, [DefaultPmsCardNumber] nvarchar(100) NULL
, [IsMemberRequired] bit NOT NULL
, [IsCyvoFenPay] bit NOT NULL
, CONSTRAINT [PK_PaymentOptions] PRIMARY KEY ([PaymentOptionId])
, CONSTRAINT [FK_PaymentOptions_PaymentOptionTypes] FOREIGN KEY ([PaymentOptionTypeId]) REFERENCES [PaymentOptionTypes]([PaymentOptionTypeId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Rows with a NULL AccountId are shared options and come back alongside the rows
                // of @accountId; for example, one shared option plus two account options yields
                // three rows.
                return @"
SELECT  [PaymentOptionId]
       ,[Name]
       ,[Description]
       ,[PaymentOptionTypeId]
       ,[ExternalCode]
       ,[Interface]
       ,[IsActive]
       ,[RequireCaptureOfPmsCardNumber]
       ,[DefaultPmsCardNumber]
       ,[IsMemberRequired]
       ,[IsCyvoFenPay]
FROM [PaymentOptions]
WHERE [AccountId] IS NULL
   OR [AccountId] = @accountId";
            }
        }
    }
}
