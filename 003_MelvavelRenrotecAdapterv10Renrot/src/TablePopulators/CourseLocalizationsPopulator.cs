/*
 * Supplies the CourseLocalizations table definition and the query that reads translated course
 * names and descriptions for every language of one account.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Matches the two foreign keys in CREATE_SQL: the Courses and AccountLanguages tables must be
    /// created before this one.
    /// </summary>
    [DependsOn(typeof(CoursePopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class CourseLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "CourseLocalizations";

        #region DATA_ACCESS

        protected override string CREATE_SQL =>
@"CREATE TABLE [CourseLocalizations](
    [CourseLocalizationId]					  UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]                       UNIQUEIDENTIFIER NOT NULL,
    [CourseId]								  UNIQUEIDENTIFIER NOT NULL,
    [Name]									  NVARCHAR (100)   NOT NULL,
    [Description]                             NVARCHAR (200)   NOT NULL,
    CONSTRAINT [PK_CourseLocalizations] PRIMARY KEY ([CourseLocalizationId]),
    CONSTRAINT [FK_CourseLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
    CONSTRAINT [FK_CourseLocalizations_Courses] FOREIGN KEY ([CourseId]) REFERENCES [Courses] ([CourseId])
)";

        protected override string SELECT_SQL => @"SELECT [CourseLocalizationId]
      ,[tbl].[AccountLanguageId]
      ,[CourseId]
      ,[Name]
      ,[Description]
        FROM [CourseLocalizations] [TBL]
        INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
        WHERE AL.AccountId = @accountId";

        #endregion
    }
}
