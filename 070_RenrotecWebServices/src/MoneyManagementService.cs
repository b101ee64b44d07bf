using System;
using System.Collections.Generic;
using System.ServiceModel;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.DTO.Payments;
using Renrotec.MoneyManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.SessionManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using System.Reflection;
using log4net;
using System.ServiceModel.Web;
using Renrotec.ConfigurationManagement;
using Renrotec.DrawerManagement;
using Renrotec.Common.Exceptions.Resources;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF MoneyManagement Web Services Implimentation.
    /// Use the [ServiceContract] and [OperationContract] attributes in the Service Interface and
    /// the [ServiceBehavior] and [OperationBehavior] attributes in the Service Implementation to inform the service runtime
    /// how to treat OperationContract as RPCs.
    /// </summary>
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.MoneyManagementService", "RENROTEC Money Management web service API")]
    public class MoneyManagementService : IMoneyManagementService
    {
        private readonly IMoneyManager _moneyManager;
        private readonly ISessionManager _sessionManager;
        private readonly ConfigurationManager _configurationManager;
        private readonly IDrawerManager _drawerManager;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public MoneyManagementService(IMoneyManager moneyManager, ISessionManager sessionManager, ConfigurationManager configurationManager, IDrawerManager drawerManager)
        {
            if (moneyManager == null) throw new ArgumentNullException("moneyManager");
            if (sessionManager == null) throw new ArgumentNullException("sessionManager");
            if (configurationManager == null) throw new ArgumentNullException("configurationManager");
            if (drawerManager == null) throw new ArgumentNullException("drawerManager");
            _moneyManager = moneyManager;
            _sessionManager = sessionManager;
            _configurationManager = configurationManager;
            _drawerManager = drawerManager;
        }

        public bool CapturePaidOut(Guid deviceId, Guid locationId, PaidOut paidOut, Guid languageId)
        {
            Log.DebugFormat("CapturePaidOut. deviceId={0}, userId={1}, amount={2}, notes={3}, type={4}, reasonId={5} drawerId={6}",
                deviceId, paidOut.UserId, paidOut.Amount, paidOut.Notes, paidOut.PaidType,
                paidOut.PaidOutReasonId, paidOut.DrawerId);

            // The device is checked before its id is copied onto the paid-out and before anything
            // is captured.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            // The device id from the call replaces any DeviceId the client sent inside the
            // paid-out.
            paidOut.DeviceId = deviceId;

            // Training users are refused only when the paid-out names a user. The training check
            // reads the user from the request context, not from paidOut.UserId.
            if (paidOut.UserId.HasValue && OrderEntryInstanceContext.UserIsEnlistedInTraining)
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidUserStateException(CommonResource.user_state_training_mode));

            // An empty DrawerId falls back to the drawer assigned to the user on this device. With
            // no user, Guid.Empty is looked up. If no drawer is assigned, DrawerId stays empty.
            if (paidOut.DrawerId == new Guid())
            {
                Guid drawerId = _drawerManager.GetDrawerIdAssignedToUser(paidOut.DeviceId, paidOut.UserId ?? Guid.Empty);
                if (drawerId != Guid.Empty)
                {
                    paidOut.DrawerId = drawerId;
                }
            }
            // The paid-out is stored before printing. A print or drawer failure below therefore
            // returns a fault even though the capture has already happened.
            PaidOut po = _moneyManager.CapturePaidOut(deviceId, locationId, paidOut);

            try
            {
                PrintEngineManager.Instance.PrintPaidOut(deviceId, locationId, po, languageId);
                // open drawer if cash change.  don't worry about credit vouchers going in cc's.
                if (po.PaymentType == PaymentType.Cash &&
                    locationId != Guid.Empty)
                {
                    // A printer assigned to the device takes precedence over the location's
                    // drawer. Drawer number 0 is sent when the drawer is not found.
                    Renrotec.DAL.DTO.Configuration.Printer printer = _configurationManager.GetDevicePrinter(deviceId);
                    var drawer = _drawerManager.GetDrawerByDrawerId(deviceId, po.DrawerId);
                    if (printer == null)
                        PrintEngineManager.Instance.OpenCashDrawerAtLocation(locationId, drawer != null ? drawer.DrawerNumber : 0);
                    else
                    {
                        Log.DebugFormat("Override location {0} drawer for device printer drawer, printer Id {1}", locationId, printer.PrinterId);
                        PrintEngineManager.Instance.OpenCashDrawerForPrinterId(printer.PrinterId, drawer != null ? drawer.DrawerNumber : 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while printing or opening the drawer is logged and reported to the
                // client as a print fault.
                Log.Warn("Error while printing or opening cash drawer.", ex);
                throw new FaultException<RenrotecPrintException>(new RenrotecPrintException(CommonResource.printer_failed_print), CommonResource.printer_failed_print);
            }

            return true;
        }


        public List<PaidOut> GetPaidOutsForBusinessDate(DateTime businessDate)
        {
            Log.DebugFormat("GetPaidOutsForBusinessDate called {0}", businessDate);

            // GetPaidOuts takes no date, so any date other than the current business date is
            // refused rather than answered with today's data.
            if (businessDate.Date != ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis())
                throw new FaultException<RenrotecBaseException>(new RenrotecBaseException("Only current business date is supported."),
                                                            "Current business date only.");

            return _sessionManager.GetPaidOuts();
        }
    }
}
