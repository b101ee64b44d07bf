/*
 * Copies area name and description translations for the areas assigned to one site into an
 * AreaLocalizations table, with each row keyed by its own id and tied to an area and an account
 * language. The DependsOn attributes match the two foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(AccountLanguagePopulator))]
    class AreaLocalizationsPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "AreaLocalizations"; }
        }

        protected override string CREATE_SQL
        {
            get { 
                // Name and Description are nullable here, so an area can have a translation row
                // with either value left empty.
                return @"CREATE TABLE [AreaLocalizations](
    [AreaLocalizationId]					  UNIQUEIDENTIFIER NOT NULL,
    [AccountLanguageId]                       UNIQUEIDENTIFIER NOT NULL,
    [AreaId]								  UNIQUEIDENTIFIER NOT NULL,
    [Name]									  NVARCHAR (4000)   NULL,
    [Description]                             NVARCHAR (4000)   NULL,
    CONSTRAINT [PK_AreaLocalizations] PRIMARY KEY ([AreaLocalizationId]),
    CONSTRAINT [FK_AreaLocalizations_AccountLanguages] FOREIGN KEY ([AccountLanguageId]) REFERENCES [AccountLanguages] ([AccountLanguageId]),
    CONSTRAINT [FK_AreaLocalizations_Courses] FOREIGN KEY ([AreaId]) REFERENCES [Areas] ([AreaId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The inner joins keep only rows whose language exists in AccountLanguages and
                // whose area exists in Areas. The site filter works through AreaSites, so the
                // result includes only areas that are linked to @siteId.
                return @"
SELECT          
	TBL.AreaLocalizationId, 
	TBL.AccountLanguageId, 
	TBL.AreaId, 
	TBL.Name, 
	TBL.Description
FROM              
	AreaLocalizations TBL 
INNER JOIN
	AccountLanguages AL ON TBL.AccountLanguageId = AL.AccountLanguageId
INNER JOIN
    Areas AS a ON TBL.AreaId = a.AreaId 
INNER JOIN
    AreaSites AS asi ON a.AreaId = asi.AreaId
WHERE 
	asi.SiteId = @siteId
                ";
            }
        }
    }
}
