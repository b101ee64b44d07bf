/*
 * Creates the UserJobRates table and copies the active pay rates of users who belong to one site.
 * Its foreign keys require the Jobs and Users tables, which the DependsOn attributes name by their
 * populators.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// The create statement has foreign keys to Jobs and Users, which these two populators build.
    /// </summary>
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(UserPopulator))]
    internal class UserJobRatePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "UserJobRates"; }
        }

        /// <summary>
        /// Rate is numeric(18,2), so values keep two decimal places. ActivationDate is required.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [UserJobRates] (
  [UserJobRateId] uniqueidentifier NOT NULL
, [UserId] uniqueidentifier NOT NULL
, [JobId] uniqueidentifier NOT NULL
, [Rate] numeric(18,2) NOT NULL
, [ActivationDate] datetime NOT NULL
, CONSTRAINT [PK_UserJobRates] PRIMARY KEY ([UserJobRateId])
, CONSTRAINT [FK_UserJobRates_Jobs] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId])
, CONSTRAINT [FK_UserJobRates_Users] FOREIGN KEY ([UserId]) REFERENCES [Users]([UserId])
)";
            }
        }

        protected override string SELECT_SQL {
            get { return @"
SELECT
    UserJobRates.UserJobRateId,
    UserJobRates.UserId,
    UserJobRates.JobId,
    UserJobRates.Rate,
    UserJobRates.ActivationDate
FROM UserJobRates

INNER JOIN [dbo].[fnGetSiteUsers](@siteId) u
    ON UserJobRates.UserId = u.UserId
WHERE UserJobRates.IsActive = 1

"; }
        }
    }
}
