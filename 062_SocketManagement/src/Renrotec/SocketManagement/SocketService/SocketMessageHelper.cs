using Newtonsoft.Json;

namespace Renrotec.SocketManagement.SocketService
{
    /// <summary>
    /// Reads the JSON text a device sends, e.g. {"SenderDeviceId":"...","Type":"Registration"}.
    /// </summary>
    public static class SocketMessageHelper
    {
        public static SocketMessage Deserialize(string message)
        {
            return JsonConvert.DeserializeObject<SocketMessage>(message);
        }
    }
}
