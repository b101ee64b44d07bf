/*
 * Reads users from a JSON file holding either one object or an array, and rewrites their rows in
 * the local database inside one transaction, under a lock shared with other deployments. Deploy
 * first deletes the existing rows tied to the deployed users, their roles and their jobs. It then
 * writes permissions, roles and jobs, adds role permissions, and adds job links only where the
 * referenced rows exist locally. Last it inserts the users with their roles, area roles and job
 * rates. After a commit the raw JSON goes to the user cache service; an exception inside the
 * transaction rolls everything back and makes Deploy return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using TorveTec.Domain.Model.Aggregates.DeserializationAggregate;
using TorveTec.Domain.Model.Interfaces;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;
using TorveTec.Infrastructure.ServiceAgent.RENROTEC;
using ClientProxy = TorveTec.Infrastructure.ServiceAgent.RENROTEC.ClientProxy;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.SqlCommand;
using TorveTec.Infrastructure.Utilities.Serialization;
using log4net;
using TorveTec.Domain.DTO.Integration.MELVAVEL.Configuration;

namespace TorveTec.Domain.Model.Aggregates.DeserializationAggregate.Configuration
{
    /// <summary>
    /// Manager class that deploys users, their roles, permissions and jobs
    /// to the local CALSAVO database
    /// </summary>
    public class UserManager : SQLDeployable, IDeployable
    {
        /// <summary>
        /// The single shared instance, created on the first read of Instance.
        /// </summary>
        private static UserManager instance;

        /// <summary>
        /// Private, so the only instance is the one that Instance creates.
        /// </summary>
        private UserManager()
        {
            // Creates the shared deploy lock, if none exists yet, when the single instance is created.
            if (GenericDeployable.deployLock == null)
                GenericDeployable.deployLock = new object();
        }

        /// <summary>
        /// Singleton instance of the UserManager
        /// </summary>
        public static UserManager Instance
        {
            get
            {
                // Locking on the type object means two threads reading Instance at the same time
                // cannot both create an instance; every read takes the lock, not only the first.
                lock (typeof(UserManager))
                {
                    if (instance == null)
                        instance = new UserManager();
                    return (instance);
                }
            }
        }

        /// <summary>
        /// Parses a JSON file and updates the users CALSAVO local cach file
        /// </summary>
        public bool Deploy(NotificationPayload payload, string filePath)
        {
            // This read, the deserialization and the setting lookup all run before the try, so a
            // missing file, bad JSON or a failed proxy call throws out of Deploy instead of
            // returning false.
            var json = System.IO.File.ReadAllText(filePath);
            var deserializedUsers = new List<User>();
            //A JSON array holds several users
            if (json.StartsWith("["))
            {
                deserializedUsers = JsonSerializer.DeserializeJavaScriptSerializer<List<User>>(json);
            }
            else
            {
                deserializedUsers.Add(JsonSerializer.DeserializeJavaScriptSerializer<User>(json));
            }
            // Set to false only by the catch below; it decides both the return value and whether
            // the cache is updated.
            var deployed = true;

            // When internalSetCALSAVO is set, the database path comes from the system setting rather
            // than from SetRenrotecCALSAVOPath.
            if (this.internalSetCALSAVO)
            {
                // A new proxy is created on each call that needs the setting.
                var client = new ClientProxy();
                RenrotecCALSAVOPath = client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.RenrotecCALSAVOPath).Value;
            }
            // Deployments that lock this same object run one at a time, so they never write the
            // database at once.
            lock (GenericDeployable.deployLock)
            {
                var connection = ConnectionFactory.CreateConnection(RenrotecCALSAVOPath);
                using (connection)
                {

                    // Opened only when the factory hands back a connection that is not already
                    // open.
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    // Every delete and insert below shares this transaction, so a failure at any
                    // step leaves the previous rows in place.
                    using (var transaction = connection.BeginTransaction())
                    {
                        try
                        {
                            //Delete existing role, area and job data of the deployed users
                            GenericDeployable.Log.Debug("Purge data related to the deployed users");
                            // Distinct string ids of the deployed users; a user listed twice in
                            // the file adds one id.
                            var userIds = deserializedUsers.Select(dobj => dobj.UserId.ToString()).Distinct().ToArray();
                            // Quoted job ids taken from every user's job rates, e.g. two rates for
                            // job J give the single item 'J'. The query is lazy and is run again
                            // each time it is enumerated.
                            var allOptions = deserializedUsers.SelectMany(u => u.UserJobRates).Select(r => string.Format("'{0}'", r.JobId)).Distinct();
                            // Checks whether this database has a JobAdjustmentReasons table; when
                            // it does not, every adjustment-reason step below is skipped.
                            var adjustmentReasonsExist = Command.ExecuteScalar<int>("SELECT COUNT(*) FROM Information_Schema.Tables WHERE Table_Name = 'JobAdjustmentReasons'", connection, transaction) == 1;
                            // For users A and B this gives " WHERE UserId IN ('A','B')". An empty
                            // user list gives IN (''), which matches no rows.
                            var whereClause = string.Format(" WHERE UserId IN ('{0}')", string.Join("','", userIds));

                            // AreaRoles and RolePermissions are found through UserRoles, so they
                            // must be deleted before UserRoles below, or these subqueries would
                            // match nothing.
                            Command.ExecuteNonQuery(string.Format("DELETE FROM AreaRoles WHERE UserRoleId IN (SELECT UserRoleId FROM UserRoles {0})", whereClause), connection, transaction);
                            Command.ExecuteNonQuery(string.Format("DELETE FROM RolePermissions WHERE RoleId IN (SELECT RoleId FROM UserRoles {0})", whereClause), connection, transaction);
                            // The file's roles get their permissions anew below, also those no deployed user held before.
                            var fileRoleIds = deserializedUsers.SelectMany(u => u.UserRoles).Select(ur => ur.Role.RoleId.ToString()).Distinct()
                                .Select((id, i) => new { Name = "@RoleId" + i, id }).ToDictionary(p => p.Name, p => p.id);
                            // fileRoleIds maps generated parameter names to role ids; two roles
                            // give @RoleId0 and @RoleId1, joined into IN (@RoleId0,@RoleId1). The
                            // delete is skipped when no user has a role, since an empty IN list is
                            // not valid SQL.
                            if (fileRoleIds.Any())
                                Command.ExecuteNonQuery(string.Format("DELETE FROM RolePermissions WHERE RoleId IN ({0})", string.Join(",", fileRoleIds.Keys)), fileRoleIds, connection, transaction);
                            // Removed only after both subqueries above have used it.
                            Command.ExecuteNonQuery(string.Format("DELETE FROM UserRoles {0}", whereClause), connection, transaction);

                            Command.ExecuteNonQuery(string.Format("DELETE FROM UserJobRates {0}", whereClause), connection, transaction);
                            // Users go last among the tables keyed by UserId, after the rows that
                            // carry the same UserId.
                            Command.ExecuteNonQuery(string.Format("DELETE FROM Users {0}", whereClause), connection, transaction);

                            // Skipped when no user has a job rate, which also avoids an empty IN
                            // list.
                            if (allOptions.Any())
                            {
                                Command.ExecuteNonQuery(string.Format("DELETE FROM JobPaymentOptions WHERE JobId IN({0})",
                                    string.Join(",", allOptions)), connection, transaction);

                                if (adjustmentReasonsExist)
                                    Command.ExecuteNonQuery(string.Format("DELETE FROM JobAdjustmentReasons WHERE JobId IN ({0})",
                                        string.Join(",", allOptions)), connection, transaction);

                                // The jobs' links are written anew below, each with a new id.
                                var jobIds = deserializedUsers.SelectMany(u => u.UserJobRates).Select(r => r.JobId.ToString()).Distinct()
                                    .Select((id, i) => new { Name = "@JobId" + i, id }).ToDictionary(p => p.Name, p => p.id);
                                // jobIds is built like fileRoleIds, e.g. IN (@JobId0,@JobId1).
                                // These three tables are cleared through parameters, while the two
                                // deletes above put the quoted ids straight into the SQL text.
                                var jobIdList = string.Join(",", jobIds.Keys);
                                Command.ExecuteNonQuery(string.Format("DELETE FROM JobAreasAccess WHERE JobId IN ({0})", jobIdList), jobIds, connection, transaction);
                                Command.ExecuteNonQuery(string.Format("DELETE FROM JobPermissions WHERE JobId IN ({0})", jobIdList), jobIds, connection, transaction);
                                Command.ExecuteNonQuery(string.Format("DELETE FROM JobWorkflows WHERE JobId IN ({0})", jobIdList), jobIds, connection, transaction);
                            }

                            // Holds the permission ids already written. Distinct below relies on
                            // the Permission type's equality, so this id check is what stops a
                            // permission that several roles share from being written twice.
                            var deployedPermissions = new List<Guid>();
                            GenericDeployable.Log.Debug("Add/Update Permissions");
                            // Flattens every user's roles, then every permission of each of those
                            // roles.
                            foreach (var permission in deserializedUsers.SelectMany(users => users.UserRoles, (users, userRoles) => new { users, userRoles }).SelectMany(a => a.userRoles.Role.Permissions, (a, permission) => permission).Distinct())
                            {
                                if (!deployedPermissions.Contains(permission.PermissionId))
                                {
                                    Dictionary<string, string> colList = new Dictionary<string, string>();
                                    colList.Add("PermissionId", permission.PermissionId.ToString());
                                    colList.Add("Name", permission.Name);
                                    colList.Add("Description", permission.Description);
                                    colList.Add("PermissionCode", permission.PermissionCode.ToString());
                                    Command.SqlCeInsertUpdateBySeek("Permissions", colList, connection, transaction);
                                    deployedPermissions.Add(permission.PermissionId);
                                }
                            }

                            var deployedRoles = new List<Guid>();

                            GenericDeployable.Log.Debug("Add/Update Roles");
                            // Grouped by RoleId, keeping the first occurrence. If two users carry
                            // different data for the same role, only the first one's name,
                            // description and permissions are used, both here and for
                            // RolePermissions below.
                            var roles = deserializedUsers.SelectMany(users => users.UserRoles, (users, userRoles) => userRoles.Role).GroupBy(r => r.RoleId).Select(g => g.First()).ToList();
                            deployedPermissions.Clear();

                            foreach (var role in roles)
                            {
                                if (!deployedRoles.Contains(role.RoleId))
                                {
                                    Dictionary<string, string> colList = new Dictionary<string, string>();
                                    colList.Add("RoleId", role.RoleId.ToString());
                                    colList.Add("Name", role.Name);
                                    colList.Add("Description", role.Description);
                                    Command.SqlCeInsertUpdateBySeek("Roles", colList, connection, transaction);
                                    deployedRoles.Add(role.RoleId);
                                }
                            }

                            GenericDeployable.Log.Debug("Add Role Permissions");
                            // RolePermissions for these roles were deleted above. Each row gets a
                            // new id, and a role listed by several users is inserted only once
                            // because roles holds one entry per role id.
                            foreach (var role in roles)
                            {
                                foreach (var permission in role.Permissions)
                                {
                                    Dictionary<string, string> colList = new Dictionary<string, string>();

                                    // Each row gets a fresh random id; no link id is taken from
                                    // the file.
                                    colList.Add("@RolePermissionId", Guid.NewGuid().ToString());
                                    colList.Add("@RoleId", role.RoleId.ToString());
                                    colList.Add("@PermissionId", permission.PermissionId.ToString());

                                    DoTableInsert("RolePermissions", colList, connection, transaction);
                                }
                            }

                            GenericDeployable.Log.Debug("Add/Update Jobs");

                            // Takes the job object from every job rate; repeated JobIds are then
                            // skipped through deployedRoles.
                            var jobs = deserializedUsers.SelectMany(users => users.UserJobRates, (users, userJobRate) => userJobRate.Jobs).Distinct();
                            // deployedRoles is reused from here on to hold the job ids already
                            // written.
                            deployedRoles.Clear();
                            // Payment option ids present locally; a job payment option is inserted
                            // only when its option id is in this list.
                            var deployedPaymentOptions = Command.GetPrimaryKeyValues<Guid>("SELECT PaymentOptionId FROM PaymentOptions", connection);
                            // Stays empty when the adjustment reasons table is missing.
                            var deployedAdjustmentReasons = new List<Guid>();
                            // These lists are read from Areas, Permissions and Workflows, so an id
                            // is accepted when the referenced row exists locally.
                            var existingAreaAccesses = Command.GetPrimaryKeyValues<Guid>("SELECT AreaId FROM Areas", connection);
                            var existingPermissions = Command.GetPrimaryKeyValues<Guid>("SELECT PermissionId FROM Permissions", connection);
                            var existingWorkflows = Command.GetPrimaryKeyValues<Guid>("SELECT WorkflowId FROM Workflows", connection);
                            // Filled only when the JobAdjustmentReasons table exists.
                            if (adjustmentReasonsExist)
                                deployedAdjustmentReasons = Command.GetPrimaryKeyValues<Guid>("SELECT AdjustmentReasonId FROM AdjustmentReasons", connection);
                            foreach (var job in jobs)
                            {
                                // A job reached through several users or rates is written once,
                                // with the links of its first occurrence.
                                if (!deployedRoles.Contains(job.JobId))
                                {
                                    Dictionary<string, string> colList = new Dictionary<string, string>();
                                    colList.Add("JobId", job.JobId.ToString());
                                    colList.Add("Name", job.Name);
                                    colList.Add("Description", job.Description);
                                    colList.Add("ExternalCode", job.ExternalCode.ToString());
                                    // The job row is written before its link rows, whose old
                                    // versions were deleted above.
                                    Command.SqlCeInsertUpdateBySeek("Jobs", colList, connection, transaction);
                                    deployedRoles.Add(job.JobId);
                                    // Payment options whose option is missing locally are dropped
                                    // without notice. Each row gets a new id, and JobId comes from
                                    // the payment option itself rather than from the job.
                                    foreach (var paymentOption in job.JobPaymentOptions)
                                    {
                                        if (deployedPaymentOptions.Contains(paymentOption.PaymentOptionId))
                                        {
                                            Dictionary<string, string> poColList = new Dictionary<string, string>();
                                            poColList.Add("@JobPaymentOptionId", Guid.NewGuid().ToString());
                                            poColList.Add("@JobId", paymentOption.JobId.ToString());
                                            poColList.Add("@PaymentOptionId", paymentOption.PaymentOptionId.ToString());
                                            colList = poColList;
                                            DoTableInsert("JobPaymentOptions", colList, connection, transaction);
                                        }
                                    }
                                    // Adjustment reason links get no generated id: only the job
                                    // and reason ids are written.
                                    if (adjustmentReasonsExist)
                                    {
                                        foreach (var adjustmentReason in job.JobAdjustmentReasons)
                                        {
                                            if (deployedAdjustmentReasons.Contains(adjustmentReason.AdjustmentReasonId))
                                            {
                                                Dictionary<string, string> arColList = new Dictionary<string, string>();
                                                arColList.Add("@JobId", adjustmentReason.JobId.ToString());
                                                arColList.Add("@AdjustmentReasonId", adjustmentReason.AdjustmentReasonId.ToString());
                                                colList = arColList;
                                                DoTableInsert("JobAdjustmentReasons", colList, connection, transaction);
                                            }
                                        }
                                    }

                                    // Area access rows are kept only for areas present in the
                                    // local Areas table.
                                    foreach (var access in job.JobAreaAccesses)
                                    {
                                        if (existingAreaAccesses.Contains(access.AreaId))
                                        {
                                            Dictionary<string, string> accessColList = new Dictionary<string, string>();
                                            accessColList.Add("@JobAreasAccessId", Guid.NewGuid().ToString());
                                            accessColList.Add("@JobId", access.JobId.ToString());
                                            accessColList.Add("@AreaId", access.AreaId.ToString());
                                            colList = accessColList;
                                            DoTableInsert("JobAreasAccess", colList, connection, transaction);
                                        }
                                    }

                                    // Job permissions are checked against the Permissions table,
                                    // which already holds the permissions written above in this
                                    // transaction.
                                    foreach (var permission in job.JobPermissions)
                                    {
                                        if (existingPermissions.Contains(permission.PermissionId))
                                        {
                                            Dictionary<string, string> permissionColList = new Dictionary<string, string>();
                                            permissionColList.Add("@JobPermissionId", Guid.NewGuid().ToString());
                                            permissionColList.Add("@JobId", permission.JobId.ToString());
                                            permissionColList.Add("@PermissionId", permission.PermissionId.ToString());
                                            colList = permissionColList;
                                            DoTableInsert("JobPermissions", colList, connection, transaction);
                                        }
                                    }

                                    // Workflow links are written only when the workflow exists
                                    // locally.
                                    foreach (var workflow in job.JobWorkflows)
                                    {
                                        if (existingWorkflows.Contains(workflow.WorkflowId))
                                        {
                                            Dictionary<string, string> workflowColList = new Dictionary<string, string>();
                                            workflowColList.Add("@JobWorkflowId", Guid.NewGuid().ToString());
                                            workflowColList.Add("@JobId", workflow.JobId.ToString());
                                            workflowColList.Add("@WorkflowId", workflow.WorkflowId.ToString());
                                            colList = workflowColList;
                                            DoTableInsert("JobWorkflows", colList, connection, transaction);
                                        }
                                    }
                                }
                            }

                            // AreaRoles below are inserted only for areas found in this list.
                            var existingAreas = Command.GetPrimaryKeyValues<Guid>("SELECT AreaId FROM Areas", connection);
                            GenericDeployable.Log.Debug("Adding Users");
                            // deployedRoles now holds user ids, so a user listed twice in the file
                            // is inserted once, using its first occurrence.
                            deployedRoles.Clear();
                            foreach (var u in deserializedUsers)
                            {
                                if (!deployedRoles.Contains(u.UserId))
                                {
                                    GenericDeployable.Log.DebugFormat("Adding User {0} ({1}", u.FullName, u.UserId);
                                    Dictionary<string, string> colList = new Dictionary<string, string>();
                                    colList.Add("@UserId", u.UserId.ToString());
                                    colList.Add("@UserName", u.UserName);
                                    colList.Add("@FullName", u.FullName);
                                    colList.Add("@Password", u.Password);
                                    colList.Add("@Keycode", u.KeyCode);
                                    // A missing ExternalCode is passed as the text "NULL".
                                    if (u.ExternalCode.HasValue)
                                        colList.Add("@ExternalCode", u.ExternalCode.Value.ToString());
                                    else
                                        colList.Add("@ExternalCode", "NULL");
                                    // Only the site entry matching this deployer's SiteId and the
                                    // same user is considered.
                                    var siteUser = u.SiteUsers.FirstOrDefault(su => su.SiteId == this.SiteId && su.UserId == u.UserId);
                                    // The site entry can only force a user to disabled, never
                                    // enable one. Example: Disabled false with AssignedSite false
                                    // stores true; AssignedSite null or true, or no matching
                                    // entry, keeps u.Disabled.
                                    var disabled = u.Disabled;
                                    if (siteUser != null)
                                        if (siteUser.AssignedSite.HasValue)
                                            if (!siteUser.AssignedSite.Value)
                                                disabled = true;
                                    // Stored as the text "True" or "False".
                                    colList.Add("@Disabled", disabled.ToString());

                                    GenericDeployable.Log.DebugFormat("User Disabled = {0}", disabled);
                                    DoTableInsert("Users", colList, connection, transaction);

                                    deployedRoles.Add(u.UserId);

                                    GenericDeployable.Log.Debug("Adding UserRoles");
                                    foreach (var userRole in u.UserRoles)
                                    {
                                        Dictionary<string, string> colListuserRoles = new Dictionary<string, string>();
                                        // The file's UserRoleId is kept, unlike the generated ids
                                        // elsewhere, because the AreaRoles rows below refer to it.
                                        colListuserRoles.Add("@UserRoleId", userRole.UserRoleId.ToString());
                                        colListuserRoles.Add("@UserId", userRole.UserId.ToString());
                                        colListuserRoles.Add("@RoleId", userRole.RoleId.ToString());

                                        DoTableInsert("UserRoles", colListuserRoles, connection, transaction);

                                        GenericDeployable.Log.Debug("Adding AreaRoles");
                                        // Area roles whose area is missing locally are skipped.
                                        foreach (var areaRole in userRole.AreaRoles.Where(a => existingAreas.Contains(a.AreaId)))
                                        {
                                            Dictionary<string, string> colListAreaRoles = new Dictionary<string, string>();
                                            colListAreaRoles.Add("@AreaRoleId", areaRole.AreaRoleId.ToString());
                                            colListAreaRoles.Add("@AreaId", areaRole.AreaId.ToString());
                                            colListAreaRoles.Add("@UserRoleId", userRole.UserRoleId.ToString());
                                            DoTableInsert("AreaRoles", colListAreaRoles, connection, transaction);
                                        }
                                    }

                                    GenericDeployable.Log.DebugFormat("Adding UserJobRates");
                                    foreach (var userJobRate in u.UserJobRates)
                                    {
                                        Dictionary<string, string> colListUserJobRates = new Dictionary<string, string>();
                                        colListUserJobRates.Add("@UserJobRateId", userJobRate.UserJobRateId.ToString());
                                        colListUserJobRates.Add("@UserId", userJobRate.UserId.ToString());
                                        colListUserJobRates.Add("@JobId", userJobRate.JobId.ToString());
                                        // Rate and ActivationDate are turned into text with
                                        // ToString(), which uses the current thread's culture, so
                                        // the decimal separator and the date order depend on that
                                        // culture.
                                        colListUserJobRates.Add("@Rate", userJobRate.Rate.ToString());
                                        colListUserJobRates.Add("@ActivationDate", userJobRate.ActivationDate.ToString());
                                        
                                        DoTableInsert("UserJobRates", colListUserJobRates, connection, transaction);
                                    }
                                }
                            }

                            // Reached only after every step has succeeded; nothing is visible to
                            // other connections until this commit.
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the steps above is logged and swallowed: the
                            // transaction is rolled back and Deploy returns false instead of
                            // throwing.
                            GenericDeployable.Log.ErrorFormat("Error {0}", ex);
                            transaction.Rollback();
                            deployed = false;
                        }
                    }
                }
                CloseConnection(connection);
                // The cache update runs only after a commit and still inside the lock. It sends
                // the raw JSON text with the payload's id, and a failure there throws even though
                // the database change is already committed.
                if (deployed)
                    ClientProxy.UpdateCALSAVOJsonUserCache(payload.NotificationPayloadId, json);
            }
            // False only when the transaction block failed; earlier failures throw instead.
            return (deployed);
        }
    }
}
