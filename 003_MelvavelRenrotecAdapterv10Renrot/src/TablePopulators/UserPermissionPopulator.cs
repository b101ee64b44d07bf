/*
 * Defines the UserPermissions table, which pairs user ids with permission ids. No source query
 * text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class UserPermissionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "UserPermissions"; }
        }

        /// <summary>
        /// No primary or foreign keys are declared, so duplicate pairs are not rejected.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [UserPermissions] (
  [UserPermissionId] uniqueidentifier NOT NULL
, [UserId] uniqueidentifier NOT NULL
, [PermissionId] uniqueidentifier NOT NULL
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
