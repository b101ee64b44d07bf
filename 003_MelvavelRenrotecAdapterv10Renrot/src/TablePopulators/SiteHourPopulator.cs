/*
 * Creates the destination SiteHours table, whose SiteId must match a Sites row, and copies one
 * site's hours for a single OperationId value.
 */
using System;
using System.Data.SqlClient;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    [DependsOn(typeof(SitePopulator))]
    class SiteHourPopulator : TablePopulator
    {
        protected override string DestinationTableName
        {
            get { return "SiteHours"; }
        }

        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [SiteHours] (
  [SiteHourId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [OperationId] int NOT NULL
, [DayOfWeek] smallint NOT NULL
, [DayOfWeekName] nvarchar(500) NOT NULL
, [StartTime] datetime NULL
, [EndTime] datetime NULL
, [Notes] nvarchar(500) NULL
, CONSTRAINT [PK_SiteHours] PRIMARY KEY ([SiteHourId])
, CONSTRAINT [FK_SiteHours_Sites] FOREIGN KEY ([SiteId]) REFERENCES [Sites]([SiteId])
)";
            }
        }

        protected override string SELECT_SQL
        {
            get
            {
                // StartDateTime and EndDateTime are aliased to StartTime and EndTime so the result
                // lines up with the destination columns. Rows with any OperationId other than 2
                // are not copied.
                return @"
SELECT
    SiteHourId,
    SiteId,
    OperationId,
    DayOfWeek,
    DayOfWeekName,
    StartDateTime as StartTime,
    EndDateTime as EndTime,
    Notes
FROM SiteHours
WHERE SiteId = @siteId
AND OperationId = 2";
            }
        }
    }
}
