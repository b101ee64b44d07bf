/*
 * Copies localized component names and descriptions into ComponentLocalizations, with foreign keys
 * to AccountLanguages and Components, whose populators are both named in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    internal class ComponentLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => 
            "ComponentLocalizations";

        /// <summary>
        /// Name and Description are NVARCHAR(4000) and NOT NULL, so each localization row carries
        /// both strings.
        /// </summary>
        protected override string CREATE_SQL => 
            "CREATE TABLE [ComponentLocalizations](\r\n    [ComponentLocalizationId] UNIQUEIDENTIFIER NOT NULL,\r\n    [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,\r\n    [ComponentId]             UNIQUEIDENTIFIER NOT NULL,\r\n    [Name]                   NVARCHAR (4000)   NOT NULL,\r\n    [Description]            NVARCHAR (4000)   NOT NULL,\r\n    CONSTRAINT [PK_ComponentLocalizations] PRIMARY KEY ([ComponentLocalizationId]),\r\n    CONSTRAINT [FK_ComponentLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),\r\n    CONSTRAINT [FK_ComponentLocalizations_Components] FOREIGN KEY ([ComponentId]) REFERENCES [Components] ([ComponentId])\r\n)";

        protected override string SELECT_SQL => 
            "SELECT [ComponentLocalizationId]\r\n      ,[tbl].[AccountLanguageId]\r\n      ,[ComponentId]\r\n      ,[Name]\r\n      ,[Description]\r\n  FROM [ComponentLocalizations] [TBL]\r\n  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId\r\n  WHERE AL.AccountId = @accountId";
    }
}
