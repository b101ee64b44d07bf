/*
 * Defines a contract for adapters that turn a map of ids into deployment output of type T and
 * carry a deployment metric id.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Adapters
{
    public interface IDeployAdapter<T>
    {
        T GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData);
        T GetDeployDataForIds(Dictionary<Guid, List<Guid>> deployData, bool generateCALSAVOJsonFile = false);
        Guid DeploymentMetricId { get; set; }
    }
}
