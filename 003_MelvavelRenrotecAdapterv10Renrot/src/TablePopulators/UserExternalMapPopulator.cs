/*
 * Defines the UserExternalMaps table, which maps a user id to an external user number and names.
 * No source query text is supplied.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class UserExternalMapPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "UserExternalMaps"; }
        }

        /// <summary>
        /// Only the user id and external number are required, and no key is declared.
        /// </summary>
        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [UserExternalMaps] (
  [UserId] uniqueidentifier NOT NULL
, [ExtUserNumber] int NOT NULL
, [ExtUserName] ntext NULL
, [ExtUserFullName] ntext NULL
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
