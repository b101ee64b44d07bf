/*
 * Fills the serialization data from the object's own values through LoadObjectValues with an empty
 * prefix.
 */
using System.Runtime.Serialization;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.Messaging
{
    public partial class InquireResponseMessage
    {
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.LoadObjectValues(this, "");
        }
    }
}
