/*
 * Copies the pairings between areas and gratuities for the areas assigned to one site into an
 * AreaGratuities table. The DependsOn attributes match the table's two foreign keys.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(AreaPopulator))]
    [DependsOn(typeof(GratuityPopulator))]
    class AreaGratuityPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get
            {
                return "AreaGratuities";
            }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The composite primary key allows each area and gratuity pair only once.
                return @"
CREATE TABLE [AreaGratuities]
(
	[AreaId] UNIQUEIDENTIFIER NOT NULL , 
    [GratuityId] UNIQUEIDENTIFIER NOT NULL, 
    PRIMARY KEY ([AreaId], [GratuityId]), 
    CONSTRAINT [FK_AreaAutoGratuities_Areas] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId]),
	CONSTRAINT [FK_AreaAutoGratuities_Gratuities] FOREIGN KEY ([GratuityId]) REFERENCES [Gratuities]([GratuityId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get {

                // AreaGratuities has no site column, so the join to AreaSites limits the rows to
                // areas assigned to @siteId. An area that is not assigned to the site contributes
                // no pairings.
                return @"
SELECT
	ag.AreaId,
	ag.GratuityId
FROM AreaGratuities ag
	INNER JOIN AreaSites asi
		ON ag.AreaId = asi.AreaId
WHERE asi.SiteId = @siteId";
            }
        }
    }
}
