/*
 * Fetches this site's closed-session records from a remote WCF data reader service and turns them
 * into domain objects: user sessions, checks, cashouts, paid-outs, punches and check-search
 * results. A static constructor builds one shared WSHttpBinding and a flag that decides whether a
 * user name and password are sent; every client in the class reuses both. Public methods call
 * private helpers. Each helper opens a DataReaderServiceClient, adds credentials when the flag is
 * set, makes one service call for ApplicationSettings.SiteServerId and disposes the client.
 * Payloads arrive as Base64 strings that are decoded, decompressed and deserialized from XML, or
 * from JSON for search results. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using log4net;
using Renrotec.Common.Utilities;
using Renrotec.Common.WCF;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DataService.Agent.CheckDataReaderService;
using Renrotec.DataService.Agent.DataReaderService;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using CheckResult = Renrotec.OrderManagement.Data.SearchResults.CheckResult;
using CheckSearchCriteria = Renrotec.OrderManagement.Data.CheckSearchCriteria;

namespace Renrotec.DataService.Agent
{
    /// <summary>
    /// REPOSITORY OF CLOUD FUNCTIONALIY
    /// </summary>
    public sealed class ChecksCloudRepository
    {
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

        #region Common

        /// <summary>
        /// Built once in the static constructor and shared by every client the class creates, so a
        /// change to the binding settings affects all service calls at once.
        /// </summary>
        static readonly WSHttpBinding WsHttpBinding;
        /// <summary>
        /// True only when the configured client credential type equals "username" in any letter
        /// case. It stays false when that setting is null or empty.
        /// </summary>
        static readonly bool SendUserPassword;

        /// <summary>
        /// Runs once, before the first use of the class, so both fields are ready before any client
        /// is built.
        /// </summary>
        static ChecksCloudRepository()
        {
            var type = DataServiceSettings.MessageSecurityClientCredentialType;
            if ( !string.IsNullOrEmpty( type ) )
                SendUserPassword = type.ToLower() == "username";
            var security = DataServiceSettings.SecurityMode;
            switch ( security )
            {
                case SecurityMode.None:
                    WsHttpBinding = BindingFactory.CreateClientWsHttpBinding( security );
                    break;

                case SecurityMode.Transport:
                    WsHttpBinding = BindingFactory.CreateClientWsHttpBinding( security );
                    break;

                case SecurityMode.TransportWithMessageCredential:
                    WsHttpBinding = BindingFactory.CreateClientWsHttpBinding( security );
                    // Only this mode sets the message layer to carry a user name credential. This
                    // is separate from SendUserPassword, which decides whether a user name and
                    // password are actually filled in on each client.
                    WsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                    break;

                default:
                    // Any other mode, such as Message, ends up here. Because this runs in the type
                    // initializer, every later use of the class fails with a
                    // TypeInitializationException that wraps this exception.
                    throw new NotSupportedException( security.ToString() );
            }
        }

        #endregion

        #region Closed Sessions Data and Methods

        /// <summary>
        /// Returns the service's response for the single business date unchanged. An exception
        /// raised in the helper is logged there and logged again here before being rethrown.
        /// </summary>
        public static IEnumerable<ResendDataResponse> GetSessions( DateTime businessDate )
        {
            try
            {
                return GetUserSessions( businessDate );
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Returns null when the service returns no array, and an empty list when the array is
        /// empty. An item that deserializes to null is logged and skipped, so one bad cashout does
        /// not fail the call. Invalid Base64, however, throws FormatException, which goes to the
        /// catch and ends the whole call.
        /// </summary>
        public static IEnumerable<Cashout> GetCashouts( DateTime businessDate )
        {
            try
            {
                var cashouts = new List<Cashout>();
                var cashoutArr = GetCashoutsData( businessDate );
                if ( cashoutArr == null )
                    return null;

                foreach ( var item in cashoutArr )
                {
                    // Each item's Data is Base64 text holding compressed XML. It is decoded to
                    // bytes first, then decompressed and deserialized into a Cashout.
                    var cashout = ObjUtils.DecompressAndConvertFromXml<Cashout>( Convert.FromBase64String( item.Data ) );
                    if ( cashout == null )
                    {
                        Log.Error( "Deserialization of cashout failed" );
                        continue;
                    }
                    cashouts.Add( cashout );
                }
                return cashouts;
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Passes the punch responses through without decoding, unlike cashouts and paid-outs.
        /// </summary>
        public static IEnumerable<ResendDataResponse> GetPunches( DateTime businessDate )
        {
            try
            {
                return GetPunchesData( businessDate ); 
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Works the same way as GetCashouts: null from the service gives null, and items that
        /// deserialize to null are logged and skipped rather than aborting the list.
        /// </summary>
        public static IEnumerable<PaidOut> GetPaidouts( DateTime businessDate )
        {
            try
            {
                List<PaidOut> po = new List<PaidOut>();
                var poArr = GetPaidoutsData( businessDate );
                if ( poArr == null )
                    return null;

                foreach ( var item in poArr )
                {
                    var paidout = ObjUtils.DecompressAndConvertFromXml<PaidOut>( Convert.FromBase64String( item.Data ) );
                    if ( paidout == null )
                    {
                        Log.Error( "Deserialization of paidout failed" );
                        continue;
                    }
                    po.Add( paidout );
                }
                return po;
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Will retrieve the latest check with the check number
        /// </summary>
        /// <param name="checkNumber">This is the FILE-NUMBER COLUMN in the database.</param>
        public static Check RetrieveClosedCheck( int checkNumber )
        {
            try
            {
                // The helper throws when the service finds no session, so in practice the caller
                // sees an exception rather than null for a check that is missing.
                var userSessionData = GetUserSessionFromCloud( checkNumber );
                if ( userSessionData == null )
                    return null;

                // Rejects a session whose SiteId differs from this server's id, even though the
                // request was made with this site's id.
                if ( userSessionData.SiteId != ApplicationSettings.SiteServerId )
                    throw new Exception( "Cloud returned data that does not match this site identifier." );

                if ( string.IsNullOrEmpty( userSessionData.SessionData ) )
                    throw new Exception( "Cloud service did not return data package" );

                var userSession = ObjUtils.DecompressAndConvertFromXml<UserSession>( Convert.FromBase64String( userSessionData.SessionData ) );
                if ( userSession == null )
                    throw new Exception( "Deserialization of user session failed" );

                // A null check is returned as is when the session holds no check with that number.
                var check = userSession.GetCheckByNumber( checkNumber );
                // Checks that do not carry their own session id are tagged with the id of the
                // session they came from. A null Guid and Guid.Empty both count as missing.
                if ( check != null && (check.ParentUserSessionId == null || check.ParentUserSessionId == Guid.Empty) )
                    check.ParentUserSessionId = userSession.SessionId;

                return check;
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Flattens every check of every session for the business date into one list. Unlike
        /// GetCashouts, a single session that fails to deserialize throws and aborts the whole
        /// result.
        /// </summary>
        public static IList<Check> RetrieveClosedChecks( DateTime businessDate )
        {
            try
            {
                var checksList = new List<Check>();
                var userSessionDataList = GetUserSessionsData( businessDate );
                if ( userSessionDataList == null )
                    return null;

                foreach ( var userSessionData in userSessionDataList )
                {
                    var userSession = ObjUtils.DecompressAndConvertFromXml<UserSession>( Convert.FromBase64String( userSessionData.SessionData ) );
                    if ( userSession == null )
                        throw new Exception( "Deserialization of user session failed" );

                    foreach ( var check in userSession.Checks )
                    {
                        // The same tagging rule as in RetrieveClosedCheck: a check that has no
                        // session id takes the id of the session it was read from.
                        if ( check.ParentUserSessionId == null || check.ParentUserSessionId == Guid.Empty )
                            check.ParentUserSessionId = userSession.SessionId;
                        checksList.Add( check );
                    }
                }
                return checksList;
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        // this method do a thorough search inside all user sessions to find all checks which connected with the selected check (checkId, splitCheckId, ...)
        // finally we returned all checks with the same "selected CHECK PARENT_ID"
        public static IList<Check> ReopenCheck( int checkNumber )
        {
            // Starts empty, so the method returns an empty list, not null, when the service
            // returns nothing.
            var checks = new List<Check>();
            try
            {
                var userSessionDataList = GetAllUserSessionFromCloud( checkNumber );
                if ( userSessionDataList != null )
                {
                    // Declared outside the session loop. A session with no matching check
                    // therefore reuses the id found in an earlier session, and before any match
                    // the id is Guid.Empty.
                    var parentId = Guid.Empty;
                    foreach ( var userSessionData in userSessionDataList )
                    {
                        var userSession = ObjUtils.DecompressAndConvertFromXml<UserSession>( Convert.FromBase64String( userSessionData.SessionData ) );
                        if ( userSession == null )
                            throw new Exception( "Deserialization of user session failed" );

                        foreach ( var item in userSession.Checks )
                        {
                            // Takes only the first non-master check with the requested number in
                            // each session, and the break stops the search there.
                            if ( item.CheckNumber == checkNumber && item.IsMaster == false )
                            {
                                if ( item.ParentUserSessionId == null || item.ParentUserSessionId == Guid.Empty )
                                    item.ParentUserSessionId = userSession.SessionId;
                                // A check without its own business date takes the date of the
                                // session's master check. If there is no master check, the date
                                // stays empty.
                                if ( !item.BusinessDate.HasValue && userSession.MasterCheck != null )
                                    item.BusinessDate = userSession.MasterCheck.BusinessDate;
                                parentId = item.CheckId;
                                checks.Add( item.DeepClone() );
                                break;
                            }
                        }
                        // Second pass over the same session. It collects every check whose
                        // ParentCheckId equals the matched check's id. For example, if check 42
                        // has CheckId A and two split checks have ParentCheckId A, the result
                        // holds check 42 followed by both splits.
                        foreach ( var check in userSession.Checks )
                        {
                            if ( check.ParentCheckId == parentId )
                            {
                                if ( check.ParentUserSessionId == null || check.ParentUserSessionId == Guid.Empty )
                                    check.ParentUserSessionId = userSession.SessionId;
                                if ( !check.BusinessDate.HasValue && userSession.MasterCheck != null )
                                    check.BusinessDate = userSession.MasterCheck.BusinessDate;
                                // Adds the DeepClone result rather than the session's own object,
                                // just as the first loop does.
                                checks.Add( check.DeepClone() );
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return checks;
        }

        /// <summary>
        /// Will retrieve the latest session with the check number
        /// </summary>
        /// <param name="checkNumber">This is the FILE-NUMBER COLUMN in the database.</param>
        public static UserSession RetrieveClosedUserSessionByCheckNumber( int checkNumber )
        {
            // There is no try/catch here, so failures are logged only inside the helper. Unlike
            // RetrieveClosedCheck, the session's SiteId is not compared with this site.
            var userSessionData = GetUserSessionFromCloud( checkNumber );
            if ( userSessionData == null )
                throw new Exception( "Unable to find check" );

            // The data is not checked for null or empty before decoding, so an empty SessionData
            // fails in decoding or deserialization rather than with a clear message.
            var userSession = ObjUtils.DecompressAndConvertFromXml<UserSession>( Convert.FromBase64String( userSessionData.SessionData ) );
            if ( userSession == null )
                throw new Exception( "Deserialization of user session failed" );

            return userSession;
        }

        #endregion
        #region Check Search Data

        /// <summary>
        /// Uses a different service client and URL from the other methods,
        /// CheckSearchDataServiceUrl, but the same shared binding and credential rule.
        /// </summary>
        public static IList<CheckResult> GetCheckSearchResults( CheckSearchCriteria searchCriteria )
        {
            var checkResults = new List<CheckResult>();
            try
            {
                CheckDataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.CheckSearchDataServiceUrl );

                using ( client = new CheckDataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    // Credentials are filled in only when SendUserPassword is true. Otherwise the
                    // client relies on whatever the binding's security mode supplies.
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    // The returned value goes through string.Concat to get one string. An empty
                    // result leaves checkResults empty instead of attempting to decode it.
                    var cmpOut = string.Concat( client.GetCompressedCheckSearchResults( searchCriteria ) );
                    if ( !string.IsNullOrEmpty( cmpOut ) )
                    {
                        // convert from base64
                        var decodedStr = Convert.FromBase64String( cmpOut );

                        // Search results are compressed JSON read with Newtonsoft, not the
                        // compressed XML used for sessions, cashouts and paid-outs.
                        var ser = ObjUtils.DecompressAndConvertFromJsonNewtonsoft<List<CheckResult>>( decodedStr );
                        checkResults.AddRange( ser.ToArray() );
                    }
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return checkResults;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Looks back from the current business date by ClosedCheckDaysBackSearchRange days. With a
        /// range of 180, the search covers sessions from 180 days before the current business date
        /// onward. It returns an empty list, not null, when the service returns nothing.
        /// </summary>
        private static IEnumerable<UserSessionData> GetAllUserSessionFromCloud( int checkNumber )
        {
            var allSessionData = new List<UserSessionData>();

            try
            {
                // get a session in the last X days from the site
                var fromBusDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis() - TimeSpan.FromDays( DataServiceSettings.ClosedCheckDaysBackSearchRange );

                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl );

                // Disposing the client at the end of the using block closes the channel, so the
                // data is copied into allSessionData before the block ends.
                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    var userSessionData = client.GetAllUserSessionDataForCheckNumber( ApplicationSettings.SiteServerId, fromBusDate, checkNumber );
                    if ( userSessionData != null )
                        allSessionData.AddRange( userSessionData );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }

            return allSessionData;
        }

        private static UserSessionData GetUserSessionFromCloud( int checkNumber )
        {
            try
            {
                // Uses the same look-back window as GetAllUserSessionFromCloud: the current
                // business date minus ClosedCheckDaysBackSearchRange days.
                UserSessionData userSession = null;

                // get a session in the last X days from the site
                var fromBusDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis() - TimeSpan.FromDays( DataServiceSettings.ClosedCheckDaysBackSearchRange );

                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl );

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    userSession = client.GetUserSessionDataForCheckNumber( ApplicationSettings.SiteServerId, fromBusDate, checkNumber );
                    // A missing session becomes an exception here. The catch below logs it and
                    // rethrows it to the public caller.
                    if ( userSession == null )
                        throw new Exception( "Check not found. Checks can be searched up to 6 months. Try using check search instead." );                    
                }

                return userSession;
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Returns the sessions for one business date as raw service records. The calling method
        /// decodes them.
        /// </summary>
        private static IEnumerable<UserSessionData> GetUserSessionsData( DateTime businessDate )
        {
            try
            {
                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl );

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    var sessionDataList = client.GetUserSessionDataForBusinessDate( ApplicationSettings.SiteServerId, businessDate );
                    // ToList copies the results while the client is still open, before the using
                    // block disposes it.
                    return sessionDataList.ToList();
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Passes the same date as both bounds of GetUserSessionDataForBusinessDate2, so the
        /// request covers exactly one business date.
        /// </summary>
        private static IEnumerable<ResendDataResponse> GetUserSessions( DateTime businessDate )
        {
            try
            {
                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl );

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    var sessionDataList = client.GetUserSessionDataForBusinessDate2( ApplicationSettings.SiteServerId, businessDate, businessDate );
                    return sessionDataList.ToList();
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Returns the service's array directly, which may be null. GetCashouts relies on that null
        /// to return null itself.
        /// </summary>
        private static CashoutData[] GetCashoutsData( DateTime businessDate )
        {
            try
            {
                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl ); 

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    return client.GetCashouts( ApplicationSettings.SiteServerId, businessDate );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Like GetUserSessions, this passes businessDate as both bounds to ask for a single day's
        /// punches.
        /// </summary>
        private static IEnumerable<ResendDataResponse> GetPunchesData( DateTime businessDate ) 
        {
            try
            {
                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl ); 

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    return client.GetPunches2( ApplicationSettings.SiteServerId, businessDate, businessDate );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }

        /// <summary>
        /// Returns the raw array, possibly null. GetPaidouts checks for null before decoding each
        /// item's Base64 Data.
        /// </summary>
        private static PaidoutData[] GetPaidoutsData( DateTime businessDate )
        {
            try
            {
                DataReaderService.DataReaderServiceClient client = null;

                var address = new EndpointAddress( DataServiceSettings.TransactionLookupServiceUrl ); 

                using ( client = new DataReaderService.DataReaderServiceClient( WsHttpBinding, address ) )
                {
                    if ( SendUserPassword && client.ClientCredentials != null )
                    {
                        client.ClientCredentials.UserName.UserName = DataServiceSettings.UserId;
                        client.ClientCredentials.UserName.Password = DataServiceSettings.Password;
                    }

                    return client.GetPaidouts( ApplicationSettings.SiteServerId, businessDate );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( ex );
                throw;
            }
        }


        #endregion
    }
}
