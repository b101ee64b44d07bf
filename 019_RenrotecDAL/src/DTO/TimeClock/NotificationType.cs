using System.Xml.Serialization;

namespace Renrotec.DAL.DTO.TimeClock
{
    /// <summary>
    /// Has no serialization attributes; members take implicit numbers 0..2.
    /// </summary>
    public enum NotificationType
    {
        Warning,       
        Alert,        
        ActionTaken,        
    }
}
