/*
 * Maps cached job-to-workflow link records into DAL objects. The flat form copies ids only, while
 * the job-filtered form also resolves each linked workflow through the shared cache manager.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Roles;

namespace Renrotec.CacheManagement.CALSAVOJsonDAL
{
    public static class JobWorkflowExtension
    {
        /// <summary>
        /// Read from CacheManager.Instance when the class is initialized; only GetItemsByJobId uses
        /// it.
        /// </summary>
        private static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Plain id copy of every record with no workflow lookup; an empty input gives an empty
        /// list.
        /// </summary>
        public static List<Renrotec.DAL.JobWorkflow> GetAllItems(this List<JobWorkflows> jobWorkflows)
        {
            return jobWorkflows.Select(jw => new Renrotec.DAL.JobWorkflow()
                                             {
                                                 JobId = jw.JobId,
                                                 JobWorkflowId = jw.JobWorkflowId,
                                                 WorkflowId = jw.WorkflowId
                                             }).ToList();
        }

        /// <summary>
        /// Keeps links whose JobId matches and fills Workflow by looking up each WorkflowId in the
        /// cached workflows, once per matching link; with no match the list is empty.
        /// </summary>
        public static List<Renrotec.DAL.DTO.Roles.JobWorkflow> GetItemsByJobId(this List<JobWorkflows> jobWorkflows, Guid jobId)
        {
            return jobWorkflows.Where(jw => jw.JobId == jobId)
                               .Select(jw => new Renrotec.DAL.DTO.Roles.JobWorkflow()
                                             {
                                                 JobId = jw.JobId,
                                                 JobWorkflowId = jw.JobWorkflowId,
                                                 WorkflowId = jw.WorkflowId,
                                                 Workflow =
                                                     _cacheManager.CALSAVOJson.CacheData.Workflows.GetItemByWorkflowId(
                                                         jw.WorkflowId)
                                             })
                               .ToList();
        }
    }
}
