using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         ComponentCategoryMediaItem table populator
    ///     </summary>
    internal class ComponentCategoryMediaItemPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "ComponentCategoryMediaItems"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // Declares no keys or constraints, so creation does not depend on
                // ComponentCategories or MediaItems existing locally. Duplicate rows are also
                // accepted.
                return @"
CREATE TABLE [ComponentCategoryMediaItems] (
  [ComponentCategoryMediaItemId] uniqueidentifier NOT NULL
, [ComponentCategoryId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [MediaDisplayTypeId] uniqueidentifier NOT NULL
, [DisplayOrder] int NOT NULL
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
