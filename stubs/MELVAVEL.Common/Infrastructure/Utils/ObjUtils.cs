// Stand-in for the MELVAVEL cloud back office: its JSON serialization helpers.
using Newtonsoft.Json;

namespace MELVAVEL.Common.Infrastructure.Utils
{
    public static class ObjUtils
    {
        public static string GetJSONString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string JSONSerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
