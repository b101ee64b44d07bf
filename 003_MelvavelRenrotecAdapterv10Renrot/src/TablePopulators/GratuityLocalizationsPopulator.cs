/*
 * Holds the GratuityLocalizations table definition and the account-scoped query that reads each
 * gratuity's translated name. The table is keyed by its own id and has foreign keys to
 * AccountLanguages and Gratuities.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Names the populators for both tables that the foreign keys in CREATE_SQL reference.
    /// </summary>
    [DependsOn(typeof(GratuityPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class GratuityLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "GratuityLocalizations";

        #region DATA_ACCESS

        protected override string CREATE_SQL =>
@"CREATE TABLE [GratuityLocalizations](
    [GratuityLocalizationId] UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,
    [GratuityId]             UNIQUEIDENTIFIER NOT NULL,
    [Name]                   NVARCHAR (4000)   NOT NULL,
    CONSTRAINT [PK_GratuityLocalizations] PRIMARY KEY ([GratuityLocalizationId]),
    CONSTRAINT [FK_GratuityLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
    CONSTRAINT [FK_gratuityLocalizations_Gratuities] FOREIGN KEY ([GratuityId]) REFERENCES [Gratuities] ([GratuityId])
)";

        protected override string SELECT_SQL => @"SELECT [GratuityLocalizationId]
      ,[tbl].[AccountLanguageId]
      ,[GratuityId]
      ,[Name]
      FROM [GratuityLocalization] [TBL]
      INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
      WHERE AL.AccountId = @accountId";

        #endregion
    }
}
