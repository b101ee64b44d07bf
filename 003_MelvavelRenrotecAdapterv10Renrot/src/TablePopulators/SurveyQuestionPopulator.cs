/*
 * Defines the local SurveyQuestions table and the query that gathers the enabled questions used by
 * any survey assigned to one site.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Table populator for the SurveyQuestions.
    /// </summary>
    class SurveyQuestionPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "SurveyQuestions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The alert thresholds and their messages are nullable, so a question may have an
                // upper bound, a lower bound, both or none. The alert messages are limited to 20
                // characters.
                return @"
CREATE TABLE [SurveyQuestions](
	[SurveyQuestionId] [uniqueidentifier] NOT NULL,
	[Question] [nvarchar](255) NOT NULL,
	[RatingEnabled] [bit] NOT NULL,
	[TextEnabled] [bit] NOT NULL,
	[UpperAlertThreshold] [int] NULL,
	[UpperAlertMessage] [nvarchar](20) NULL,
	[LowerAlertThreshold] [int] NULL,
	[LowerAlertMessage] [nvarchar](20) NULL,
	[Enabled] [bit] NOT NULL,
	CONSTRAINT [PK_SurveyQuestions] PRIMARY KEY ([SurveyQuestionId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // A question can belong to several surveys at the same site, so the two joins may
                // return it more than once. DISTINCT collapses those copies into one row, which
                // the SurveyQuestionId primary key requires.
                return @"
SELECT DISTINCT
    sq.SurveyQuestionId,
    Question,
    RatingEnabled,
    TextEnabled,
    UpperAlertThreshold,
    UpperAlertMessage,
    LowerAlertThreshold,
    LowerAlertMessage,
    Enabled
FROM SurveyQuestions sq
    INNER JOIN SurveysSurveyQuestions ssq
        ON sq.SurveyQuestionId = ssq.SurveyQuestionId
    INNER JOIN SiteSurveys ss
        ON ssq.SurveyId = ss.SurveyId
WHERE ss.SiteId = @siteId AND Enabled = 1";
            }
        }

        #endregion
    }
}
