/*
 * Declares the schema and the account-scoped source query for the table linking jobs to
 * permissions. Its CREATE statement holds foreign keys to Jobs and Permissions, so both of those
 * tables have to be created first, matching the two DependsOn attributes.
 */
using System.Data.SqlClient;
using System.Data.SqlServerCe;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// The JobPermission array populator. It handles the JobPermissions table.
    /// </summary>
    [DependsOn(typeof(JobPopulator))]
    [DependsOn(typeof(PermissionPopulator))]
    internal class JobPermissionPopulator : TablePopulator
    {
        /// <summary>
        ///     The name of the set.
        /// </summary>
        protected override string DestinationTableName
        {
            get { return "JobPermissions"; }
        }

        /// <summary>
        ///     The create table sql.
        /// </summary>
        protected override string CREATE_SQL
        {
            get
            {
                return @"
CREATE TABLE [JobPermissions](
	[JobPermissionId] [uniqueidentifier] NOT NULL,
	[JobId] [uniqueidentifier] NOT NULL,
	[PermissionId] [uniqueidentifier] NOT NULL,
    CONSTRAINT [PK_JobPermissionsId] PRIMARY KEY ([JobPermissionId]),
    CONSTRAINT [FK_JobPermissions_Jobs] FOREIGN KEY([JobId]) REFERENCES [Jobs] ([JobId]),
    CONSTRAINT [FK_JobPermissions_Permissions] FOREIGN KEY([PermissionId]) REFERENCES [Permissions] ([PermissionId])
)";
            }
        }

        /// <summary>
        ///     The select sql.
        /// </summary>
        protected override string SELECT_SQL
        {
            get
            {
                // A row is kept only when its job belongs to the @accountId account and its
                // permission carries the fixed ApplicationId literal in the WHERE clause; the
                // inner joins also drop links whose job or permission row is absent.
                return @"
SELECT 
	jp.JobPermissionId,
	jp.JobId,
	jp.PermissionId
FROM JobPermissions jp
	INNER JOIN Jobs j
		ON jp.JobId = j.JobId
	INNER JOIN Permissions p
		ON jp.PermissionId = p.PermissionId
WHERE p.ApplicationId = '38BFBC5C-0129-4A68-B58F-3846E6A29B88'
		AND j.AccountId = @accountId";
            }
        }
    }
}
