/*
 * Defines the local intersection table that places questions within surveys in order, and the
 * query that reads those links for one site. Its foreign keys reference Surveys and
 * SurveyQuestions, so both tables must exist before the CREATE statement runs, as the DependsOn
 * attributes state.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Intersection table populator for the Surveys and SurveyQuestions.
    /// It has dependencies on the Survey and SurveyQuestion populators since we need the ids from them.
    /// </summary>
    [DependsOn(typeof(SurveyPopulator))]
    [DependsOn(typeof(SurveyQuestionPopulator))]
    class SurveysSurveyQuestionPopulator : TablePopulator
    {
        #region Properties

        protected override string DestinationTableName
        {
            get { return "SurveysSurveyQuestions"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                // The primary key spans SurveyId, DisplayOrder and SurveyQuestionId, so the same
                // question may appear twice in one survey at different positions, and two
                // questions may share one position.
                return @"
CREATE TABLE [SurveysSurveyQuestions]
(
	[SurveyId] UNIQUEIDENTIFIER NOT NULL,
	[SurveyQuestionId] UNIQUEIDENTIFIER NOT NULL,
	[DisplayOrder] INT NOT NULL,
	CONSTRAINT [PK_Survey_SurveyQuestion,DisplayOrder] PRIMARY KEY (SurveyId, DisplayOrder, SurveyQuestionId), 
    CONSTRAINT [FK_SurveysSurveyQuestions_Surveys] FOREIGN KEY ([SurveyId]) REFERENCES [Surveys]([SurveyId]), 
    CONSTRAINT [FK_SurveysSurveyQuestions_SurveyQuestions] FOREIGN KEY ([SurveyQuestionId]) REFERENCES [SurveyQuestions]([SurveyQuestionId]) 
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // Requiring both the survey and the question to be enabled mirrors the Survey and
                // SurveyQuestion queries for the same site, so each link points at rows those
                // queries return. DISTINCT removes copies when SiteSurveys repeats a survey, and
                // ORDER BY returns each survey's questions in display order.
                return @"
SELECT DISTINCT
    ssq.SurveyId,
    ssq.SurveyQuestionId,
    DisplayOrder
FROM SurveysSurveyQuestions ssq
    INNER JOIN SiteSurveys ss
        ON ssq.SurveyId = ss.SurveyId
	INNER JOIN Surveys s
		ON ss.SurveyId = s.SurveyId
	INNER JOIN SurveyQuestions sq
		ON ssq.SurveyQuestionId = sq.SurveyQuestionId
WHERE ss.SiteId = @siteId AND s.Enabled = 1 AND sq.Enabled = 1
ORDER BY ssq.SurveyId, ssq.DisplayOrder";
            }
        }

        #endregion
    }
}
