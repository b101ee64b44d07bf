/*
 * Builds the JSON string of users to deploy to a site. GetDeployDataForIds merges every id from
 * the map and loads those users. It sets each user's KeyCode from its record for the site, then
 * runs IsValidData, which throws when an assigned site record lacks a key code. When the account's
 * SimpleDeliveryCALSAVO toggle is on, it maps the users with AutoMapper and builds one job rate
 * and one role per active job rate, with permissions drawn from a single load of the permission
 * table. Any failure is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvavel.RenrotecAdapter_v_1_0.Adapters;
using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration;


using AutoMapper;
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Utils;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using User = MELVAVEL.DAL.Models.User;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public class UserJSONAdapter : BaseJSONAdapter<UserDal, User, Renrotec.Integration.DTO.Configuration.User>, IDeployAdapter<string>
    {
        /// <summary>
        /// Source of the full permission table, read once per call and only when the toggle is on.
        /// </summary>
        private PermissionDal _permissionDal;
        public Guid DeploymentMetricId { get; set; }

        /// <summary>
        /// Sets the base adapter's _entityDal, which GetDeployDataForIds uses to load users,
        /// alongside the permission accessor.
        /// </summary>
        public UserJSONAdapter()
        {
            _entityDal = new UserDal();
            _permissionDal = new PermissionDal();
        }

        /// <summary>
        /// Returns true or throws; it never returns false.
        /// </summary>
        protected override bool IsValidData(List<User> entityData)
        {
            var missingKeyCodes = new List<string>();

            foreach (var user in entityData)
            {
                // Each assigned site record with a null or empty KeyCode adds the user's label
                // once, so a user missing codes at two sites appears twice. The label falls back
                // from FullName to UserName to Nickname, and only null values fall through. A user
                // with only ExternalCode 42 gives "External Code 42".
                missingKeyCodes.AddRange(from u in user.SiteUsers where string.IsNullOrEmpty(u.KeyCode) && u.AssignedSite select user.FullName ?? user.UserName ?? user.Nickname ?? "External Code " + user.ExternalCode);
            }

            if (missingKeyCodes.Any())
            {
                // The names are joined with "; ", as in "Ann; Bob", and the same text is both
                // logged and thrown.
                Log.ErrorFormat(IntegrationErrorMessages.JSONERROR_USER_MISSING_KEYCODE, string.Join("; ", missingKeyCodes.ToArray()));
                throw new InvalidOperationException(                    string.Format(
                        IntegrationErrorMessages.JSONERROR_USER_MISSING_KEYCODE,
                        string.Join("; ", missingKeyCodes.ToArray())));
            }
            return true;
        }

        public string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData)
        {
            try
            {
                var entityIds = new List<Guid>();
                var siteid = Guid.Empty;
                // Ids from every key are merged, but siteid ends as the last key enumerated. With
                // a map {S: [u1, u2]}, siteid is S and both users load.
                foreach (var kvp in deployData)
                {
                    siteid = kvp.Key;
                    entityIds.AddRange(kvp.Value);
                }
                var entityData = _entityDal.GetAllDeployableEntities(entityIds.ToList());
                foreach (var t in entityData)
                {
                    // First throws when a user has no record for siteid. A null KeyCode becomes
                    // "-1" on the user itself, while IsValidData checks the KeyCode on the site
                    // records.
                    t.KeyCode = t.SiteUsers.First(o => o.SiteId == siteid).KeyCode ?? "-1";                        
                }
                if (IsValidData(entityData))
                {
                    // The toggle is read for the first user's account, so the whole batch follows
                    // that one account. An empty load makes First throw, and the catch below logs
                    // and rethrows that error.
                    var accountId = entityData.First().AccountId;
                    var contextHelper = new ContextHelper();
                    // With the SimpleDeliveryCALSAVO toggle off, the base adapter's mapping is used
                    // and none of the role building below runs.
                    var result = contextHelper.IsFeatureToggleEnabled(accountId, MELVAVEL.Common.Feature.SimpleDeliveryCALSAVO);
                    if (!result)
                    {
                        return base.GetDeployDataForIds(deployData);
                    }

                    // The full table is loaded once and filtered per job below.
                    var permissions = new List<MELVAVEL.DAL.Models.Permission>();
                        permissions = _permissionDal.SelectRecordAll();

                    // The maps are registered on every call before they are used. UserName2
                    // receives the login UserName, while UserName carries the Nickname.
                    Mapper.CreateMap<User, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User>()
                        .ForMember(t => t.UserName2, opt => opt.MapFrom(s => s.UserName))
                        .ForMember(t => t.UserName, opt => opt.MapFrom(s => s.Nickname));
                    
                    Mapper.CreateMap<MELVAVEL.DAL.Models.JobAreaAccess, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobAreaAccess>();
                    Mapper.CreateMap<MELVAVEL.DAL.Models.JobPermission, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobPermission>();
                    Mapper.CreateMap<MELVAVEL.DAL.Models.JobWorkflow, Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobWorkflow>();

                    var users = Mapper.Map<List<User>, List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.User>>(entityData);

                    foreach (var user in users)
                    {
                        // Single pairs each DTO with its source by UserId and throws if the UserId
                        // occurs more than once in entityData.
                        var po = entityData.Single(u => u.UserId == user.UserId);
                        user.UserRoles = new List<UserRole>();
                        user.UserJobRates = new List<UserJobRate>();
                        // Only this user's active rates are used. The query is deferred, so the
                        // area-role loop below evaluates it again.
                        var userJobRates = po.UserJobRates.Where(jr => jr.UserId == user.UserId && jr.IsActive);

                        foreach (var ujr in userJobRates)
                        {
                            // Copies the rate and its job, and reduces each of the job's inclusion
                            // lists to id pairs.
                            Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.UserJobRate t = new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.UserJobRate()
                            {
                                UserJobRateId = ujr.UserJobRateId,
                                JobId = ujr.JobId,
                                UserId = ujr.UserId,
                                Rate = ujr.Rate,
                                ActivationDate = ujr.ActivationDate,
                                Jobs = new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.Job()
                                {
                                    JobId = ujr.JobId,
                                    Name = ujr.Job.Name,
                                    Description = ujr.Job.Description,
                                    ExternalCode = ujr.Job.ExternalCode,
                                    JobAdjustmentReasons =
                                        ujr.Job.JobAdjustmentReasonInclusions.ToList()
                                    .Select(j => 
                                        new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobAdjustmentReason()
                                        {
                                            AdjustmentReasonId = j.AdjustmentReasonId, 
                                            JobId = j.JobId
                                        }).ToList(),
                                    JobPaymentOptions =
                                        ujr.Job.JobPaymentOptionInclusions.ToList()
                                    .Select(j =>
                                        new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobPaymentOption()
                                        {
                                            PaymentOptionId = j.PaymentOptionId, 
                                            JobId = j.JobId
                                        }).ToList(),
                                    JobAreaAccesses =
                                        ujr.Job.JobAreaAccess.ToList()
                                    .Select(j =>
                                        new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobAreaAccess()
                                        {
                                            AreaId = j.AreaId, 
                                            JobId = j.JobId
                                        }).ToList(),
                                    JobPermissions =
                                        ujr.Job.JobPermissions.ToList()
                                    .Select(j =>
                                        new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobPermission()
                                        {
                                            PermissionId = j.PermissionId, 
                                            JobId = j.JobId
                                        }).ToList(),
                                    JobWorkflows =
                                        ujr.Job.JobWorkflows.ToList()
                                    .Select(j =>
                                        new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.JobWorkflow()
                                        {
                                            WorkflowId = j.WorkflowId, 
                                            JobId = j.JobId
                                        }).ToList()
                                    
                                }};
                            // The job's permission ids select matching rows from the full table,
                            // and those rows become the role's permissions.
                            var jobPermissionIds = ujr.Job.JobPermissions.Select(jp => jp.PermissionId);
                            var perms = Mapper.Map<List<Permission>>(permissions.Where(p => jobPermissionIds.Contains(p.PermissionId)));
                            // Each active job rate becomes one role: UserRoleId reuses
                            // UserJobRateId, and RoleId reuses JobId.
                            var ur = new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.UserRole
                                    {
                                        UserRoleId = ujr.UserJobRateId, 
                                        UserId = ujr.UserId, 
                                        RoleId = ujr.JobId,
                                        Role = new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.Role()
                                               {
                                                RoleId = ujr.JobId,
                                                Name = ujr.Job.Name,
                                                Description = ujr.Job.Description,
                                                Permissions = perms
                                               },
                                               AreaRoles = new List<Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.AreaRole>()
                                    };

                            // This loop visits every active rate that has the same job. With two
                            // active rates for a job that has 3 areas, each of the two roles gets
                            // 6 area roles, and every area role gets a new Guid.
                            foreach (var j in userJobRates.Where(j => j.JobId == ujr.JobId).Select(a => a.Job.JobAreaAccess))
                            {
                                foreach (var a in j)
                                {
                                    ur.AreaRoles.Add
                                        (new Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration.AreaRole
                                            {
                                                AreaRoleId = Guid.NewGuid(),
                                                AreaId = a.AreaId,
                                                UserRoleId = ujr.UserJobRateId

                                            })
                                        ;
                                }
                            }

                            // The job rate and its role are added in the same pass, so both lists
                            // keep one entry per active rate.
                            user.UserJobRates.Add(t);
                            user.UserRoles.Add(ur);
                        }
                    }

                    // The list holds one DTO per loaded user, so this is empty only if the load
                    // was.
                    if (users != null && users.Count > 0)
                        return ObjUtils.GetJSONString(users);
                }
                // The empty string is returned only when no users were mapped.
                return "";
            }
            catch (Exception ex)
            {
                // The error is logged with the exception, and a bare throw keeps its stack.
                // Callers therefore see the original error, including the
                // InvalidOperationException from IsValidData.
                Log.ErrorFormat("Error Creating/Mapping JSON string. {0}", ex);
                throw;
            }
        }
    }

}
