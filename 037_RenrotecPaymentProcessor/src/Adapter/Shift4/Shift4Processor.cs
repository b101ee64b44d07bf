/*
 * Sends requests to a Shift4 REST endpoint with RestSharp and returns the reply as a
 * Shift4Response. ProcessCardRequestAsync posts a transaction model as JSON.
 * ProcessInvoiceRequestAsync reads or voids an existing invoice with a GET or DELETE, passing the
 * invoice in a header. Both build their RestRequest through a private helper that adds the same
 * four RequestHeader values. Both turn any non-200 reply into a single Result whose Error has
 * PrimaryCode "500", which Shift4Interpreter.ParseCardRequestResponse handles as a gateway error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using Renrotec.Common.Utils;
using log4net;
using Newtonsoft.Json;
using RestSharp;

namespace Renrotec.PaymentProcessor.Adapter.Shift4
{
    internal static class Shift4Processor
    {
        private static readonly ILog Log = LogManager.GetLogger("Shift4");
        
        /// <summary>
        /// Processes the card request.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="request">The request.</param>
        /// <param name="webServiceUrl">The web service URL.</param>
        public static async Task<Shift4Response> ProcessCardRequestAsync(RequestHeader header, TransactionRequest request, string webServiceUrl)
        {
            var newRequest = CreateNewPaymentRequest(header, request);

            // A new client is built on each call. Because Resource is "", the request goes to
            // webServiceUrl itself, so that URL must be the full endpoint.
            var client = new RestClient(webServiceUrl);

            // The request is logged without its payload, so no card data the request holds is
            // written.
            if (ApplicationSettings.SendShift4RequestToFile)
            {
                Log.DebugFormat("Request to Shift4 = {0}", webServiceUrl);
            }

            // RestSharp reports a failed connection in the returned response, with a non-OK
            // StatusCode and ErrorMessage set, and does not throw an exception.
            var restResponse = await client.ExecuteTaskAsync(newRequest);
            var tranResponse = new Shift4Response();

            // Only status 200 is parsed. Any other status, including other 2xx codes, discards the
            // body and keeps only RestSharp's ErrorMessage as LongText.
            tranResponse = restResponse.StatusCode == HttpStatusCode.OK
                ? JsonConvert.DeserializeObject<Shift4Response>(restResponse.Content)
                : new Shift4Response
                {
                    Result = new List<Result>
                    {
                        new Result
                        {
                            Error = new Error {LongText = restResponse.ErrorMessage, PrimaryCode = "500"}
                        }
                    }
                };

            // Response logging is controlled by SendMPPGRequestToFile, a different setting from
            // the one that controls request logging above.
            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from Shift4 = {0}", new JavaScriptSerializer().Serialize(tranResponse));
            }

            return tranResponse;
        }

        /// <summary>
        /// referenceCode is the Shift4 invoice. isVoid selects DELETE (void) over GET (look-up).
        /// </summary>
        public static async Task<Shift4Response> ProcessInvoiceRequestAsync(RequestHeader header, string webServiceUrl, string referenceCode, bool isVoid = false)
        {
            var newRequest = CreateInvoiceRequest(header, referenceCode, isVoid);

            var client = new RestClient(webServiceUrl);

            if (ApplicationSettings.SendShift4RequestToFile)
            {
                if (isVoid)
                {
                    Log.DebugFormat("Request to Shift4 (Void) Invoice = {0}", referenceCode);
                }
                else
                {
                    Log.DebugFormat("Request to Shift4 (Invoice Information) Invoice = {0}", referenceCode);
                }
            }

            var restResponse = await client.ExecuteTaskAsync(newRequest);
            var tranResponse = new Shift4Response();

            // Uses the same non-200 mapping as ProcessCardRequestAsync, so callers can treat
            // PrimaryCode "500" the same way.
            tranResponse = restResponse.StatusCode == HttpStatusCode.OK
                ? JsonConvert.DeserializeObject<Shift4Response>(restResponse.Content)
                : new Shift4Response
                {
                    Result = new List<Result>
                    {
                        new Result
                        {
                            Error = new Error { LongText = restResponse.ErrorMessage, PrimaryCode = "500" }
                        }
                    }
                };

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from Shift4 = {0}", new JavaScriptSerializer().Serialize(tranResponse));
            }

            return tranResponse;
        }


        /// <summary>
        /// Creates the rest request based on properties from the passed header and request model for a payment.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="request">The request.</param>
        private static RestRequest CreateNewPaymentRequest(RequestHeader header, TransactionRequest request)
        {
            var newRequest = new RestRequest
            {
                Resource = "",
                Method = Method.POST,
                RequestFormat = DataFormat.Json
            };

            // The whole request model is serialized with Json.NET's default settings, which also
            // write null properties as null.
            var toJsonStr = JsonConvert.SerializeObject(request);

            // These four headers identify the interface and carry the access token. Both request
            // builders add them in the same way.
            newRequest.AddHeader("InterfaceVersion", header.InterfaceVersion);
            newRequest.AddHeader("InterfaceName", header.InterfaceName);
            newRequest.AddHeader("CompanyName", header.CompanyName);
            newRequest.AddHeader("AccessToken", header.AccessToken);

            // Sends the JSON string as the raw request body, with application/json as its content
            // type.
            newRequest.AddParameter("application/json", toJsonStr, ParameterType.RequestBody);

            return newRequest;
        }

        /// <summary>
        /// Creates the rest request based on properties from the passed header and request model for an invoice.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="referenceCode">The reference code (invoice).</param>
        private static RestRequest CreateInvoiceRequest(RequestHeader header, string referenceCode, bool isVoid = false)
        {
            var newRequest = new RestRequest
            {
                Resource = "",
                Method = isVoid ? Method.DELETE : Method.GET,
                RequestFormat = DataFormat.Json
            };

            newRequest.AddHeader("InterfaceVersion", header.InterfaceVersion);
            newRequest.AddHeader("InterfaceName", header.InterfaceName);
            newRequest.AddHeader("CompanyName", header.CompanyName);
            newRequest.AddHeader("AccessToken", header.AccessToken);
            // The invoice is sent as a header and not in the URL, so no Resource path is needed.
            newRequest.AddHeader("Invoice", referenceCode);

            return newRequest;
        }
    }
}
