/*
 * Copies the localized name and description of component categories into
 * ComponentCategoryLocalizations, in rows that pair a category with an account language, with
 * foreign keys to AccountLanguages and ComponentCategories.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ComponentCategoryPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    internal class ComponentCategoryLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => 
            "ComponentCategoryLocalizations";

        /// <summary>
        /// The statement is one C# string with \r\n escapes instead of a verbatim literal; Name and
        /// Description are NVARCHAR(4000) here, whereas ComponentCategories keeps them as ntext.
        /// </summary>
        protected override string CREATE_SQL => 
            "CREATE TABLE [ComponentCategoryLocalizations](\r\n    [ComponentCategoryLocalizationId] UNIQUEIDENTIFIER NOT NULL,\r\n    [AccountLanguageId]      UNIQUEIDENTIFIER NOT NULL,\r\n    [ComponentCategoryId]             UNIQUEIDENTIFIER NOT NULL,\r\n    [Name]                   NVARCHAR (4000)   NOT NULL,\r\n    [Description]            NVARCHAR (4000)   NOT NULL,\r\n    CONSTRAINT [PK_ComponentCategoryLocalizations] PRIMARY KEY ([ComponentCategoryLocalizationId]),\r\n    CONSTRAINT [FK_ComponentCategoryLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),\r\n    CONSTRAINT [FK_ComponentCategoryLocalizations_ComponentCategories] FOREIGN KEY ([ComponentCategoryId]) REFERENCES [ComponentCategories] ([ComponentCategoryId])\r\n)";

        protected override string SELECT_SQL => 
            "SELECT [ComponentCategoryLocalizationId]\r\n      ,[TBL].[AccountLanguageId]\r\n      ,[ComponentCategoryId]\r\n      ,[Name]\r\n      ,[Description]\r\n  FROM [ComponentCategoryLocalizations] [TBL]\r\n  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId\r\n  WHERE AL.AccountId = @accountId";
    }
}
