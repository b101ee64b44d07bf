/*
 * Builds the destination QualifierAreas table and fills it with qualifier-to-area pairs for one
 * account and site. The qualifiers are reached either through combos or through programs at the
 * site.
 */
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Rows reference Qualifiers and Areas, which need to be present before insert.
    /// </summary>
    [DependsOn(typeof(ComboPopulator))]
    [DependsOn(typeof(QualifierPopulator))]
    [DependsOn(typeof(AreaPopulator))]
    class QualifierAreaPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "QualifierAreas"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [QualifierAreas] (
  [Id] uniqueidentifier NOT NULL
, [QualifierId] uniqueidentifier NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_QualifierAreas] PRIMARY KEY ([Id])
, CONSTRAINT [FK_QualifierAreas_Areas] FOREIGN KEY ([AreaId]) REFERENCES [Areas]([AreaId])
, CONSTRAINT [FK_QualifierAreas_Qualifiers] FOREIGN KEY ([QualifierId]) REFERENCES [Qualifiers]([QualifierId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Each row gets a fresh newid(), so source ids are not kept and repeated pairs
                // cannot clash on the primary key. The combo branch limits areas to the account
                // and site but does not limit combos to the site, while the program branch also
                // requires p.SiteId = @siteId. UNION ALL keeps a qualifier used by both a combo
                // and a program twice, and ORDER BY sorts the combined result by QualifierId.
                return @"
SELECT          
	newid() Id,
	q.QualifierId,
	qa.AreaId
FROM              
	Combos AS c 
INNER JOIN
	ComboQualifiers AS cq ON c.ComboId = cq.ComboId 
INNER JOIN
    Qualifiers AS q ON cq.QualifierId = q.QualifierId 
INNER JOIN
    QualifierAreas AS qa ON qa.QualifierId = q.QualifierId 
INNER JOIN
    Areas AS a ON a.AreaId = qa.AreaId 
INNER JOIN
    AreaSites AS asi ON a.AreaId = asi.AreaId
WHERE
    a.AccountId = @accountId
AND
	asi.SiteId = @siteId

UNION ALL

SELECT
	newid() Id,
	q.QualifierId,
	qa.AreaId
FROM 
	Programs p
INNER JOIN 
	ProgramQualifiers pq ON p.ProgramId = pq.ProgramId
INNER JOIN 
	Qualifiers q ON pq.QualifierId = q.QualifierId
INNER JOIN 
	QualifierAreas qa ON qa.QualifierId = q.QualifierId
INNER JOIN
    Areas AS a ON a.AreaId = qa.AreaId 
INNER JOIN
    AreaSites AS asi ON a.AreaId = asi.AreaId
WHERE
    a.AccountId = @accountId
AND
	asi.SiteId = @siteId
AND
	p.SiteId = @siteId

ORDER BY 
    QualifierId
                ";
            }
        }
    }
}
