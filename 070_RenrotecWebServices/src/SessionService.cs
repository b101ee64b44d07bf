using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

using AutoMapper;

using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.CacheManagement;
using Audit.WCF;
using Renrotec.DailyManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Sessions;
using Renrotec.DataService.Agent;
using Renrotec.DAL.Configuration;
using Renrotec.MemberManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.SearchResults;

using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.WCF;

using log4net;
using Customer = Renrotec.DAL.DTO.Customer.Customer;
using UserSession = Renrotec.Common.Session.UserSession;
using Payment = Renrotec.DAL.DTO.Payments.Payment;


namespace Renrotec.WebServices
{
    /// <summary>
    /// PerCall gives each call a new instance, so fields keep no state between calls, and Dispose
    /// only logs.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
	[Performance.PerformanceCounters("Renrotec.WebServices.SessionService", "RENROTEC Session web service API")]
	[LogUnhandledExceptions]
	[SaveOperationContextInSynchronizationContext]
	public class SessionService : ISessionService, IDisposable
	{
		private readonly ICustomerManager _customerManager;
		private readonly ILocationService _locationService;
		private readonly IOrderManager _orderManager;
		private readonly ISessionManager _sessionManager;
		private readonly DailyManager _dailyManager;
		private readonly OrderEntryConfiguration _configuration;

		private static readonly ILog Log =
			LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public SessionService(OrderEntryConfiguration configuration,
			ICustomerManager customerManager, IOrderManager orderManager, ILocationService locationService,
			ISessionManager sessionManager, DailyManager dailyManager)
		{
			if (configuration == null)
				throw new ArgumentNullException(nameof(configuration));
			if (customerManager == null)
				throw new ArgumentNullException(nameof(customerManager));
			if (orderManager == null)
				throw new ArgumentNullException(nameof(orderManager));
			if (locationService == null)
				throw new ArgumentNullException(nameof(locationService));
			if (sessionManager == null)
				throw new ArgumentNullException(nameof(sessionManager));
			if (dailyManager == null)
				throw new ArgumentNullException(nameof(dailyManager));

			_configuration = configuration;
			_customerManager = customerManager;
			_locationService = locationService;
			_orderManager = orderManager;
			_sessionManager = sessionManager;
			_dailyManager = dailyManager;
		}

		public Guid CreateSession_Online(Guid deviceId, Guid webSessionId)
		{
			Log.DebugFormat("CreateSession called:  DeviceID = {0}  webSessionId = {1}", deviceId, webSessionId);

			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

			Guid sessionId = Guid.Empty;

			try {
				// The session starts with no owners and the current business date.
				sessionId = RenrotecServices.SessionMgr.CreateUserSession(deviceId, webSessionId, new List<Guid>(), ApplicationSettings.GetCurrentBusinessDate());
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}

			Log.DebugFormat("CreateSession returned:  SessionID = {0}", sessionId);
			return sessionId;
		}

		public bool CloseSession_Online(Guid renrotecSessionId)
		{
			var isValidSession = Validators.ValidateSessionWithThrowExceptionOption(renrotecSessionId, true);

			bool retval = false;

			retval = _sessionManager.CloseSession(renrotecSessionId, false);

			return retval;
		}

		public bool AssociateCustomerWithSession(Guid sessionId, Guid deviceId, Guid customerId, Guid userId)
		{
			Log.DebugFormat("AssociateCustomerWithSession called sesionId={0}, customerId={1}", sessionId, customerId);

			var customer = new Customer { CustomerId = customerId };
			// Only the id is filled in. The empty checkId is passed as a value, not null. The
			// method returns true whenever no exception propagates.
			AssociateCustomerWithSessionAndCheckIn(sessionId, Guid.Empty, deviceId, customer, userId);
			return true;
		}

		public bool AssociateCustomerObjectWithSession(Guid sessionId, Guid deviceId, Customer customer, Guid userId)
		{
			if (customer == null) {
				Log.Error("AssociateCustomerObjectWithSession was called passed a null customer object. Method has failed.");
				throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(CommonResource.customer_object_was_null), CommonResource.customer_object_was_null);
			}

			var isValidSession = Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

			Customer customerObj;
			try {
				//load customer using customerId
				customerObj = _customerManager.GetCustomerByCustomerId(customer.CustomerId, userId);

				//update any updated fields
				if (!String.IsNullOrEmpty(customer.FirstName)) customerObj.FirstName = customer.FirstName;
				if (!String.IsNullOrEmpty(customer.LastName)) customerObj.LastName = customer.LastName;
				if (!String.IsNullOrEmpty(customer.EmailAddress)) customerObj.EmailAddress = customer.EmailAddress;
				if (!String.IsNullOrEmpty(customer.Phone)) customerObj.Phone = customer.Phone;

				_customerManager.Update(customerObj, userId);
			} catch (FaultException faultEx) {
				// Any fault whose message contains "found" counts as "customer does not exist".
				// The passed object is then created as it stands and associated. Every other fault
				// is logged and rethrown.
				if (faultEx.Message.Contains("found")) {
					_customerManager.Create(customer, userId);
					customerObj = customer;
				} else {
					Log.Error(faultEx);
					throw;
				}
			}


			Log.DebugFormat("AssociateNewCustomerWithSession called sesionId={0}, deviceId={1}, customer={2}, {3}, {4}", sessionId, deviceId, customer.CustomerId, customer.FirstName, customer.Phone);

			// The association is made with no check.
			return _sessionManager.AssociateCustomerToSession(sessionId, null, customerObj);
		}

