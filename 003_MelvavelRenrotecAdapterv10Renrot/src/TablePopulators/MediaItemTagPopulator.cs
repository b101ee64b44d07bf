using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    ///     <summary>
    ///         MediaItemTag table populator
    ///     </summary>
    internal class MediaItemTagPopulator : TablePopulator {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName {
            // The local table name must match the CREATE TABLE name below.
            get { return "MediaItemTags"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                // Tag uses ntext. There is no key, so one media item may carry any number of tags,
                // including repeats.
                return @"
CREATE TABLE [MediaItemTags] (
  [MediaItemTagId] uniqueidentifier NOT NULL
, [MediaItemId] uniqueidentifier NOT NULL
, [Tag] ntext NOT NULL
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
