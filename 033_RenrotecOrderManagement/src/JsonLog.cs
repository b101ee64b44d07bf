using log4net;
using Newtonsoft.Json;

namespace Renrotec.OrderManagement
{
    /// <summary>
    /// Writes objects as JSON to the "JsonLog" logger (log/renrotec_json.log), for the detail that
    /// the plain log only points to.
    /// </summary>
    internal static class JsonLog
    {
        private static readonly ILog Log = LogManager.GetLogger("JsonLog");

        public static void Debug(object obj)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(JsonConvert.SerializeObject(obj, Formatting.Indented, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
            }
        }
    }
}
