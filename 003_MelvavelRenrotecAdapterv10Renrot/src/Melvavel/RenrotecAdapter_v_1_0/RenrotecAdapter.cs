/*
 * Turns deployment records into JSON text or generated CALSAVO files by delegating the work to
 * adapters obtained from AdapterFactory. Each public method creates a fresh adapter, copies
 * DeploymentMetricId onto it and hands it a map of parent ids to child ids. CALSAVO byte content
 * is read from the file that the file-info path produces. The constructor registers the AutoMapper
 * maps that the custom web UI method needs to turn DAL entities into DTOs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Deployment;
using MELVAVEL.DAL.Infrastructure.DataAccessors;
using MELVAVEL.DAL.Models;
using MELVAVEL.DAL.Models.AppSettings;
using MELVAVEL.DataIntegration.Common.Interfaces;
using Melvavel.RenrotecAdapter_v_1_0.ObjectRelationalMapper;
using Melvavel.RenrotecAdapter_v_1_0.Adapters;
using MELVAVEL.Common.Infrastructure.Utils;
using log4net;

using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.CustomWebUI;

namespace Melvavel.RenrotecAdapter_v_1_0
{
    public class RenrotecAdapter : IPosDataAdapter
    {
        /// <summary>
        /// Reported through GetEntityAdapterVersion as the entity version this adapter supports.
        /// </summary>
        private const string SupportedEntityVersion = "1.0.0.000";
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Copied onto each adapter when a method creates it, so set it before calling
        /// CreateJsonContent or CreateCalsavoFileInfo.
        /// </summary>
        public Guid DeploymentMetricId { get; set; }

        public string GetEntityAdapterVersion => SupportedEntityVersion;

        public DataAdapterType GetAdapterType => DataAdapterType.DistributableDataAdapter;

        #region Public Methods

        public string CreateJsonContent(Dictionary<Guid, List<Guid>> deployData, Guid accountId, PublishNotificationTypes publishNotificationType)
        {
            Log.Debug("CreateJsonContent called.");
            var renrotecDeployAdapter = Adapters.AdapterFactory.CreateJSONAdapterFactory(publishNotificationType, accountId);
            renrotecDeployAdapter.DeploymentMetricId = this.DeploymentMetricId;
            return renrotecDeployAdapter.GetDeployDataForIds(deployData);
        }

        public byte[] CreateCalsavoContent(List<Guid> siteId, Guid dataId, PublishNotificationTypes publishNotificationType)
        {
            Log.Debug("CreateCalsavoContent called.");
            // Only the generated file is used; if it is null or missing, the method throws
            // FileNotFoundException below.
            var file = CreateCalsavoFileInfo(siteId, dataId, publishNotificationType).CALSAVOFile;
            if (file != null && file.Exists)
            {
                Log.Debug("returning to caller from CreateCalsavoContent bytes.");
                // The whole file is loaded into memory in one read.
                return File.ReadAllBytes(file.FullName);
            }
            else
            {
                Log.Error(String.Format("Site {0}. {1}", dataId, IntegrationErrorMessages.SDFERROR_CALSAVO_NOT_GENERATED));
                throw new FileNotFoundException();
            }
        }

        public CreateCALSAVOResponse CreateCalsavoFileInfo(List<Guid> siteId, Guid dataId, PublishNotificationTypes publishNotificationType, bool generateCALSAVOJsonFile = false)
        {
            CreateCALSAVOResponse response = new CreateCALSAVOResponse();
            try
            {
                var renrotecDeployAdapter = Adapters.AdapterFactory.CreateFileInfoAdapterFactory(publishNotificationType);
                renrotecDeployAdapter.DeploymentMetricId = this.DeploymentMetricId;
                // The adapter expects parent ids mapped to child ids; here dataId maps to a
                // one-item list holding itself, e.g. {D: [D]}.
                Dictionary<Guid, List<Guid>> ids = new Dictionary<Guid, List<Guid>>();
                List<Guid> webChildIds = new List<Guid>();
                webChildIds.Add(dataId);
                ids.Add(dataId, webChildIds);

                response = renrotecDeployAdapter.GetDeployDataForIds(ids, generateCALSAVOJsonFile);
                Log.Debug("returning to caller from CreateCalsavoFileInfo.");
                return response;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Rethrowing after logging keeps the original stack trace.
                throw;
            }
        }

        #endregion

        public void DeleteContentFile(FileInfo file)
        {
            // A missing file is ignored; a null argument throws when FullName is read.
            if (File.Exists(file.FullName))
            {
                File.Delete(file.FullName);
            }
        }

        public RenrotecAdapter()
        {
            // The maps must exist before CreateCustomUIWebJsonContent calls AutoMapper.Mapper.Map,
            // so every instance registers them when it is constructed.
            AutoMapperFactory.CreateMaps();
        }

        public string CreateCustomUIWebJsonContent(List<Guid> webServerIds, Guid conceptId, PublishNotificationTypes publishNotificationType)
        {
            string json = "";
            Log.Debug("CreateCustomUIWebJsonContent called.");
            try
            {
                ConceptDal accessor = new ConceptDal();
                // Loads the concept's custom web UI entities through the DAL and maps them to the
                // integration DTO.
                Renrotec.Integration.DTO.CustomWebUI.CustomWebUIContainer wcf = AutoMapper.Mapper.Map<MELVAVEL.DAL.Models.AppSettings.CustomWebUIContainer, Renrotec.Integration.DTO.CustomWebUI.CustomWebUIContainer>(accessor.GetCustomWebUIEntities(conceptId));
                if (wcf != null)
                {
                    json = ObjUtils.GetJSONString(wcf);
                }

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers get an empty string both on error
                // and when the mapped container is null.
                Log.Error(ex);
                Log.ErrorFormat("Error Creating/Mapping JSON string at CreateCustomUIWebJsonContent. ");
            }

            return json;
        }
    }
}
