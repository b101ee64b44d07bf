/*
 * Creates the DayParts table and copies one account's day parts into it, taking the columns of the
 * source DayParts table almost unchanged. Only the start and end time columns are renamed.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class DayPartPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "DayParts"; }
        }

        /// <summary>
        /// DayPartLayerNumber defaults to 0 but can hold NULL. StartDate and EndDate are also
        /// nullable.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [DayParts] (
  [DayPartId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [StartTime] datetime NOT NULL
, [EndTime] datetime NOT NULL
, [StartDate] datetime NULL
, [EndDate] datetime NULL
, [DOW] smallint NOT NULL
, [DayPartLayerNumber] int DEFAULT ((0)) NULL
, CONSTRAINT [PK_DayParts] PRIMARY KEY ([DayPartId])
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
DayPartId,
Name,
Description,
StartDateTime StartTime,
EndDateTime EndTime,
StartDate,
EndDate,
DOW,
DayPartLayerNumber
FROM DayParts
WHERE AccountId = @accountId";
            }
        }
    }
}
