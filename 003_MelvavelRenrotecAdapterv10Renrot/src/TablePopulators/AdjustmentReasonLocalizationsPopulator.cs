/*
 * Copies adjustment reason name and description translations for one account and one site into an
 * AdjustmentReasonLocalizations table, where each row ties an account language to an adjustment
 * reason. CREATE_SQL defines the destination table and SELECT_SQL reads the source rows.
 * SELECT_SQL returns the same five columns in the same order as the table.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The two DependsOn attributes match the two foreign keys, to AccountLanguages and to
    /// AdjustmentReasons.
    /// </summary>
    [DependsOn(typeof(AccountLanguagePopulator))]
    [DependsOn(typeof(AdjustmentReasonPopulator))]
    class AdjustmentReasonLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "AdjustmentReasonLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get { 
                // Name and Description are NOT NULL here, unlike in AreaLocalizations, so a source
                // translation with a null in either column cannot be stored in this table.
                return @"CREATE TABLE [AdjustmentReasonLocalizations](
    [AdjustmentReasonLocalizationId] UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
    [AdjustmentReasonId]             UNIQUEIDENTIFIER NOT NULL,
    [Name]                   NVARCHAR (4000)   NOT NULL,
    [Description]            NVARCHAR (4000)   NOT NULL,
    CONSTRAINT [PK_AdjustmentReasonLocalizations] PRIMARY KEY ([AdjustmentReasonLocalizationId]),
    CONSTRAINT [FK_AdjustmentReasonLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
    CONSTRAINT [FK_AdjustmentReasonLocalizations_AdjustmentReasons] FOREIGN KEY ([AdjustmentReasonId]) REFERENCES [AdjustmentReasons] ([AdjustmentReasonId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Scoped by account language and, as AdjustmentReasons is, per site through
                // fnGetSiteAdjustmentReasons, so every row's reason is copied for this site.
                return @"SELECT [AdjustmentReasonLocalizationId]
      ,TBL.AccountLanguageId
      ,[AdjustmentReasonId]
      ,[Name]
      ,[Description]
  FROM [AdjustmentReasonLocalizations] [TBL]
  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
  WHERE AL.AccountId = @accountId
    AND TBL.AdjustmentReasonId IN (SELECT AdjustmentReasonID FROM fnGetSiteAdjustmentReasons(@siteId))";
            }
        }
    }
}
