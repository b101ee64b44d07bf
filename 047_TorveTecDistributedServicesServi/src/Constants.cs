/*
 * Holds the data contract namespace and two discovery scope URIs, each built once by appending the
 * configured site GUID to a fixed tag prefix.
 */
using System;

namespace TorveTec.DistributedServices.ServiceHost
{
    public static class Constants
    {
        public const string DATACONTRACT_NAMESPACE = "http://schemas.vendor.example/2014/09/Product.Remote";

        public static readonly Uri DISCOVERY_SCOPE_ORDERENTRY = new Uri(string.Concat("tag:oe:primary:health:", AppSettings.SiteId));
        public static readonly Uri DISCOVERY_SCOPE_REMOTE = new Uri(string.Concat("tag:remote:primary:health:", AppSettings.SiteId));
    }
}
