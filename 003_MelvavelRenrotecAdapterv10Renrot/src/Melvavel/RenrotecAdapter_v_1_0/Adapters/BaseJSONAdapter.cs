/*
 * Base for adapters that turn deployable DAL entities into a JSON string. A derived class assigns
 * _entityDal and may override IsValidData. GetDeployDataForIds then gathers ids, loads the
 * entities through the DAL, checks them, maps them with AutoMapper to the output type and
 * serializes the list. An empty string comes back when validation fails or mapping yields nothing.
 */
using MELVAVEL.Common;
using MELVAVEL.Common.Infrastructure.Utils;
using MELVAVEL.DAL.Infrastructure.DataAccessors.Interfaces;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public abstract class BaseJSONAdapter<TMelvavelDal, TMelvavelEntityObject, TOutputObject> : IDeployAdapter<string>
    {

        /// <summary>
        /// Logger named from the declaring type; failures in GetDeployDataForIds are written here
        /// before being rethrown.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Left unset here: a derived class must assign it before GetDeployDataForIds runs, since
        /// it is used there without a null check.
        /// </summary>
        protected IDeployAccess<TMelvavelEntityObject> _entityDal;
        
        public Guid DeploymentMetricId { get; set; }
        /// <summary>
        /// The default accepts any list. An override that returns false makes GetDeployDataForIds
        /// return an empty string instead of JSON.
        /// </summary>
        protected virtual bool IsValidData(List<TMelvavelEntityObject> entityData)
        {
            return true;
        }
        

        public virtual string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData)
        {
            string jsonString = "";
            try
            {
                // The keys of deployData are ignored; only the id lists are merged, in dictionary
                // enumeration order, and repeated ids are passed on as they are. Example: {A: [1,
                // 2], B: [3]} gives [1, 2, 3].
                List<Guid> deployableIds = new List<Guid>();

                foreach (var deployObject in deployData)
                {
                    deployableIds.AddRange(deployObject.Value);
                }
                var result = _entityDal.GetAllDeployableEntities(deployableIds.ToList());
               
                if (IsValidData(result))
                {
                    var outputObject = AutoMapper.Mapper.Map<List<TMelvavelEntityObject>, List<TOutputObject>>(result);
                    // A null or empty mapping leaves jsonString empty rather than serializing an
                    // empty array.
                    if (outputObject != null && outputObject.Count > 0)
                    {
                        jsonString = ObjUtils.GetJSONString(outputObject);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so callers see the failure rather than an
                // empty string.
                Log.ErrorFormat("Error Creating/Mapping JSON string. {0}", ex);
                throw;
            }

            return jsonString;
        }

        /// <summary>
        /// JSON adapters build no CALSAVO file, so the flag is not read: the adapter's own
        /// GetDeployDataForIds(deployData) runs.
        /// </summary>
        public string GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData, bool generateCALSAVOJsonFile)
        {
            return ((IDeployAdapter<string>)this).GetDeployDataForIds(deployData);
        }
    }
}
