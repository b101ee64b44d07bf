/*
 * Copies localized convenience center category names and descriptions into
 * ConvenienceCenterCategoryLocalizations, scoped to one account through AccountLanguages; its two
 * foreign keys reference the AccountLanguages and ConvenienceCenterCategories tables, matching the
 * two populators named in DependsOn.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(ConvenienceCenterCategoriesPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    internal class ConvenienceCenterCategoryLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "ConvenienceCenterCategoryLocalizations";

            }
        }
        protected override string CREATE_SQL
        {
            get
            {
                // The statement is a single escaped string in which the Name line is padded with
                // tab characters, not spaces; both Name and Description are NOT NULL
                // NVARCHAR(4000), unlike the category table where Description may be null.
                return 
                    "CREATE TABLE [ConvenienceCenterCategoryLocalizations](\r\n    [ConvenienceCenterCategoryLocalizationId] UNIQUEIDENTIFIER NOT NULL,\r\n    [AccountLanguageId]                       UNIQUEIDENTIFIER NOT NULL,\r\n    [ConvenienceCenterCategoryId]             UNIQUEIDENTIFIER NOT NULL,\r\n    [Name]\t\t\t\t\t\t\t\t\t  NVARCHAR (4000)   NOT NULL,\r\n    [Description]                             NVARCHAR (4000)   NOT NULL,\r\n    CONSTRAINT [PK_ConvenienceCenterCategoryLocalizations] PRIMARY KEY ([ConvenienceCenterCategoryLocalizationId]),\r\n    CONSTRAINT [FK_ConvenienceCenterCategoryLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),\r\n    CONSTRAINT [FK_ConvenienceCenterCategoryLocalizations_ConvenienceCenterCategories] FOREIGN KEY ([ConvenienceCenterCategoryId]) REFERENCES [ConvenienceCenterCategories] ([ConvenienceCenterCategoryId])\r\n)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Only localizations whose AccountLanguages row has AccountId @accountId are read;
                // AccountLanguageId is qualified with TBL since both joined tables have it.
                return 
                    "SELECT [ConvenienceCenterCategoryLocalizationId]\r\n      ,[TBL].[AccountLanguageId]\r\n      ,[ConvenienceCenterCategoryId]\r\n      ,[Name]\r\n      ,[Description]\r\n  FROM [ConvenienceCenterCategoryLocalizations] [TBL]\r\n  INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId\r\n  WHERE AL.AccountId = @accountId";
            }
        }
    }
}
