using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Roles;
using System;
using System.Collections.Generic;

namespace Renrotec.DAL.Configuration
{
    using Job = Renrotec.DAL.DTO.Roles.Job;
    using LaborCategory = Renrotec.DAL.DTO.Configuration.LaborCategory;
    using User = Renrotec.DAL.DTO.Roles.User;
    /// <summary>
    /// Encapsulates labor configuration elements.
    /// Every configuration element is always present.  It will never be null.
    /// Consuming code should not verify that the elements exist.
    /// </summary>
    public class LaborConfiguration
    {
        /// <summary>
        /// All three groups start empty so consumers never see null.
        /// </summary>
        public LaborConfiguration()
        {
            Jobs = new Dictionary<Guid, Job>();
            LaborCategories = new Dictionary<Guid, LaborCategory>();
            Users = new Dictionary<Guid, User>();
        }

        /// <summary>
        /// Shares the template's dictionaries by reference; the template's contents are not copied.
        /// </summary>
        public LaborConfiguration(LaborConfiguration template)
        {
            Jobs = template.Jobs;
            LaborCategories = template.LaborCategories;
            Users = template.Users;
        }

        public IReadOnlyDictionary<Guid, Job> Jobs { get; set; }
        public IReadOnlyDictionary<Guid, LaborCategory> LaborCategories { get; set; }

        public IReadOnlyDictionary<Guid, User> Users { get; set; }
    }
}
