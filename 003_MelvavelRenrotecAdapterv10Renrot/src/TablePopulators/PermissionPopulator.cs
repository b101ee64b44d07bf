/*
 * Creates the local Permissions table and copies the permissions of one fixed application, ordered
 * by permission code. The query takes no account or site parameter.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    internal class PermissionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "Permissions"; }
        }

        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [Permissions] (
  [PermissionId] uniqueidentifier NOT NULL
, [Name] ntext NOT NULL
, [Description] ntext NOT NULL
, [PermissionCode] int NOT NULL
, CONSTRAINT [PK_Permissions] PRIMARY KEY ([PermissionId])
)";
            }
        }

        /// <summary>
        /// The application id is a literal in the query, so every account and site receives the
        /// same permission set. ORDER BY returns rows in ascending PermissionCode order.
        /// </summary>
        protected override string SELECT_SQL {
            get {
                return @"
SELECT
	PermissionId,
	Name,
	Description,
	PermissionCode
FROM Permissions
WHERE Applicationid='38BFBC5C-0129-4A68-B58F-3846E6A29B88'
ORDER BY PermissionCode";
            }
        }
    }
}
