// Stand-in for the MELVAVEL cloud back office: users, their jobs and rates, permissions and roles.
using System;
using System.Collections.Generic;

namespace MELVAVEL.DAL.Models
{
    public class User
    {
        public Guid UserId { get; set; }
        public Guid AccountId { get; set; }
        public string UserName { get; set; }
        public string Nickname { get; set; }
        public string FullName { get; set; }
        public int? ExternalCode { get; set; }
        /// <summary>Not stored: the key code of the site being published, set by the publisher.</summary>
        public string KeyCode { get; set; }
        public ICollection<Sites.SiteUser> SiteUsers { get; set; } = new List<Sites.SiteUser>();
        public ICollection<UserJobRate> UserJobRates { get; set; } = new List<UserJobRate>();
        public ICollection<UserPermission> UserPermissions { get; set; } = new List<UserPermission>();
    }

    public class UserJobRate
    {
        public Guid UserJobRateId { get; set; }
        public Guid UserId { get; set; }
        public Guid JobId { get; set; }
        public decimal Rate { get; set; }
        public DateTime ActivationDate { get; set; }
        public bool IsActive { get; set; }
        public Job Job { get; set; }
    }

    public class Job
    {
        public Guid JobId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int? ExternalCode { get; set; }
        public ICollection<JobAdjustmentReasonInclusion> JobAdjustmentReasonInclusions { get; set; } = new List<JobAdjustmentReasonInclusion>();
        public ICollection<JobPaymentOptionInclusion> JobPaymentOptionInclusions { get; set; } = new List<JobPaymentOptionInclusion>();
        public ICollection<JobAreaAccess> JobAreaAccess { get; set; } = new List<JobAreaAccess>();
        public ICollection<JobPermission> JobPermissions { get; set; } = new List<JobPermission>();
        public ICollection<JobWorkflow> JobWorkflows { get; set; } = new List<JobWorkflow>();
    }

    public class JobAdjustmentReasonInclusion
    {
        public Guid JobId { get; set; }
        public Guid AdjustmentReasonId { get; set; }
    }

    public class JobPaymentOptionInclusion
    {
        public Guid JobId { get; set; }
        public Guid PaymentOptionId { get; set; }
    }

    public class JobAreaAccess
    {
        public Guid JobId { get; set; }
        public Guid AreaId { get; set; }
    }

    public class JobPermission
    {
        public Guid JobId { get; set; }
        public Guid PermissionId { get; set; }
    }

    public class JobWorkflow
    {
        public Guid JobId { get; set; }
        public Guid WorkflowId { get; set; }
    }

    public class Permission
    {
        public Guid PermissionId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int PermissionCode { get; set; }
    }

    public class UserPermission
    {
        public Permission Permission { get; set; }
    }

    public class Role
    {
        public Guid RoleId { get; set; }
        public string Name { get; set; }
        public ICollection<RolePermission> RolePermissions { get; set; } = new List<RolePermission>();
    }

    public class RolePermission
    {
        public Permission Permission { get; set; }
    }

    public class UserRole
    {
        public Guid UserRoleId { get; set; }
    }
}
