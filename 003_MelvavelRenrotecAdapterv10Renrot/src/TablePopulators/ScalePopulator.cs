/*
 * Creates the Scales table and copies the scales configured for one site, including the COM port
 * and the disabled flag.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class ScalePopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "Scales"; }
        }

        /// <summary>
        /// UnitOfMeasureLabel is NOT NULL locally.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [Scales] (
  [ScaleId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [ComPort] int NOT NULL
, [UnitOfMeasureLabel] nvarchar(50) NOT NULL
, [Disabled] bit NOT NULL
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    ScaleId,
	Name,
	ComPort,
    ISNULL(UnitOfMeasureLabel,'') UnitOfMeasureLabel,
	Disabled
FROM Scales
WHERE SiteId = @siteId";
            }
        }
    }
}
