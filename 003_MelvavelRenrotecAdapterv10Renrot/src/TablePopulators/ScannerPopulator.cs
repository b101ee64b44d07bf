/*
 * Creates the Scanners table and copies the scanners configured for one site, with their name, COM
 * port and disabled flag.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class ScannerPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "Scanners"; }
        }

        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [Scanners] (
  [ScannerId] uniqueidentifier NOT NULL
, [Name] nvarchar(50) NOT NULL
, [ComPort] int NOT NULL
, [Disabled] bit NOT NULL
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT
    ScannerId,
	Name,
	ComPort,
	Disabled
FROM Scanners
WHERE SiteId = @siteId";
            }
        }
    }
}
