/*
 * Sends request batches to the MPPGv3 web service through its generated WCF client. Each of four
 * operations (card swipe, EMV SRED, token and reference ID) has a blocking method and an awaitable
 * one. Every method creates a fresh client for the given URL and puts a new Authentication built
 * from the caller's credentials on each request element. It then opens the channel, calls the
 * service, closes the client and returns the response array, logging the request and the response
 * when SendMPPGRequestToFile is on. No client is shared between calls; the static logger is the
 * only shared state.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Renrotec.Common.Utils;
using Renrotec.PaymentProcessor.MPPGv3WebServices;
using System.Web.Script.Serialization;

namespace Renrotec.PaymentProcessor.Adapter.Magensa
{
    internal static class MagensaProcessor
    {
        #region Private Members

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("Magensa");

        #endregion

        #region Functions

        /// <summary>
        /// Sets the Authentication property on each request object the caller passed in, so those
        /// objects still carry the credentials after the call. An empty array is still sent to the
        /// service. A null array throws in the loop before Open is reached.
        /// </summary>
        public static async Task<ProcessCardSwipeResponse[]> ProcessCardSwipeRequestAsync(
            RequestAuthentication authentication, ProcessCardSwipeRequest[] request, string webServiceUrl)
        {
            // Each call builds its own client, so concurrent calls with different URLs do not
            // interfere. The address is set before Open so that the channel is built for this URL.
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessCardSwipeRequest processCardSwipeRequest in request)
            {
                // Each element gets its own Authentication instance, copied field by field;
                // UserName maps to Username.
                processCardSwipeRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }


            client.Open();

            // The request is logged after the credentials are set, so the JSON contains
            // CustomerCode and Username, and SerializeForLog masks only Password. The output is
            // written at Debug level, so it appears only if the logger has Debug enabled.
            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            // The call is awaited before Close, so the channel stays open for the whole round
            // trip.
            ProcessCardSwipeResponse[] response = await client.ProcessCardSwipeAsync(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                // The response goes straight through JavaScriptSerializer, without the Password
                // masking used for requests.
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();
            return response;
        }

        /// <summary>
        /// This is the blocking counterpart of ProcessCardSwipeRequestAsync: the steps and logging
        /// are the same, but the service call holds the calling thread until it returns or throws.
        /// </summary>
        public static ProcessCardSwipeResponse[] ProcessCardSwipeRequest(
            RequestAuthentication authentication, ProcessCardSwipeRequest[] request, string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessCardSwipeRequest processCardSwipeRequest in request)
            {
                processCardSwipeRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }


            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessCardSwipeResponse[] response = client.ProcessCardSwipe(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();
            return response;
        }

        /// <summary>
        /// EMV SRED requests follow the card-swipe path: credentials are set per element, then the
        /// client is opened, the call is awaited and the client is closed.
        /// </summary>
        public static async Task<ProcessEMVSREDResponse[]> ProcessEMVRequestAsync(RequestAuthentication authentication,
                                                                                       ProcessEMVSREDRequest[] request,
                                                                                       string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessEMVSREDRequest processEMVSredRequest in request)
            {
                processEMVSredRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            // The array is returned as the service sent it; this method does not check or change
            // it.
            ProcessEMVSREDResponse[] response = await client.ProcessEMVSREDAsync(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();
            return response;
        }

        /// <summary>
        /// This is the blocking EMV SRED variant; apart from the synchronous ProcessEMVSRED call it
        /// matches ProcessEMVRequestAsync.
        /// </summary>
        public static ProcessEMVSREDResponse[] ProcessEMVRequest(RequestAuthentication authentication,
                                                                                       ProcessEMVSREDRequest[] request,
                                                                                       string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessEMVSREDRequest processEMVSredRequest in request)
            {
                processEMVSredRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessEMVSREDResponse[] response = client.ProcessEMVSRED(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();
            return response;
        }

        /// <summary>
        /// Token requests use the same RequestAuthentication fields and the same order of steps as
        /// the other operations.
        /// </summary>
        public static async Task<ProcessTokenResponse[]> ProcessTokenRequestAsync(RequestAuthentication authentication, ProcessTokenRequest[] request,
                                             string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessTokenRequest processTokenRequest in request)
            {
                processTokenRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessTokenResponse[] response = await client.ProcessTokenAsync(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();

            return response;
        }

        /// <summary>
        /// This is the blocking token variant; apart from the synchronous ProcessToken call it
        /// matches ProcessTokenRequestAsync.
        /// </summary>
        public static ProcessTokenResponse[] ProcessTokenRequest(RequestAuthentication authentication, ProcessTokenRequest[] request,
                                             string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessTokenRequest processTokenRequest in request)
            {
                processTokenRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessTokenResponse[] response = client.ProcessToken(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();

            return response;
        }

        /// <summary>
        /// Reference-ID requests are sent the same way; only the request and response types and the
        /// service operation differ.
        /// </summary>
        public static async Task<ProcessReferenceIDResponse[]> ProcessReferenceIdRequestAsync(RequestAuthentication authentication, ProcessReferenceIDRequest[] request,
                                            string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessReferenceIDRequest processReferenceIDRequest in request)
            {
                processReferenceIDRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessReferenceIDResponse[] response = await client.ProcessReferenceIDAsync(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();

            return response;
        }

        /// <summary>
        /// This is the blocking reference-ID variant; apart from the synchronous ProcessReferenceID
        /// call it matches ProcessReferenceIdRequestAsync.
        /// </summary>
        public static ProcessReferenceIDResponse[] ProcessReferenceIdRequest(RequestAuthentication authentication, ProcessReferenceIDRequest[] request,
                                            string webServiceUrl)
        {
            var client = new MPPGv3ServiceClient();
            client.Endpoint.Address = new EndpointAddress(webServiceUrl);

            Log.DebugFormat("Calling CreditTransaction. Url = {0}", webServiceUrl);

            foreach (ProcessReferenceIDRequest processReferenceIDRequest in request)
            {
                processReferenceIDRequest.Authentication = new Authentication
                {
                    CustomerCode = authentication.CustomerCode,
                    Username = authentication.UserName,
                    Password = authentication.Password
                };
            }

            client.Open();

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Request to MPPG = {0}",
                    SerializeForLog(request));
            }

            ProcessReferenceIDResponse[] response = client.ProcessReferenceID(request);

            if (ApplicationSettings.SendMPPGRequestToFile)
            {
                Log.DebugFormat("Response from MPPG = {0}",
                    new JavaScriptSerializer().Serialize(response));
            }

            client.Close();

            return response;
        }

        /// <summary>
        /// Serializes any object graph to JSON and masks every "Password" string value. The pattern
        /// matches a quoted string of non-quote, non-backslash characters or backslash escapes, so
        /// an escaped quote does not end the match early: {"Password":"a\"b"} becomes
        /// {"Password":"****"}. Regex.Replace rewrites every match, one per array element. A null
        /// password serializes as an unquoted null and is left as it is.
        /// </summary>
        private static string SerializeForLog(object value)
        {
            string json = new JavaScriptSerializer().Serialize(value);
            return Regex.Replace(json, "\"Password\":\"(?:[^\"\\\\]|\\\\.)*\"", "\"Password\":\"****\"");
        }

        #endregion
    }
}
