/*
 * Builds the serial port name from the scale's port number; for example, ComPort 3 gives COM3.
 */
using Renrotec.DAL.DTO.Configuration;

namespace CyvoFen.OrderEntry.ScaleManagement
{
    internal static class ScaleDtoExtension
    {
        public static string GetComPortString(this Scale scale)
        {
            return string.Format("COM{0}", scale.ComPort);
        }
    }
}
