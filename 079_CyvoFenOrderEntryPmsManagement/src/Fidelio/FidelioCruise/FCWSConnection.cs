/*
 * Wraps a generated SOAP client for the Fidelio cruise web service behind one shared instance, and
 * turns its guest lookups into lists of passenger objects. InitializeConnection stores the
 * settings, points the static client at the configured host and logs in, keeping the session id in
 * a static field. Each public lookup packs positional parameters through GuestSearch or
 * GuestInquiry and sends them through doRequest. doRequest attaches the current session id, and
 * after an expired-session reply it logs in again and retries once. InitializeConnection has to
 * run before any lookup, since the client and the login credentials are only set there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.Dto;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.Utils;
using CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise.vo;
using CyvoFen.OrderEntry.PmsManagement.FCWS;
using System.ServiceModel;
using Renrotec.Common.Utilities;
using Renrotec.Common;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio.FidelioCruise
{
    public sealed class FCWSConnection
    {
        private static readonly ILog Log = LogManager.GetLogger("FCWS");

        /// <summary>
        /// Created eagerly when the class is first used, so GetFCWSConnector returns this same
        /// object unless the field is later set to null.
        /// </summary>
        private static FCWSConnection instance = new FCWSConnection();
        /// <summary>
        /// Static, so every request goes through the one client built by the latest
        /// InitializeConnection call.
        /// </summary>
        private static FidelioSPMSWSSoapClient client;

        /// <summary>
        /// Sent with every request; it stays empty until a login succeeds and is replaced after
        /// each re-login.
        /// </summary>
        private static string sessionId = String.Empty;
        private FidelioSettings fidelioSettings;

        /// <summary>
        /// While true, Login returns an empty id without calling the service, which stops a login
        /// from starting inside another login.
        /// </summary>
        private bool locked;

        private FCWSConnection()
        {
        }

        /// <summary>
        /// Declared async void, so callers cannot await it and a lookup made right after may still
        /// see an empty session id; errors are logged instead of thrown.
        /// </summary>
        public async void InitializeConnection(FidelioSettings fidelioSettings)
        {
            this.fidelioSettings = fidelioSettings;
            try
            {
                client = new FidelioSPMSWSSoapClient();
                client.Endpoint.Address = new EndpointAddress(fidelioSettings.FidelioWSHostName);
                sessionId = await Login();
            }
            catch (Exception srExc)
            {
                Log.Error(srExc);
            }
        }

        public static FCWSConnection GetFCWSConnector()
        {
            // The same instance is kept while there is no session yet, so settings passed to
            // InitializeConnection stay available for a later login.
            if (instance == null)
            {
                instance = new FCWSConnection();
            }

            return instance;
        }

        public async Task<string> GetPassengerImage(string accountId)
        {
            // If doRequest returned null, reading bSuccess throws inside the try below, and the
            // method then returns an empty string.
            var response = await this.GuestInquiry(accountId, FCUISearchType.InternalIdNumber, ReservationType.CheckIn, FCUIAccountType.All, true);

            try
            {
                if (response.bSuccess && response.oGuest.Count() > 0)
                {
                    // Only the first matching guest's picture is used; it is gzip-compressed and
                    // then Base64-encoded.
                    return Convert.ToBase64String(FileCompression.GZipCompress(response.oGuest[0].gbyPicture));
                }

            }
            catch (Exception exc)
            {
                var e = exc.Message;
            }

            return "";
        }


        public async Task<List<FCWSPassenger>> SearchPassengers(string searchString)
        {
            var passengers = new List<FCWSPassenger>();

            // An all-digit string such as "8123" is searched as a room number and "Smith" as a
            // guest name; an empty string also counts as all digits.
            SearchType searchType = searchString.All(char.IsDigit) ? SearchType.RoomNumber : SearchType.GuestName;

            var response = await this.GuestSearch(searchString, GuestType.All, ReservationType.All, false, searchType);

            try
            {
                if (response.oDataSet.Tables.Count > 0)
                {
                    var dt = response.oDataSet.Tables[0];
                    // Each row triggers one more inquiry call to fetch its image, so n results
                    // cost n+1 requests.
                    foreach (DataRow row in dt.Rows)
                    {
                        var passenger = new FCWSPassenger();
                        // Columns are read by position; a conversion failure on any row ends the
                        // loop, and the rows added before it are still returned.
                        passenger.AccountId = Convert.ToInt32(row[1]);
                        passenger.GuestImageString = await this.GetPassengerImage(passenger.AccountId.ToString());

                        passenger.OtherFirstName = row[371].ToString();
                        passenger.OtherName = row[280].ToString();
                        passengers.Add(passenger);
                    }
                }

            }
            catch (Exception srexc)
            {
                var s = srexc.Message;
            }

            return passengers;
        }
        private async Task<CResponseXml> GuestSearch(string searchString, GuestType guestType, ReservationType reservationType, bool useSearchType, SearchType searchType)
        {
            // The service takes positional arguments, so this order must match the web method's
            // signature.
            object[] parameters = { searchString, "#12:00:00AM#", (int)guestType, (int)reservationType, useSearchType, (int)searchType };

            return await this.doRequest(WebMethod.GUEST_SEARCH, parameters);
        }
        private async Task<CResponseXml> GuestInquiry(string searchString, FCUISearchType searchType, ReservationType reservationType, FCUIAccountType acctType, bool includeImage)
        {
            object[] parameters = { searchString, (int)searchType, (int)reservationType, (int)acctType, includeImage };

            return await this.doRequest(WebMethod.FCUI_GUEST_INQUIRY, parameters);
        }
        public async Task<List<FCWSPassenger>> SearchPassengerById(string accountId)
        {
            var passengers = new List<FCWSPassenger>();

            // Same search as SearchPassengers but forced to account id with useSearchType set, and
            // without images.
            var response = await this.GuestSearch(accountId, GuestType.All, ReservationType.All, true, SearchType.AccountId);

            try
            {
                if (response.oDataSet.Tables.Count > 0)
                {
                    var dt = response.oDataSet.Tables[0];

                    foreach (DataRow row in dt.Rows)
                    {
                        var passenger = new FCWSPassenger();
                        passenger.AccountId = Convert.ToInt32(row[1]);
                        passenger.OtherFirstName = row[371].ToString();
                        passenger.OtherName = row[280].ToString();
                        passengers.Add(passenger);
                    }
                }
            }
            catch (Exception srexc)
            {
                var s = srexc.Message;
            }
           
            return passengers;
        }
        public async Task<String> Login()
        {
            var sid = String.Empty;
            if (!this.locked)
            {
                this.locked = true;
                object[] parameters = { this.fidelioSettings.FidelioWSUserName, this.fidelioSettings.GetHashedPassword() };
                // doRequest catches its own errors and returns null, so a failed call surfaces as
                // an exception in the try below, which still releases the lock.
                var response = await this.doRequest(WebMethod.LOGIN, parameters).ConfigureAwait(true);

                try
                {
                    // The reply object is expected to be an array whose first element is the
                    // session id.
                    var sessionInfo = (object[])response.oObj;
                    sid = sessionInfo[0].ToString();                    
                }
                catch (Exception exc)
                {
                    Log.Error(exc); 
                }
                finally
                {
                    this.locked = false;
                }
            }

            return sid;
        }

        public string GetSessionId()
        {
            return sessionId;
        }

        private async Task<CResponseXml> doRequest(string webMethod, object[] parameters)
        {
            try
            {
                var response = await client.FidelioSPMSWSXMLAsync(webMethod, sessionId, parameters).ConfigureAwait(false);
                // If this request was itself the re-login, the nested Login finds locked set and
                // returns an empty id at once.
                if (response.sErrCode == FCWSResponse.SESSION_EXPIRED)
                {
                    sessionId = await this.Login();

                    //re-try request with the new session
                    response = await client.FidelioSPMSWSXMLAsync(webMethod, sessionId, parameters);
                }


                return response;
            }
            catch (Exception exc)
            {
                Log.Error(exc);
            }

            // Any exception yields null, which callers handle only through their own try blocks.
            return null;
        }

    }

}
