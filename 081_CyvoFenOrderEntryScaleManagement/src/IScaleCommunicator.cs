/*
 * Abstraction for reading the current weight from a configured scale.
 */
using Renrotec.DAL.DTO.Configuration;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    public interface IScaleCommunicator
    {
        decimal GetWeight(Scale scale);
    }
}