		[Obsolete("Use AssociateCustomerWithSessionAndCheckIn instead")]
		public bool AssociateCustomerObjectWithSession(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId)
		{
			// The returned customer is discarded, and true is returned when no exception
			// propagates.
			AssociateCustomerWithSessionAndCheckIn(sessionId, checkId, deviceId, customer, userId);

			return true;
		}

		/// <summary>
		/// This method check-in the customer and associate the session with checkId.
		/// It returns the customer.
		/// Note. This method does not associate the customer with the session.  If needed must use AssociateCustomerWithSessionAndCheckIn
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="checkId"></param>
		/// <param name="deviceId"></param>
		/// <param name="customer"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		public Customer AssociateCustomerWithSessionCheckAndCheckIn(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId)
		{

			// The session is validated before the null check on customer here; the other overload
			// checks customer first.
			var isValidSession = Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

			if (customer == null) {
				Log.Error("AssociateCustomerWithSessionCheckAndCheckIn was called passed a null customer object. Method has failed.");
				throw new FaultException<RenrotecInvalidCustomerException>(new RenrotecInvalidCustomerException(CommonResource.customer_object_was_null), CommonResource.customer_object_was_null);
			}

			try {
				Log.DebugFormat(
					"AssociateCustomerWithSessionCheckAndCheckIn called sesionId={0}, checkId={5}, deviceId={1}, customer={2}, {3}, {4}",
					sessionId, deviceId, customer.CustomerId, customer.FirstName, customer.Phone, checkId.HasValue ? checkId.Value.ToString() : "NO CHECK");

				int storeNumber = 0;
				var user = CacheManager.Instance.Users.FirstOrDefault(o => o.UserId == userId);
				if (user != null)
					storeNumber = user.ExternalCode;

				int chkNumber = 0;
				var userSession = _orderManager.GetUserSession(sessionId);
				if (userSession != null) {
					// The first check of the session is taken as the master check for the check
					// number.
					Check masterCheck = userSession.Checks.FirstOrDefault();
					if (masterCheck != null) {
						if (masterCheck.CheckNumber.HasValue)
							chkNumber = masterCheck.CheckNumber.Value;
					}
				}

				Customer resultCustomer;
				// A customer with an empty CustomerId is associated as given, without a check-in.
				if (customer == null || customer.CustomerId == Guid.Empty)
					resultCustomer = customer;
				else
					resultCustomer = _customerManager.CheckInCustomer(Guid.NewGuid(), chkNumber, storeNumber, customer.CustomerId);

				_sessionManager.AssociateCustomerToSession(sessionId, checkId, resultCustomer);
				return resultCustomer;
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Associates a customer with a Check and Check-in for a particular Session
		/// </summary>
		/// <param name="sessionId">Session ID of the Session in which the customer will be associated</param>
		/// <param name="checkId">Check ID of the Check in which the customer will be associated</param>
		/// <param name="deviceId">Device ID of the Device in which the operator logined to</param>
		/// <param name="customer">The customer that will be associated</param>
		/// <param name="userId">The user ID (account number) of the user who is responsible with the transactions, it can be the same as the device user or user swipes</param>
		/// <returns>The checked-in customer</returns>
		public Customer AssociateCustomerWithSessionAndCheckIn(Guid sessionId, Guid? checkId, Guid deviceId, Customer customer, Guid userId)
		{
			Customer resultCustomer = AssociateCustomerWithSessionCheckAndCheckIn(sessionId, checkId, deviceId, customer, userId);

			if (resultCustomer != null) {
				// The session is validated again after the check-in, before its CustomerId is set.
				var isValidSession = Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

				try {
					var userSession = _orderManager.GetUserSession(sessionId);
					if (userSession != null) {
						// The customer id is set on the object returned by GetUserSession.
						userSession.CustomerId = resultCustomer.CustomerId;
					}
				} catch (Exception ex) {
					Log.Error(ex);
					throw;
				}

			}
			return resultCustomer;
		}

		/// <summary>
		/// Disassociates a customer and checks out the customer
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="customerId">Customer ID</param>
		/// <returns>True if the disassociation is a success</returns>
		public bool DisassociateCustomerFromSession(Guid sessionId, Guid customerId)
		{
			Log.DebugFormat("DisassociateCustomerFromSession called sesionId={0}, customerId={1}", sessionId, customerId);

			var isValidSession = Validators.ValidateSessionWithThrowExceptionOption(sessionId, true);

			return _sessionManager.DisassociateCustomerFromSession(sessionId, customerId);
		}

		/// <summary>
		/// This method is for PMS to call.  It has same signature as all others that receive deviceId, but this method
		/// simply calls AssociateCustomerWithSession with an empty Guid for UserId
		/// deviceId is never really used, even in the other 'partner' method.
		/// </summary>
		public bool AssociateCustomerWithSession_Online(Guid sessionId, Guid deviceId, Guid customerId)
		{
			// Guid.Empty as userId finds no cached user, so the check-in uses store number 0.
			return AssociateCustomerWithSession(sessionId, deviceId, customerId, Guid.Empty);
		}

		public bool DisassociateCustomerFromSession_Online(Guid sessionId, Guid customerId)
		{
			return DisassociateCustomerFromSession(sessionId, customerId);
		}

		/// <summary>
		/// Disassociates a customer and checks out the customer for a specific Session and Check
		/// </summary>
		/// <param name="sessionId">Session ID</param>
		/// <param name="deviceId">Device ID</param>
		/// <param name="checkId">Check ID</param>
		/// <param name="customerId">Customer ID</param>
		public void DisassociateCustomerFromSessionCheck(Guid sessionId, Guid deviceId, Guid checkId, Guid customerId)
		{
			Log.DebugFormat("DisassociateCustomerFromSessionCheck called (sessionId {0}, deviceId {1}, checkId {2}, customerId {3})", sessionId, deviceId, checkId, customerId);
			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

			try {
				_sessionManager.DisassociateCustomerFromSessionCheck(sessionId, checkId, customerId);
			} catch (Exception ex) {
				// Failures are logged at debug level only, and the caller receives no error.
				Log.Debug("Unable to diassociate customer from session check", ex);
			}
		}



		/// <summary>
		/// Returns a list of User Sessions from the Database that contain Business Date
		/// the current user session information. If user sessions are not found they are created.
		/// </summary>
		/// <param name="businessDate">The Business Date to be retrieved.</param>
		/// <returns>Collection of user sessions</returns>
		public IList<UserSession> GetUserSessionsForBusinessDate(DateTime businessDate)
		{
			Log.DebugFormat("SessionService: GetUserSessionsForBusinessDate {0}", businessDate);

			return GetUserSessionsForBusinessDateStatic(_sessionManager, businessDate);
		}

		public static IList<UserSession> GetUserSessionsForBusinessDateStatic(ISessionManager sessionManager, DateTime businessDate)
		{
			List<UserSession> returnValue = new List<UserSession>();

			// For the current business date, sessions come fresh from the session manager; for
			// other dates they come from the cache. If the cache is invalid, an empty list is
			// returned and only an error is logged, with no exception.
			if (businessDate.Date.Equals(ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())) {
				//Because we are in the business date then we are going to get a fresh copy
				//and clone the checks so that the session will have all the payment related information
				returnValue.AddRange(CloneSessionsWithReferenceChecksRemoved(sessionManager.GetAllSessions()));
			} else {
				if (CacheManager.Instance.ValidSessionCache) {
					Log.Debug("GetUserSessionsForBusinessDate: Valid cache");
					returnValue.AddRange(CloneSessionsWithReferenceChecksRemoved(CacheManager.Instance.GetSessionsByBusinessDate(businessDate)));
				} else {
					Log.ErrorFormat("GetUserSessionsForBusinessDate: Invalid cache for BusinessDate {0}", businessDate.ToShortDateString());
				}
			}

			return returnValue;
		}


		/// <summary>
		/// Clone sessions and remove any review only checks.
		/// </summary>
		/// <param name="sessions"></param>
		/// <returns></returns>
		private static List<UserSession> CloneSessionsWithReferenceChecksRemoved(List<UserSession> sessions)
		{
			var retVal = new ConcurrentBag<UserSession>();

			// Parallel.ForEach adds from several threads, hence the ConcurrentBag. The returned
			// list is in no set order relative to the input.
			Parallel.ForEach(sessions, session =>
			{
				// The session is cloned first so that removing reference-only checks never touches
				// the source session. A session with no checks left is dropped.
				UserSession clonedSession = ObjUtils.DeepClone(session);
				//remove any reference only checks
				clonedSession.Checks.RemoveAll(c => c.ForReferenceOnly);
				if (clonedSession.CheckCount != 0) retVal.Add(clonedSession);
			});

			return retVal.ToList();
		}

		public IList<UserSession> GetCurrentUserSessionByStateAndOrderType(UserSessionState sessionState, OrderType? orderType)
		{
			Log.DebugFormat("GetCurrentUserSessionByStateAndOrderType sessionState = {0}, orderType = {1}", sessionState, (orderType.HasValue) ? orderType.Value.ToString() : "NULL");

			List<UserSession> returnValue = new List<UserSession>();

			// Finalized is served by parked sessions with OnlineOrder or Regular handling. Active
			// calls GetAllSessions(false), while OnHold and Parked filter the full list by state.
			switch (sessionState) {
				case UserSessionState.Active:
					returnValue = _sessionManager.GetAllSessions(false);
					break;
				case UserSessionState.OnHold:
				case UserSessionState.Parked:
					returnValue = _sessionManager.GetAllSessions().Where(us => us.SessionState == sessionState).ToList();
					break;
				case UserSessionState.Finalized:
					List<UserSessionHandling> handling = new List<UserSessionHandling>();
					handling.Add(UserSessionHandling.OnlineOrder);
					handling.Add(UserSessionHandling.Regular);
					returnValue = _sessionManager.GetParkedSessionsByHandling(handling);
					break;
				default:
					returnValue = _sessionManager.GetAllSessions();
					break;
			}

			if (orderType.HasValue) {
				// Carryout is matched by Regular session handling, not by ActiveOrderType. Every
				// other order type is matched on ActiveOrderType.
				if (orderType.Value == OrderType.Carryout)
					returnValue = returnValue.Where(us => us.SessionHandling == UserSessionHandling.Regular).ToList();
				else
					returnValue = returnValue.Where(us => us.ActiveOrderType == (int)orderType.Value).ToList();
			}

			return returnValue;
		}

		/// <summary>
		/// Returns a list of User Sessions from the Database that contain Business Date
		/// the current user session information. If user sessions are not found they are created.
		/// </summary>
		/// <param name="businessDate">The Business Date to be retrieved.</param>
		/// <returns>Collection of user sessions</returns>
		public IList<UserSession> GetUserSessions(DateTime businessDate)
		{
			// Before we return we will see if there are user sessions for the user session manager.
			// If not we will create a new list for the user sessions.
			List<UserSession> returnValue = new List<UserSession>();
			returnValue.AddRange(_sessionManager.GetAllSessions());
			returnValue.AddRange(CacheManager.Instance.GetSessionsByBusinessDate(businessDate));
			returnValue.TrimExcess();
			// Every date on the returned sessions and their payments is raised to at least
			// 2000-01-01, which keeps it inside the range of the SQL DATETIME columns that
			// ProcessXml creates (DATETIME starts at 1753). The sessions are changed in place, not
			// copied.
			DateTime minAcceptableDate = new DateTime(2000, 01, 01);
			foreach (UserSession session in returnValue) {
				if (session.CreatedDate < minAcceptableDate)
					session.CreatedDate = minAcceptableDate;
				if (session.ModifiedDate < minAcceptableDate)
					session.ModifiedDate = minAcceptableDate;

				// Start and end times are moved to the year 2000 but keep their month, day and
				// time of day. For example, 0001-03-15 10:30 becomes 2000-03-15 10:30
				// (AddYears(1999)).
				if (session.StartTime < minAcceptableDate)
					session.StartTime = session.StartTime.AddYears(2000 - session.StartTime.Year);
				if (session.EndTime < minAcceptableDate)
					session.EndTime = session.EndTime.AddYears(2000 - session.EndTime.Year);
				//get rid of bad dates floating around in payments
				foreach (Payment pmt in session.MasterCheck.AppliedPayments) {
					if (pmt.BusinessDate < minAcceptableDate) pmt.BusinessDate = minAcceptableDate;
					// A null transaction timestamp is also set to the minimum date, so every
					// serialized payment carries one.
					if (pmt.TransactionTimestamp == null ||
						pmt.TransactionTimestamp.Value < minAcceptableDate)
						pmt.TransactionTimestamp = minAcceptableDate;
				}
				foreach (Payment pmt in session.PreAuthorizations) {
					if (pmt.BusinessDate < minAcceptableDate) pmt.BusinessDate = minAcceptableDate;
					if (pmt.TransactionTimestamp == null ||
						pmt.TransactionTimestamp.Value < minAcceptableDate)
						pmt.TransactionTimestamp = minAcceptableDate;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns summary information for the parked sessions of the given business date
		/// that have one of the given handling options.
		/// </summary>
		/// <param name="businessDate">The Business Date to be retrieved.</param>
		/// <param name="handlingOptions">Session handling options to include.</param>
		/// <returns>Collection of user session information</returns>
		public IList<UserSessionInfo> GetOnlineOrderSessionInfoList(DateTime businessDate, List<UserSessionHandling> handlingOptions)
		{
			List<UserSessionInfo> returnValue = new List<UserSessionInfo>();
			//use session manager as session cache is indexed by to close date
			List<UserSession> sessions = new List<UserSession>();
			// A null handling list means OnlineOrder only.
			if (handlingOptions == null) {
				handlingOptions = new List<Common.Session.UserSessionHandling>() { UserSessionHandling.OnlineOrder };
			}

			DateTime currentBD = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
			// For the current business date, parked sessions come from the session manager,
			// because the session cache is indexed by close date.
			if (businessDate.Date == currentBD.Date)
				sessions.AddRange(_sessionManager.GetParkedSessionsByHandling(handlingOptions));
			else
				sessions.AddRange(CacheManager.Instance.GetSessionsByBusinessDate(businessDate).Where(us => handlingOptions.Contains(us.SessionHandling)));

			Log.DebugFormat("UserSessions.Count {0}", sessions.Count);

			foreach (UserSession session in sessions) {
				List<Check> checks = session.GetReadOnlyCheckList().ToList();

				var tmpSessionInfo = new UserSessionInfo()
				{
					SessionId = session.SessionId,
					LastModifiedDate = session.ModifiedDate,
					OrderNumberList = new List<int>(),
					CheckList = new List<Guid>()
				};

				// CustomerName ends up as the guest name of the last check. An unnumbered check is
				// listed as -1.
				if (checks.Count > 0) {
					foreach (Check check in checks) {
						tmpSessionInfo.CheckList.Add(check.CheckId);
						tmpSessionInfo.OrderNumberList.Add((check.CheckNumber.HasValue) ? check.CheckNumber.Value : -1);
						tmpSessionInfo.CustomerName = check.GuestName;
					}
				} else {
					// A session without checks is reported as one entry with Guid.Empty, the
					// session's TransactionId and the master check's guest name.
					tmpSessionInfo.CheckList.Add(Guid.Empty);
					tmpSessionInfo.OrderNumberList.Add(session.TransactionId);
					tmpSessionInfo.CustomerName = session.MasterCheck.GuestName;
				}

				returnValue.Add(tmpSessionInfo);
			}

			return returnValue;
		}

		public UserSession GetPreOrderSessionById(Guid sessionId)
		{
			return _sessionManager.GetPreOrderSessionBySessionId(sessionId);
		}

		/// <summary>
		/// Gets the sessions for a business date serialized as XML.
		/// </summary>
		/// <param name="businessDate">Date of the sessions to retrieve.</param>
		/// <returns>The sessions as an XML string.</returns>
		public string GetUserSessionsXml(DateTime businessDate)
		{
			// GetUserSessions always returns a List, so this cast does not yield null.
			return ObjUtils.GetXmlString<List<UserSession>>(GetUserSessions(businessDate) as List<UserSession>);
		}

		public Renrotec.DAL.DTO.MoneyManagement.Cashout GetCashoutByDate(DateTime businessDate, Renrotec.DAL.DTO.Management.CashoutType cashoutType, Guid cashoutTypeFilter, WorkShift workShift)
		{
			IList<UserSession> sessions = GetUserSessionsForBusinessDate(businessDate);
			List<UserSession> sessionList = new List<UserSession>();
			if (sessions != null)
				sessionList = sessions.ToList();
			Renrotec.DailyManagement.Cashout chashoutManagement = new Renrotec.DailyManagement.Cashout(_dailyManager, _sessionManager, _configuration);

			// The cast between the two CashoutType enums goes by numeric value, so both enums must
			// keep matching values.
			chashoutManagement.CreateCashout(businessDate, (Renrotec.DailyManagement.Cashout.CashoutType)cashoutType, cashoutTypeFilter, workShift, sessionList);
			// The map is registered on the static Mapper on every call, and it copies members by
			// matching names.
			Mapper.CreateMap<Renrotec.DailyManagement.Cashout, Renrotec.DAL.DTO.MoneyManagement.Cashout>();
			Renrotec.DAL.DTO.MoneyManagement.Cashout clientCashout = new Renrotec.DAL.DTO.MoneyManagement.Cashout();
			Mapper.Map(chashoutManagement, clientCashout);
			return clientCashout;
		}

		/// <summary>
		/// Processes the Sessions and Checks into XML and loads it into dest database and table.
		/// </summary>
		/// 
		public string ProcessXml(DateTime businessDate, string destinationDBConnectionString)
		{
			List<string> returnValue = new List<string>();

			// GetTempFileName creates an empty file and returns its path. The path is returned
			// even when there are no sessions or loading fails, and the file is not deleted here.
			string xmlFileName = Path.GetTempFileName();
			List<UserSession> sessions = new List<UserSession>();
			sessions.AddRange(GetUserSessions(businessDate.Date));

			if (sessions.Count > 0) {
				try {
					Log.DebugFormat("Sessions XML Serialized to:  {0}", xmlFileName);

					// use file stream object to be able to flush and immediately close the fole
					var objStreamWriter = new FileStream(xmlFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);

					// serialize the user session into the xml
					var mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(List<UserSession>));
					mySerializer.Serialize(objStreamWriter, sessions);

					// we will need to make sure the stream is flushed and closed before trying to read the file
					objStreamWriter.Flush(true);
					objStreamWriter.Close();

					// use the dataset's inherent capability to read xml files
					DataSet ds = new DataSet();
					// XmlReadMode.Auto infers a schema, giving one DataTable per repeated element
					// type. Each table is loaded separately.
					ds.ReadXml(xmlFileName, XmlReadMode.Auto);
					foreach (DataTable dt in ds.Tables) {
						//create table and load data
						LoadData(dt, destinationDBConnectionString);
					}
				} catch (Exception caught) {
					Log.Error(caught);
					returnValue.Add(caught.Message);
				}
			}
			returnValue.TrimExcess();

			return xmlFileName;
		}
		/// <summary>
		/// Create the table in the database and load the data from the datatable.
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="destinationDBConnectionString"></param>
		private void LoadData(DataTable dt, string destinationDBConnectionString)
		{
			try {
				using (var bc =
					new SqlBulkCopy(destinationDBConnectionString)) {
					// use same naming convention as dataset, with the prefix 'tbl'
					dt.TableName = "tbl" + dt.TableName;
					bc.DestinationTableName = dt.TableName;

					try {
						// create a command for creating the table schema in the destination database
						var cmd = new SqlCommand(GetCreateSQL(dt.TableName, dt),
												 new SqlConnection(destinationDBConnectionString));

						cmd.Connection.Open();
						cmd.ExecuteNonQuery();
						cmd.Connection.Close();
						cmd.Dispose();

						// bulk copy the data from the data table to the newly created table
						bc.WriteToServer(dt);
					} catch (Exception ex) {
						// A failure is logged per table, and the remaining tables are still
						// processed.
						Log.Error(string.Format("Failed to create or load table {0}", dt.TableName), ex);
					} finally {
						bc.Close();
					}
				}
			} catch (Exception ex) {
				Log.Error(string.Format("Failed to load data for table {0}", dt.TableName), ex);
			}
		}

		/// <summary>
		/// This routine generates the SQL script to create a SQL table for the given data table
		/// </summary>
		private static string GetCreateSQL(string tableName, DataTable schema, int[] primaryKeys = null)
		{
			// generate the first two lines of actual SQL
			String IfExists = "IF EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[" + tableName + "]') AND type in (N'U')) ";
			String DropIt = "DROP TABLE [" + tableName + "];\n ";
			string sql = "CREATE TABLE [" + tableName + "] (\n";

			// scan through the columns and add a line for each in the SQL
			foreach (DataColumn col in schema.Columns) {
				if (!schema.Columns.Contains("IsHidden")) {
					// Name and type (all columns)
					sql = sql + "\t[" + col.ColumnName + "] " + SQLGetType(col);

					// Not null (NOT NULL)
					if (schema.Columns.Contains("AllowDBNull") && !col.AllowDBNull)
						sql += " NOT NULL";

					sql += ",\n";
				}
			}

			// get rid of trailing comma
			sql = sql.TrimEnd(new char[] { ',', '\n' }) + "\n";

			// finish off the create table statement
			var pkSql = ", CONSTRAINT PK_" + tableName + " PRIMARY KEY CLUSTERED (";
			bool hasPK = (primaryKeys != null && primaryKeys.Length > 0);

			// read specified primary keys if provided
			if (hasPK) {
				foreach (int ordinal in primaryKeys) {
					pkSql = pkSql + schema.Rows[ordinal]["ColumnName"] + ", ";
				}
			} else {
				string keys = string.Join(", ", GetPrimaryKeys(schema));
				pkSql = pkSql + keys;
				// Without explicit ordinals, the PK clause is added only when some schema row has
				// IsKey set.
				hasPK = (keys.Length > 0);
			}

			// get rid of trailing comma
			pkSql = pkSql.TrimEnd(new char[] { ',', ' ', '\n' }) + ")\n";

			// add pk statement if need be
			if (hasPK)
				sql += pkSql;

			// finish off the sql
			sql += ");";

			// add drop and create table if needed
			return IfExists + DropIt + sql;
		}


		private static string[] GetPrimaryKeys(DataTable schema)
		{
			List<string> primaryKeys = new List<string>();
			foreach (DataRow col in schema.Rows) {
				if (schema.Columns.Contains("IsKey"))
					if ((bool)col["IsKey"])
						primaryKeys.Add(col["ColumnName"].ToString());
			}

			return primaryKeys.ToArray();
		}

		public static string SQLGetType(object type, int columnSize, int numericPrecision, int numericScale)
		{
			switch (type.ToString()) {
				case "System.String":
					// DataColumn.MaxLength is -1 when unset, which maps to NVARCHAR(255). A length
					// of 40 gives NVARCHAR(40).
					return "NVARCHAR(" + ((columnSize == -1) ? 255 : columnSize) + ")";
				case "System.Decimal":
					// A decimal with any scale becomes DECIMAL(19,5). Otherwise, precision above
					// 10 becomes BIGINT and 10 or less becomes INT.
					if (numericScale > 0)
						return "DECIMAL(19,5)"; //its a decimal
					if (numericPrecision > 10)
						return "BIGINT";
					return "INT";
				// Floating-point values keep only five fractional digits in DECIMAL(19,5).
				case "System.Double":
				case "System.Single":
					return "DECIMAL(19,5)";
				// UInt32 can exceed INT, so it maps to BIGINT. Types not listed, such as UInt64,
				// Char or TimeSpan, throw.
				case "System.UInt32":
				case "System.Int64":
					return "BIGINT";
				case "System.Int16":
				case "System.Int32":
				case "System.UInt16":
					return "INT";
				case "System.DateTime":
					return "DATETIME";
				case "System.Boolean":
					return "BIT";
				case "System.Byte":
					return "TINYINT";
				// SByte is signed and TINYINT is not, so SByte maps to SMALLINT.
				case "System.SByte":
					return "SMALLINT";
				case "System.Guid":
					return "UNIQUEIDENTIFIER";
				default:
					throw new Exception(type + " not implemented.");
			}
		}

		public static string SQLGetType(System.Data.DataRow schemaRow)
		{
			// A DBNull in ColumnSize, NumericPrecision or NumericScale turns into an empty string,
			// and int.Parse then throws FormatException.
			return SQLGetType(schemaRow["DataType"], int.Parse(schemaRow["ColumnSize"].ToString()), int.Parse(schemaRow["NumericPrecision"].ToString()), int.Parse(schemaRow["NumericScale"].ToString()));
		}

		public static string SQLGetType(DataColumn column)
		{
			// The fixed precision 10 and scale 2 make every decimal column DECIMAL(19,5).
			return SQLGetType(column.DataType, column.MaxLength, 10, 2);
		}


		public IList<Check> GetClosedChecksForBusinessDate(Guid sessionId, Guid deviceId, DateTime businessDate)
		{
			try {
				Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
				return ChecksCloudRepository.RetrieveClosedChecks(businessDate);
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Gets a closed check from the GOPSDB
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="deviceId"></param>
		/// <param name="checkNumber"></param>
		/// <returns></returns>
		public Check GetClosedCheck(Guid sessionId, Guid deviceId, int checkNumber)
		{
			var sess = GetClosedUserSessionByCheckNumber(sessionId, checkNumber);
			if (sess == null || !sess.Checks.Any(c => c.CheckNumber == checkNumber))
				throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException("Check not found " + checkNumber));
			// SingleOrDefault throws if the session holds more than one check with this number.
			return sess.Checks.SingleOrDefault(c => c.CheckNumber == checkNumber);
		}

		/// <summary>
		/// Gets the session with check number.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="checkNumber">The check number.</param>
		/// <returns></returns>
		public UserSession GetClosedUserSessionByCheckNumber(Guid sessionId, int checkNumber)
		{
			try {
				//look in worksession for day
				var retVal = _sessionManager.GetAllSessions().SingleOrDefault(s => s.CheckCount > 0 && s.Checks.Any(c => c.CheckNumber == checkNumber));
				//if not found, look in busines date
				if (retVal == null) {
					retVal = ChecksCloudRepository.RetrieveClosedUserSessionByCheckNumber(checkNumber);
				}
				return retVal;
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		public bool RequestReprintedClosedCheckReceipt(Guid sessionId, Guid deviceId, Guid locationId, int checkNumber, Guid languageId)
		{
			Log.DebugFormat("RequestReprintedClosedCheckReceipt called. sessionId={0}, deviceId={1}, locationId={2} checkNumber={3}", sessionId, deviceId, locationId, checkNumber);

			return ReprintClosedCheckReceipt(sessionId, deviceId, locationId, checkNumber, languageId);
		}

		public bool RequestReprintedClosedCheckReceipt(Guid sessionId, Guid deviceId, int checkNumber, Guid languageId)
		{
			Log.DebugFormat("RequestReprintedClosedCheck called. sessionId={0}, deviceId={1}, checkNumber={2}", sessionId, deviceId, checkNumber);

			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

			return ReprintClosedCheckReceipt(sessionId, deviceId, checkNumber, languageId);
		}

		private bool ReprintClosedCheckReceipt(Guid sessionId, Guid deviceId, int checkNumber, Guid languageId)
		{
			try {
				var session = GetClosedUserSessionByCheckNumber(sessionId, checkNumber);
				var check = session?.Checks.SingleOrDefault(c => c.CheckNumber == checkNumber);

				if (check == null) {
					throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
				}

				return PrintEngineManager.Instance.ReprintClosedCheckReceipt(session, deviceId, check, languageId);
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		private bool ReprintClosedCheckReceipt(Guid sessionId, Guid deviceId, Guid locationId, int checkNumber, Guid languageId)
		{
			try {
				var session = GetClosedUserSessionByCheckNumber(sessionId, checkNumber);
				var check = session?.Checks.SingleOrDefault(c => c.CheckNumber == checkNumber);

				if (check == null) {
					throw new FaultException<RenrotecInvalidCheckException>(new RenrotecInvalidCheckException(string.Format(CommonResource.check_invalid_check, deviceId)), CommonResource.faultreason_InvalidCheck);
				}

				return PrintEngineManager.Instance.ReprintClosedCheckReceipt(session, deviceId, locationId, check, languageId);
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		/// <summary>
		/// Gets a closed check by its number and loads it into the session as reference only.
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="deviceId"></param>
		/// <param name="checkNumber"></param>
		/// <returns></returns>
		public Check LoadClosedCheck(Guid sessionId, Guid deviceId, int checkNumber)
		{
			try {
				Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
				var retVal = ChecksCloudRepository.RetrieveClosedCheck(checkNumber);

				if (retVal != null) {
					// The check is flagged before loading so that
					// CloneSessionsWithReferenceChecksRemoved leaves it out of business-date
					// results.
					retVal.ForReferenceOnly = true;
					_sessionManager.LoadReferenceCheck(sessionId, deviceId, retVal);
				}

				return retVal;
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
		}

		public bool SetSessionHandling(Guid sessionId, Guid deviceId, UserSessionHandling sessionHandling)
		{
			//client should NOT be setting sessionHandling to AdvancedOrder, this is handled internally in SetScheduleOrderTime now
			if (sessionHandling == UserSessionHandling.AdvancedOrder) {
				Log.DebugFormat("SetSessionHandling called. sessionId = {0}, deviceId = {1}, sessionHandling = {2}", sessionId, deviceId, sessionHandling);
				Log.Debug("Client setting sessionHandling to AdvancedOrder will be ignored, this is handled internally in SetScheduleOrderTime now.");
				return true;
			}

			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

			Log.DebugFormat("SetSessionHandling called. sessionId = {0}, deviceId = {1}, sessionHandling = {2}", sessionId, deviceId, sessionHandling);

			return _sessionManager.SetUserSessionHandling(sessionId, sessionHandling);
		}

		/// <summary>
		/// Reopen an event user session, if an open event user session for this checkin location is already there, then close it.
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="sessionId"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		[AuditBehavior]
		public async Task<Guid> ReopenUserSession(Guid deviceId, Guid sessionId, Guid userId)
		{
			Guid retVal = sessionId;
			Log.DebugFormat("ReopenUserSession Parameters:  DeviceId = {0}, SessionId = {1}", deviceId, sessionId);
			try {
				Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

				var locationId = _sessionManager.GetLocationByDevice(deviceId);
				if (locationId == Guid.Empty)
					throw new FaultException<RenrotecInvalidLocationException>(new RenrotecInvalidLocationException(string.Format(CommonResource.tablemanagement_invalid_location, locationId)), CommonResource.faultreason_InvalidLocation);

				// if there is an existing session for this location we need to close this session first.
				var targetSession = _sessionManager.GetUserSessionFromToday(sessionId);

				// Only the first check is inspected for deposit or deposit refund items.
				if (targetSession != null && targetSession.Checks.Any()) {
					var check = targetSession.Checks.First();
					if (check.OrderItems.Any(o => o.MenuItemType == MenuItemType.Deposit || o.MenuItemType == MenuItemType.DepositRefund))
						throw new Exception("Cannot re-open deposit or deposit refund check.");
				}

				// The session currently holding the location is closed first. If that close fails,
				// nothing is reopened and the location's existing session id is returned.
				var locationSession = _sessionManager.GetUserSessionByLocationId(locationId);

				if (await _locationService.CloseSessionForDeviceBySessionId(deviceId, locationSession.SessionId, false, false)) {
					var reOpenedSession = _sessionManager.ReopenSession(sessionId, locationId, deviceId, userId);

					// If ReopenSession returns null, the original sessionId is returned.
					if (reOpenedSession != null) return reOpenedSession.SessionId;
				} else {
					Log.WarnFormat("Failed to close user session for location: {0}", locationId);
					return locationSession.SessionId;
				}

			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}

			return retVal;
		}

		/// <summary>
		/// Finalize the whole session.
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="deviceId"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		public async Task<bool> FinalizeActiveSession(Guid sessionId, Guid deviceId, Guid userId)
		{
			Log.DebugFormat("FinalizeActiveSession called sessionId={0}, deviceId={1}, userId={2}", sessionId, deviceId, userId);

			Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);

			return _orderManager.FinalizeActiveSessionBySessionIdAsync(sessionId, deviceId, userId, true, false);
		}

		public IList<Check> ReopenCheck(Guid sessionId, Guid deviceId, int checkNumber)
		{
			IList<Check> retVal = null;
			try {
				Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId, true);
				retVal = Renrotec.DataService.Agent.ChecksCloudRepository.ReopenCheck(checkNumber);
				foreach (Check check in retVal) {
					// Each reopened check is loaded as reference only. Loading stops at the first
					// check the session manager rejects.
					check.ForReferenceOnly = true;
					if (!_sessionManager.LoadReferenceCheck(sessionId, deviceId, check)) {
						throw new Exception("Failed to load check into the session");
					}

				}
			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
			return retVal;
		}




		public bool SetSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users)
		{
			if (sessionId == Guid.Empty) {
				throw new Exception("SetUserSessionOwners failed, sessionId cannot be Guid.Empty");
			}

			if (users != null) {
				Log.DebugFormat("Entering SetSessionOwners:  DeviceId = {0}, SessionId = {1}, Users Count:  {2}", deviceId, sessionId, users.Count);
				foreach (Guid user in users) {
					Log.DebugFormat("SetSessionOwners:  SessionId = {0}, UserId = {1}", sessionId, user);
				}
			}

			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

			return _sessionManager.SetUserSessionOwners(sessionId, deviceId, users);
		}

		public void SetSessionsTeam(Guid deviceId, Guid userId, IEnumerable<Guid> sessionIds, int teamNumber)
		{
			_sessionManager.SetSessionsTeam(deviceId, userId, sessionIds, teamNumber);
		}

		public bool UpdateSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users)
		{
			Log.DebugFormat("Entering UpdateSessionOwners:  DeviceId = {0}, SessionId = {1}", deviceId, sessionId);
			if (sessionId == Guid.Empty) {
				throw new Exception("UpdateSessionOwners failed, sessionId cannot be Guid.Empty");
			}

			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

			return (sessionId == Guid.Empty) || _sessionManager.UpdateSessionOwners(sessionId, deviceId, users);
		}

		public bool UpdateSessionOwnersForMultipleSessions(Guid deviceId, Guid userId, IList<Guid> sessionIds)
		{
			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
			if (isValidDevice) {
				// Sessions are processed in order. The method returns false at the first failure,
				// and earlier sessions keep their new owner.
				foreach (Guid sessionId in sessionIds) {
					if (!_sessionManager.UpdateSessionOwnersOnParkedSession(sessionId, deviceId, new List<Guid> { userId }))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces session owner on each check's session
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="userId"></param>
		/// <param name="checkIds"></param>
		/// <returns></returns>
		public bool UpdateSessionOwnersForMultipleChecks(Guid deviceId, Guid userId, IList<Guid> checkIds)
		{
			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
			if (isValidDevice) {
				// Checks are processed in order. The method returns false at the first failure,
				// and earlier checks keep their new owner.
				foreach (Guid checkId in checkIds) {
					if (!_sessionManager.UpdateSessionOwnersByCheckId(checkId, deviceId, userId))
						return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Searches for checks given the criteria and returns a list of CheckResults objects for use by
		/// the caller.
		/// </summary>
		/// <param name="deviceId">Device Id</param>
		/// <param name="searchCriteria">Criteria to use in search.</param>
		/// <returns></returns>
		public List<CheckResult> SearchChecks(Guid deviceId, CheckSearchCriteria searchCriteria)
		{
			Log.DebugFormat("SeachChecks called {0}", deviceId);

			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

			//since there are two searches that run each time the advanced order dialog is opened, need to
			//force specific dates in that case
			if (searchCriteria.SessionHandling.Contains((int)UserSessionHandling.AdvancedOrder) &&
				searchCriteria.SessionStatesEnum.Contains(UserSessionState.OnHold)) {
				//only check these if we are doing the schedule search
				if (!searchCriteria.StartDateTime.HasValue) {
					searchCriteria.StartDateTime = DateTime.Now.AddDays(-30);
					Log.DebugFormat("Advanced Order dialog search. Changing StartDateTime to {0}", searchCriteria.StartDateTime);
				}
				if (!searchCriteria.EndDateTime.HasValue) {
					searchCriteria.EndDateTime = DateTime.Now;
					Log.DebugFormat("Advanced Order dialog search. Changing EndDateTime to {0}", searchCriteria.EndDateTime);
				}
			}

			// Find additional check options
			if (!searchCriteria.EndDateTime.HasValue) {
				// An open end date becomes two days short of DateTime.MaxValue. Adding more than
				// two days to this value throws ArgumentOutOfRangeException.
				searchCriteria.EndDateTime = DateTime.MaxValue.AddDays(-2);
			}

			SearchManager srchMgr = new SearchManager(searchCriteria);

			// The training flag of the calling user is passed to the search.
			return srchMgr.SearchChecks(OrderEntryInstanceContext.UserIsEnlistedInTraining);
		}

		/// <summary>
		/// Gets the check payments (if any)
		/// that are tippable. 
		/// </summary>
		/// <param name="deviceId">The device id.</param>
		/// <returns></returns>
		public List<CheckPayment> GetTippableCheckPayments(Guid deviceId)
		{
			Log.DebugFormat("GetTippableCheckPayments called:  DeviceId = {0}", deviceId);

			var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

			var srchMgr = new SearchManager();
			return srchMgr.GetTippableCheckPayments();
		}


		/// <summary>
		/// Returns the users that have active sessions
		/// </summary>
		/// <returns></returns>
		public List<User> GetUsersWithActiveSessions()
		{
			Log.DebugFormat("GetUsersWithActiveSessions called");
			return _sessionManager.GetUsersWithActiveSessions().ToList();
		}

		/// <summary>
		/// Publishes a message for customer display
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="eventName"></param>
		/// <param name="paymentAmount"></param>
		/// <param name="tipAmount"></param>
		public bool PublishMessageForCustomerDisplay(Guid deviceId, string eventName, decimal paymentAmount = 0.00M,
			 decimal tipAmount = 0.00M)
		{
			return _sessionManager.PublishMessageForCustomerDisplay(deviceId, eventName, paymentAmount, tipAmount);
		}

		public void Dispose()
		{
			Log.DebugFormat("SessionService Dispose() Method Called");
		}

	}
}
