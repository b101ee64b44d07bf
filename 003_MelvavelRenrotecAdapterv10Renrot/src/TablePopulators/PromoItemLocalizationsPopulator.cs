/*
 * Creates PromoItemLocalizations and copies, for one account, the translated promo item texts,
 * including the optional GeneralPromoText and ExternalUrl.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(AccountLanguagePopulator))]
    class PromoItemLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName => "PromoItemLocalizations";

        #region DATA_ACCESS

        /// <summary>
        /// The only foreign key is to AccountLanguages, so that table must exist first. PromoItemId
        /// is not checked against any other table.
        /// </summary>
        protected override string CREATE_SQL =>
        @"CREATE TABLE [PromoItemLocalizations](
    [PromoItemLocalizationId]				  UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]                       UNIQUEIDENTIFIER NOT NULL,
    [PromoItemId]						      UNIQUEIDENTIFIER NOT NULL,
    [Name]									  NVARCHAR (4000)   NOT NULL,
    [Description]                             NVARCHAR (4000)   NOT NULL,
	[GeneralPromoText]        NVARCHAR (4000)   NULL,
	[ExternalUrl]             NVARCHAR (4000)   NULL,
    CONSTRAINT [PK_PromoItemLocalizations] PRIMARY KEY ([PromoItemLocalizationId]),
    CONSTRAINT [FK_PromoItemLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId])
)";

        /// <summary>
        /// Selects all seven created columns in table order. GeneralPromoText and ExternalUrl may
        /// be null, while Name and Description may not.
        /// </summary>
        protected override string SELECT_SQL => @"SELECT [PromoItemLocalizationId]
                          ,[tbl].[AccountLanguageId]
                          ,[PromoItemId]
                          ,[Name]
                          ,[Description]
                          ,[GeneralPromoText]
                          ,[ExternalUrl]
                            FROM [PromoItemLocalizations] [TBL]
                            INNER JOIN [AccountLanguages] [AL] ON TBL.AccountLanguageId = AL.AccountLanguageId
                            WHERE AL.AccountId = @accountId";

        #endregion
    }
}
