/*
 * Defines the local Surveys table and the query that reads the enabled surveys assigned to one
 * site.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the Surveys.
    /// </summary>
    class SurveyPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "Surveys"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [Surveys](
	[SurveyId] [uniqueidentifier] NOT NULL,
	[Name] [nvarchar](255) NOT NULL,
	[Intro] [nvarchar](255) NULL,
	[Outro] [nvarchar](255) NULL,
	[Enabled] [bit] NOT NULL,
	CONSTRAINT [PK_Surveys] PRIMARY KEY ([SurveyId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // The SiteSurveys join keeps surveys linked to @siteId, and Enabled = 1 drops
                // disabled ones. There is no DISTINCT here, so each survey comes back once only
                // while SiteSurveys lists it once for that site.
                return @"
SELECT
    s.SurveyId,
    s.Name,
    s.Intro,
    s.Outro,
    s.Enabled
FROM Surveys s
    INNER JOIN SiteSurveys ss
        ON s.SurveyId = ss.SurveyId
WHERE ss.SiteId = @siteId AND s.Enabled = 1";
            }
        }

        #endregion
    }
}
