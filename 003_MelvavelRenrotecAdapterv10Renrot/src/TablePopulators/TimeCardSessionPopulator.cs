/*
 * Defines the TimeCardSessions table, which stores per-site, per-server time card data for a
 * period end. No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class TimeCardSessionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "TimeCardSessions"; }
        }

        /// <summary>
        /// EndOfPeriodDate is stored as text of at most 10 characters. TimeCardData is a nullable
        /// image (binary) column.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [TimeCardSessions] (
  [TimeCardSessionId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
, [SiteServerId] uniqueidentifier NOT NULL
, [EndOfPeriodDate] nvarchar(10) NOT NULL
, [TimeCardData] image NULL
)";
            }
        }

        /// <summary>
        /// Empty query text, so there is no source selection.
        /// </summary>
        protected override string SELECT_SQL {
            get { return @""; }
        }
    }
}
