/*
 * Builds a JobPaymentOptions table and fills it with the payment options included for jobs that at
 * least one user of the site holds a rate for.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(PaymentOptionPopulator))]
    class JobPaymentOptionPopulator : TablePopulator
    {
        protected override string DestinationTableName => "JobPaymentOptions";

        protected override string CREATE_SQL => @"
                    CREATE TABLE [JobPaymentOptions]
                    (
                        [JobPaymentOptionId] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
                        [JobId] UNIQUEIDENTIFIER NOT NULL, 
                        [PaymentOptionId] UNIQUEIDENTIFIER NOT NULL,
                        CONSTRAINT [FK_JobPaymentOptionInclusions_Jobs] FOREIGN KEY ([JobId]) REFERENCES [Jobs]([JobId]), 
                        CONSTRAINT [FK_JobPaymentOptionInclusions_PaymentOptions] FOREIGN KEY ([PaymentOptionId]) REFERENCES [PaymentOptions]([PaymentOptionId])
                    )
                ";

        protected override string SELECT_SQL => @"
SELECT  NEWID() JobPaymentOptionId, 
        JPOI.JobId, JPOI.PaymentOptionId
FROM JobPaymentOptionInclusions JPOI
INNER JOIN (
            SELECT DISTINCT JobID
            FROM SiteUsers SU
            INNER JOIN UserJobRates UJR ON SU.UserId = UJR.UserId
            WHERE SiteId = @siteId) JID 
ON JPOI.JobId = JID.JobId";
    }
}
