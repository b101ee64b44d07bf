/*
 * Supplies the SQL for the Programs table, which links each program to an optional payment option
 * and is read per site rather than per account, limited to active programs whose card processor
 * the site uses.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Programs must be created after PaymentOptions, since FK_Programs_PaymentOptions references
    /// that table.
    /// </summary>
    [DependsOn(typeof(PaymentOptionPopulator))]
    class ProgramPopulator : TablePopulator
    {
        protected override string DestinationTableName { get { return "Programs"; } }

        protected override string CREATE_SQL
        {
            get
            {
                // PaymentOptionId may be NULL, so the foreign key is checked only for rows that
                // carry one; HasCombo defaults to 0 when an insert omits it.
                return @"
CREATE TABLE [Programs] (
  [ProgramId] uniqueidentifier NOT NULL
, [Name] nvarchar(1000) NOT NULL
, [Description] nvarchar(4000) NULL
, [ExternalCode] int NOT NULL
, [ActivationSupported] bit NOT NULL
, [ReloadSupported] bit NOT NULL
, [CashoutSupported] bit NOT NULL
, [PaymentOptionId] uniqueidentifier NULL
, [IsActive] bit NOT NULL
, [ProgramTypeEnum] nvarchar(25) NULL
, [AdjustmentReasonId] uniqueidentifier NULL
, [Type2Enum] nvarchar(25) NOT NULL
, [ValueTypeEnum] nvarchar(25) NOT NULL
, [HasCombo] bit DEFAULT ((0)) NOT NULL
, [ExternalCode2] nvarchar(255) NULL
, CONSTRAINT [PK_Programs] PRIMARY KEY ([ProgramId])
, CONSTRAINT [FK_Programs_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions]([PaymentOptionId])
)
";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // ProgramValueTypeEnum is renamed to match the ValueTypeEnum column. The inner
                // join keeps a program only when its site has a PaymentSiteSettings row whose
                // loyalty or gift card engine equals the program's CardProcessor; for example, a
                // program whose CardProcessor matches only the gift engine is still read, while
                // one matching neither is dropped. The filter uses @siteId, not @accountId.
                return @"
SELECT
    p.ProgramId,
    p.Name,
    p.Description,
    p.ExternalCode,
    p.ActivationSupported,
    p.ReloadSupported,
    p.CashoutSupported,
    p.PaymentOptionId,
    p.IsActive,
    p.ProgramTypeEnum,
    p.AdjustmentReasonId,
    p.Type2Enum,
    p.ProgramValueTypeEnum as ValueTypeEnum,
    p.HasCombo,
    p.ExternalCode2
FROM Programs p
    INNER JOIN PaymentSiteSettings ps
       ON ps.SiteId = p.SiteId AND (ps.LoyaltyCardProcessorEngine = p.CardProcessor OR ps.GiftCardProcessorEngine = p.CardProcessor)
WHERE p.SiteId = @siteId AND p.IsActive = 1";
            }
        }
    }
}
