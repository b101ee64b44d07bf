using System.Web.Http;

using Owin;

namespace Renrotec.WebServices
{
    public sealed class WebApiStartup
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            var httpConfiguration = new HttpConfiguration();
            // The fixed "1" segment versions the API. Both "1/orders/5" and "1/orders" match
            // because id is optional.
            httpConfiguration.Routes.MapHttpRoute("ApiRouteV1", "1/{controller}/{id}",
                new {id = RouteParameter.Optional});

            appBuilder.UseWebApi(httpConfiguration);
        }
    }
}
