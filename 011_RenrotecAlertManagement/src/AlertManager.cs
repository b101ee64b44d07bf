/*
 * Decides, for one user session, which order-item adjustments should raise an alert, and groups
 * them by check for sending. TryAlert starts PushNotificationFromUserSession on a background task
 * for the listed event types. That method collects the session's adjustments whose AlertId is
 * still empty and, in parallel, the alert-enabled adjustment reasons from the cache with their
 * dollar and percentage thresholds. Each adjustment whose reason has thresholds is tested by
 * AdjustmentThresholdWasExceeded against its check's subtotal, and the matches are passed per
 * check to SendNotifications; failures on this path are logged rather than thrown.
 */
namespace Renrotec.AlertManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Threading.Tasks;

    using log4net;
    using Renrotec.AlertManagement.Interfaces;
    using Renrotec.CacheManagement;
    using Renrotec.Common.Session;
    using Renrotec.DAL;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.NotificationManagement.Interface;
    using Renrotec.SessionManagement;
    using Renrotec.OrderManagement.Services.Checks;
    using Renrotec.OrderManagement.Services.Checks.Contracts;
    using Renrotec.AlertManagement.Enums;
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common.Utils;

    public partial class AlertManager : IAlertManager
    {
        #region Fields

        /// <summary>
        /// One logger per type, named after the declaring class and shared by all instances.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ICacheManager _cacheManager;
        private readonly ISessionManager _sessionManager;
        private readonly INotificationManager _notificationManager;
        private readonly ICheckService _checkService;
        private readonly IWebOrderingCompatibilityManager _webOrderingCompatibilityManager;
        /// <summary>
        /// Character limit meant to be passed to Truncate.
        /// </summary>
        private const int NOTIFICATION_MESSAGE_MAX_LENGTH = 200;

        #endregion

        #region Constructors

        /// <summary>
        /// Every dependency is required: a null one throws ArgumentNullException naming it, so a
        /// built instance always holds all five.
        /// </summary>
        public AlertManager(ICacheManager cacheManager, ISessionManager sessionManager, INotificationManager notificationManager, ICheckService checkService, IWebOrderingCompatibilityManager webOrderingCompatibilityManager)
        {
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            if (sessionManager == null)
            {
                throw new ArgumentNullException("sessionManager");
            }

            if (notificationManager == null)
            {
                throw new ArgumentNullException("notificationManager");
            }
            
            if (null == checkService)
            {
                throw new ArgumentNullException("checkService");
            }
            
            if (null == webOrderingCompatibilityManager)
            {
                throw new ArgumentNullException("webOrderingCompatibilityManager");
            }

            _cacheManager = cacheManager;
            _sessionManager = sessionManager;
            _notificationManager = notificationManager;
            _checkService = checkService;
            _webOrderingCompatibilityManager = webOrderingCompatibilityManager;
        }

        #endregion

        #region Public Methods

        public void TryAlert(Guid sessionId, AlertEventType alertEventType)
        {
            // Runs on a thread-pool task and returns at once, so the caller neither waits for nor
            // sees the outcome; any event type not listed starts a task that does nothing.
            Task.Run(() =>
            {
                switch (alertEventType)
                {
                    case AlertEventType.Immediate:
                    case AlertEventType.OnSubmit:
                    case AlertEventType.OnPrintCheck:
                    case AlertEventType.OnFinalize:
                    case AlertEventType.ItemsAddedToCheck:
                    case AlertEventType.PrintReceipt:
                    case AlertEventType.OrderComplete:
                        PushNotificationFromUserSession(sessionId);
                        break;
                }
            });
        }

        public void PushNotificationFromUserSession(Guid sessionId)
        {
            try
            {
                // Only adjustments with an empty AlertId are gathered, across every check and
                // order item of the sessions matching sessionId.
                var getAdjustmentsTask = Task.Run(() => _sessionManager.GetAllSessions().Where(s => s.SessionId == sessionId).SelectMany(o => o.Checks.SelectMany(c => c.OrderItems.SelectMany(oi => oi.OrderItemAdjustments.Where(oia => oia.AlertId == Guid.Empty)))).ToList());
                // Keyed by AdjustmentReasonID, so a duplicate ID makes ToDictionary throw, which
                // the catch below logs.
                var getAlertThresholdsTask = Task.Run(() => _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.GetAllItems().Where(o => o.Alert).ToDictionary(k => k.AdjustmentReasonID, v =>
                {
                    return new ThreshHold
                    {
                        MinDollarAmount = v.DollarThreshold,
                        MinPercentageAmount = v.PercentageThreshold
                    };
                }));

                // Both queries must finish before their results are read; if either adjustments or
                // alert thresholds are empty there is nothing to compare, so the method returns.
                Task.WaitAll(getAdjustmentsTask, getAlertThresholdsTask);
                if (!(getAdjustmentsTask.Result.Any() && getAlertThresholdsTask.Result.Any()))
                {
                    return;
                }

                // Qualifying adjustments are grouped by CheckId so each check gets its own list
                // for SendNotifications.
                var notificationGroupedByOrderCheck = new Dictionary<Guid, List<OrderAdjustment>>();

                foreach (var adjustment in getAdjustmentsTask.Result)
                {
                    // TryGetValue replaces this instance; adjustments whose reason has no alert
                    // entry are skipped.
                    var notificationThreshold = new ThreshHold();
                    if (getAlertThresholdsTask.Result.TryGetValue(adjustment.AdjustmentReasonId, out notificationThreshold) && AdjustmentThresholdWasExceeded(notificationThreshold, adjustment, sessionId))
                    {
                        var checkId = adjustment.CheckId;

                        if (notificationGroupedByOrderCheck.ContainsKey(checkId))
                        {
                            notificationGroupedByOrderCheck[checkId].Add(adjustment);
                        }
                        else
                        {
                            notificationGroupedByOrderCheck.Add(checkId, new List<OrderAdjustment> { adjustment });
                        }
                    }
                }

                if (notificationGroupedByOrderCheck.Any())
                {
                    SendNotifications(notificationGroupedByOrderCheck, sessionId);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from either query, the threshold test or sending end here and are not
                // rethrown, since the method usually runs inside TryAlert's task where nobody
                // would observe them.
                Log.ErrorFormat("PushNotificationFromUserSession error: {0}", ex);
            }
        }

        /// <summary>
        /// Nullable limits copied from the adjustment reason; a null limit never satisfies its
        /// comparison.
        /// </summary>
        private class ThreshHold
        {
            public decimal? MinDollarAmount { get; set; }
            public decimal? MinPercentageAmount { get; set; }
        }

        #endregion Public Methods

        /// <summary>
        /// True when either limit is met: the extended applied amount reaches MinDollarAmount, or
        /// that amount divided by the check subtotal reaches MinPercentageAmount. For example, 5
        /// against a subtotal of 50 gives 0.1, which is compared directly with the percentage
        /// limit.
        /// </summary>
        private bool AdjustmentThresholdWasExceeded(ThreshHold notificationThreshold, OrderAdjustment adjustmentUsed, Guid sessionId)
        {
            bool exceedsThreshold = false;

            // Sums SubTotal over the session's checks with this adjustment's CheckId; the sessions
            // are read again for each adjustment tested.
            var checkSubtotal = _sessionManager.GetAllSessions().Where(s => s.SessionId == sessionId).SelectMany(o => o.Checks.Where(c => c.CheckId == adjustmentUsed.CheckId)).Sum(o => o.SubTotal);
            // A zero subtotal, including when no check matches, yields 1 instead of dividing by
            // zero.
            var percentDiscounted = checkSubtotal != decimal.Zero ? adjustmentUsed.ExtendedAppliedAdjustmentAmount / checkSubtotal : decimal.One;

            // Lifted nullable comparisons are false against a null limit, so only the non-null
            // limit counts, and with both null the result stays false.
            if (adjustmentUsed.ExtendedAppliedAdjustmentAmount >= notificationThreshold.MinDollarAmount || percentDiscounted >= notificationThreshold.MinPercentageAmount)
            {
                exceedsThreshold = true;
            }

            return exceedsThreshold;
        }

        /// <summary>
        /// Returns the first maxLength characters when the string is longer, otherwise the same
        /// string; value must not be null and maxLength must not be negative.
        /// </summary>
        private string Truncate(string value, int maxLength)
        {
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength);
            }

            return value;
        }

    }
}
