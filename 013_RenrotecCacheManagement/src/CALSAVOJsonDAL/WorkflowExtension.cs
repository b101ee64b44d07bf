/*
 * Converts cached CALSAVO workflow records into DAL workflows, either all of them as a list or a
 * single DTO workflow found by its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVAVEL.DTOAdapter.CALSAVOModels;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class WorkflowExtension
    {
        public static List<Renrotec.DAL.Workflow> GetAllItems(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Workflows> workflows)
        {
            return workflows.Select(w => new Renrotec.DAL.Workflow
            {
                Description = w.Description,
                Name = w.Name,
                WorkflowCode = w.WorkflowCode,
                WorkflowId = w.WorkflowId
            }).ToList();
        }
        /// <summary>
        /// Returns the first workflow whose WorkflowId matches, or null when none does. Only the
        /// id, code, name and description are copied.
        /// </summary>
        public static Renrotec.DAL.DTO.Roles.Workflow GetItemByWorkflowId(this List<MELVAVEL.DTOAdapter.CALSAVOModels.Workflows> workflows, Guid workflowId)
        {
            return workflows.Where(w => w.WorkflowId == workflowId).Select(w => new Renrotec.DAL.DTO.Roles.Workflow
            {
                Description = w.Description,
                Name = w.Name,
                WorkflowCode = w.WorkflowCode,
                WorkflowId = w.WorkflowId
            }).FirstOrDefault();
        }

        private static readonly CacheManager _cacheManager = CacheManager.Instance;
    }
}
