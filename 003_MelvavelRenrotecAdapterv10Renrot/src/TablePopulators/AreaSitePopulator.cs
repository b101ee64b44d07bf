using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         AreaSite table populator
    ///     </summary>
    internal class AreaSitePopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "AreaSites"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // No primary key or foreign keys are declared here, so this populator needs no
                // DependsOn ordering and accepts duplicate rows.
                return @"
CREATE TABLE [AreaSites] (
  [AreaSiteId] uniqueidentifier NOT NULL
, [AreaId] uniqueidentifier NOT NULL
, [SiteId] uniqueidentifier NOT NULL
)";
            }
        }

        /// <summary>
        ///     The select sql.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                return "";
            }
        }
    }
}
