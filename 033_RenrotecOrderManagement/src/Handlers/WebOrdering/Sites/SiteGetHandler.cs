/*
 * Answers the "sites/get" web ordering request with a description of the site. Both Handle
 * overloads build the same WebOrderingSiteInfo. AutoMapper copies the configured site, and then
 * the default web ordering menu id, the payment options and the areas are filled in from system
 * settings and the order entry configuration. The parameterless Handle packs that object as Base64
 * binary inside a WOAPIResponse and turns any exception into a failed response. Handle(JToken)
 * ignores its token, also sets the server version, returns the object itself and lets exceptions
 * propagate.
 */
using AutoMapper;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.Configuration;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Handlers.Contracts;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Framework.Core.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteGetHandler : IWebOrderHandler<WebOrderingSiteInfo>
    {
        private const string HandlerType = "sites/get";
        private readonly OrderEntryConfiguration _orderEntryConfiguration;
        private readonly Common.Utils.SystemSettings _systemSettings;

        public SiteGetHandler(OrderEntryConfiguration orderEntryConfiguration,
                              Common.Utils.SystemSettings systemSettings)
        {
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull(nameof(orderEntryConfiguration));
            _systemSettings = systemSettings.ThrowIfNull(nameof(systemSettings));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        public string Type => HandlerType;

        /// <summary>
        /// Matches only when the request type equals "sites/get" exactly. The comparison is
        /// case-sensitive, so "Sites/Get" is not handled here.
        /// </summary>
        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            WOAPIResponse response = new WOAPIResponse();
            try
            {
                WebOrderingSiteInfo swi = Mapper.Map<WebOrderingSiteInfo>(_orderEntryConfiguration.Site);

                swi.DefaultWebOrderingMenuId = _systemSettings.GetWebOrderingDefaultMenuId();

                swi.WebOrderingPaymentOptions = _orderEntryConfiguration.GetWebOrderingPaymentOptions();
                swi.WebOrderingAreas = _orderEntryConfiguration.GetWebOrderingAreas();
                // serializing swi
                using (MemoryStream memStream = new MemoryStream())
                {
                    // The site info is stored as BinaryFormatter output encoded in Base64, so
                    // JsonData holds Base64 text rather than JSON. A reader must decode it and
                    // then binary-deserialize it.
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    binFormatter.Serialize(memStream, swi);
                    response.JsonData = Convert.ToBase64String(memStream.ToArray());
                }

                response.isSuccess = true;
            }
            catch (Exception ex)
            {
                // Any failure in mapping, lookup or serialization ends up here. The caller gets
                // isSuccess false and the exception message after "Error : ", and nothing is
                // rethrown.
                response.isSuccess = false;
                response.Message = string.Format("Error : {0}", ex.Message);
            }
            return response;
        }

        /// <summary>
        /// The token is not used, and each call maps a new object from the current configuration.
        /// </summary>
        public WebOrderingSiteInfo Handle(JToken token)
        {
            WebOrderingSiteInfo swi = Mapper.Map<WebOrderingSiteInfo>(_orderEntryConfiguration.Site);
            swi.DefaultWebOrderingMenuId = _systemSettings.GetWebOrderingDefaultMenuId();
            swi.WebOrderingPaymentOptions = _orderEntryConfiguration.GetWebOrderingPaymentOptions();
            swi.WebOrderingAreas = _orderEntryConfiguration.GetWebOrderingAreas();
            // ServerVersion is set only on this path, from the file version of the process's entry
            // assembly. The Base64 response built by Handle() leaves it as the mapper produced it.
            swi.ServerVersion = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion.ToString();
            return swi;
        }

        /// <summary>
        /// These explicit implementations route the non-generic IWebOrderHandler calls to the
        /// public methods, so both interfaces reach the same logic.
        /// </summary>
        WOAPIResponse IWebOrderHandler.Handle()
           => Handle();

        object IWebOrderHandler.Handle(JToken token)
            => Handle(token);
    }
}
