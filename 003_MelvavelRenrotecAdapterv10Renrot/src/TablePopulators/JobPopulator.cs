/*
 * Creates the local Jobs table and loads one account's jobs into it. For each job, the tip share
 * is replaced by a per-site override when the site has one. The foreign key to LaborCategories
 * means that table must exist before this one is created, and the DependsOn attribute names its
 * populator.
 */
using System.Data.SqlServerCe;
using System.Linq;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    [DependsOn(typeof(LaborCategoryPopulator))]
    internal class JobPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "Jobs"; }
        }
        /// <summary>
        /// LaborCategoryId is nullable, so a job without a labor category still passes the foreign
        /// key. TipDeclarationRule defaults to 0.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [Jobs] (
  [JobId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [ExternalCode] int NULL
, [TipSharePct] numeric(18,4) NOT NULL
, [LaborCategoryId] UNIQUEIDENTIFIER NULL
, [EnforceSchedule] bit NOT NULL
, [ClockInEarly] int NULL
, [ClockOutEarly] int NULL
, [ClockInLate] int NULL
, [ClockOutLate] int NULL
, [ClockInEarlyAllowOverride] bit NOT NULL
, [ClockInLateAllowOverride] bit NOT NULL
, [ClockOutEarlyAllowOverride] bit NOT NULL
, [ClockOutLateAllowOverride] bit NOT NULL
, [TipDeclarationRule] int NOT NULL DEFAULT ((0))
, CONSTRAINT [PK_Jobs] PRIMARY KEY ([JobId])
, CONSTRAINT [FK_Jobs_LaborCategories] FOREIGN KEY ([LaborCategoryId]) REFERENCES [LaborCategories]([LaborCategoryId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                return @"
SELECT
    j.JobId,
    Name,
    Description,
    ExternalCode,
    ISNULL(sts.SiteTipShare,TipSharePct) as TipSharePct,
    LaborCategoryId,
    EnforceSchedule,
    ClockInEarly,
    ClockOutEarly,
    ClockInLate,
    ClockOutLate,
    ClockInEarlyAllowOverride,
    ClockInLateAllowOverride,
    ClockOutEarlyAllowOverride,
    ClockOutLateAllowOverride,
    TipDeclarationRule
FROM Jobs j
LEFT JOIN (select JobId, SiteTipShare from SiteJobTipShares where SiteId  = @siteId ) sts
on J.JobId = sts.JobId
WHERE AccountId = @accountId ";
            }
        }
    }
}
