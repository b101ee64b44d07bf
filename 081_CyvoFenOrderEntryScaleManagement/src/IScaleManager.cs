/*
 * Abstraction that returns the net weight of a menu item, read on a device's scale.
 */
using System;
using Renrotec.DAL.DTO.OrderItems;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    public interface IScaleManager
    {
        Weight GetNetWeight(Guid deviceId, Guid menuItemId);
    }
}
