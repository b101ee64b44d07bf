/*
 * Creates the RolePermissions table from the source job permissions. The query treats each job as
 * a role, and its foreign keys require the Roles and Permissions tables to exist first.
 */
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators {
    /// <summary>
    /// The create statement has foreign keys to Roles and Permissions, which these two populators
    /// build.
    /// </summary>
    [DependsOn(typeof(RolePopulator))]
    [DependsOn(typeof(PermissionPopulator))]
    internal class RolePermissionPopulator : TablePopulator {

        protected override string DestinationTableName {
            get { return "RolePermissions"; }
        }

        protected override string CREATE_SQL {
            get {
                return @"
CREATE TABLE [RolePermissions] (
  [RolePermissionId] uniqueidentifier NOT NULL
, [RoleId] uniqueidentifier NOT NULL
, [PermissionId] uniqueidentifier NOT NULL
, CONSTRAINT [PK_RolePermissions] PRIMARY KEY ([RolePermissionId])
, CONSTRAINT [FK_PermissionRolePermission] FOREIGN KEY ([PermissionId]) REFERENCES [Permissions]([PermissionId])
, CONSTRAINT [FK_RoleRolePermission] FOREIGN KEY ([RoleId]) REFERENCES [Roles]([RoleId])
)";
            }
        }

        protected override string SELECT_SQL {
            get {
                return @"
SELECT JobPermissionId RolePermissionId,
		jp.JobId RoleId,
		jp.PermissionId
FROM JobPermissions jp
	INNER JOIN Permissions p
		ON jp.PermissionId = p.PermissionId
	INNER JOIN Jobs j
		ON j.JobId = jp.JobId
WHERE j.AccountId = @accountId";
            }
        }
    }
}
