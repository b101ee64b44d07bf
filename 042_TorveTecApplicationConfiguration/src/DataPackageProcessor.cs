/*
 * Turns stored notifications for one site into DataPackage summaries and deploys the payloads of
 * requested notifications. The two listing methods each open their own TorveTecUnitOfWork, query
 * NotificationRepository twice and shape the rows through DataPackageReturn.
 * ApplyDataPackagePayloads first prunes the request with ManageUnappliedNotifications, which
 * itself calls GetPendingUpdates. It then deploys payloads one at a time through
 * ProcessNotificationPayload, saves each status and reports it to MELVAVEL through
 * SendNotificationStatusForMelvavel. A false deploy result also goes through SetPayloadStatus,
 * which uses a separate unit of work. Instance state is only the site id and the lock taken by
 * ProcessNotificationPayloadAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TorveTec.Application.ConfigurationChangeManager.Data;
using log4net;
using TorveTec.Domain.Model.Aggregates;
using TorveTec.Domain.Model.Aggregates.DeserializationAggregate.Configuration;
using TorveTec.Domain.Model.Aggregates.FileIOAggregate;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.Repositories;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;
using PublishStatusType = TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data.PublishStatusType;
using Notification = TorveTec.Infrastructure.Storage.TorveTec.Entities.Notification;
using DataPackage = TorveTec.Application.ConfigurationChangeManager.Data.DataPackage;

namespace TorveTec.Application.ConfigurationChangeManager
{
    /// <summary>
    /// Lists a site's notifications as data packages, deploys their payloads and reports each
    /// payload's status to MELVAVEL under the site id given at construction.
    /// </summary>
    public class DataPackageProcessor : IDataPackageProcessor
    {
        /// <summary>
        /// Compared with a notification's ApplyType only to log whether it applies automatically;
        /// it does not change how payloads are processed.
        /// </summary>
        private const int AutomaticApplyType = 1;

        private readonly Guid _siteId;
        /// <summary>
        /// Taken only by ProcessNotificationPayloadAsync, so deploys started through it on the same
        /// instance run one at a time; other callers of ProcessNotificationPayload do not take it.
        /// </summary>
        private object deployLock = new object();
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DataPackageProcessor(Guid siteId)
        {
            // The site id is sent as OriginatorId with every MELVAVEL status message and is handed
            // to the Customer and TenderManagement deployers.
            _siteId = siteId;
        }

        public bool ReadyToApplyPackagesExist()
        {
            var isReady = false;
            // The repository answers within this unit of work, which is disposed before the flag
            // is returned.
            using (
                var unitOfWork = new TorveTecUnitOfWork())
            {
                var repository = new NotificationRepository(unitOfWork);
                isReady = repository.ReadyToApplyNotificationsExist();
            }
            return isReady;
        }

        /// <summary>
        /// Ready-to-apply notifications are reported as Acknowledged and in-progress ones as
        /// Installing; a notification returned by both queries keeps only its Acknowledged entry.
        /// </summary>
        public List<DataPackage> GetPendingUpdates()
        {
            var result = new List<DataPackage>();

            Log.Debug("GetPendingUpdates called");

            using (var unitOfWork = new TorveTecUnitOfWork())
            {
                var repository = new NotificationRepository(unitOfWork);
                
                // Truly unapplied
                foreach (var notification in repository.GetReadyToApplyNotifications().Distinct())
                {
                    result.Add(DataPackageReturn(notification, (int)PublishStatusType.Acknowledged));
                }

                // In progress
                foreach (var notification in repository.GetInProgressNotifications().Distinct())
                {
                    // Deduplicates by PackageId against everything already collected, scanning the
                    // whole list once per in-progress notification.
                    if (result.Where(dp => dp.PackageId == notification.NotificationId).Count() == 0)
                    {
                        result.Add(DataPackageReturn(notification, (int)PublishStatusType.Installing));
                    }
                }
            }
            // Sorting happens after both loops, so the result is newest first whatever order the
            // repository returned.
            return result.OrderByDescending(r => r.CreateDate).ToList();
        }

        /// <summary>
        /// PublishType comes from the payload content types: a single payload gives its own
        /// ContentType, even JSON; otherwise exactly one non-JSON payload gives that one's
        /// ContentType, and any other mix stays Unknown. For example JSON plus Menu gives Menu,
        /// JSON plus Menu plus LSP gives Unknown, and zero payloads give Unknown.
        /// </summary>
        private DataPackage DataPackageReturn(Notification notification, int statusId)
        {
            var publishType = (int)PublishNotificationTypes.Unknown;

            if (notification.NotificationPayloads.Count == 1)
            {
                publishType = notification.NotificationPayloads.ToList()[0].ContentType;
            }
            else
            {
                var payloadsWithoutJSON = notification.NotificationPayloads.Where(np => np.ContentType != (int)PublishNotificationTypes.JSON)
                                            .Select(np => np.ContentType);
                if (payloadsWithoutJSON.Count() == 1)
                {
                    publishType = payloadsWithoutJSON.FirstOrDefault();
                }
            }


            return new DataPackage()
            {
                PackageId = notification.NotificationId,
                Status = statusId,
                CreateDate = notification.CreateDate,
                PublishType = publishType,
                Comments = notification.Comments,
            };
        }

        /// <summary>
        /// Mirrors GetPendingUpdates for the given date range: successful notifications become
        /// Installed and failed ones become Failed, unless the same notification is already listed
        /// as Installed. Date filtering, including a null endDate, is left to the repository
        /// queries.
        /// </summary>
        public List<DataPackage> GetAppliedUpdates(DateTime startDate, DateTime? endDate)
        {
            var result = new List<DataPackage>();

            Log.Debug("GetAppliedUpdates called");

            using (var unitOfWork = new TorveTecUnitOfWork())
            {
                var repository = new NotificationRepository(unitOfWork);

                // Truly applied
                foreach (var notification in repository.GetApplySuccessfulNotifications(startDate, endDate).Distinct())
                {
                    result.Add(DataPackageReturn(notification, (int)PublishStatusType.Installed));
                }

                // Failed notifications
                foreach (var notification in repository.GetFailedNotifications(startDate, endDate).Distinct())
                {
                    if (result.Where(dp => dp.PackageId == notification.NotificationId).Count() == 0)
                    {
                        result.Add(DataPackageReturn(notification, (int)PublishStatusType.Failed));
                    }
                }
            }
            return result.OrderByDescending(r => r.CreateDate).ToList();
        }

        /// <summary>
        /// Deploys the payloads of the requested notifications, oldest notification first, after
        /// superseded ones have been removed. Within one notification a failed payload stops the
        /// rest and starts a file rollback for that notification; later notifications still run.
        /// When the loop finishes without throwing, a background cleanup is queued.
        /// </summary>
        public void ApplyDataPackagePayloads(Guid key, List<Guid> parentNotifications)
        {
            Log.DebugFormat("ApplyDataPackagePayloads called, key={0}, packageIds = {1}", key, string.Join(", ", parentNotifications));

            using (var unitOfWork = new TorveTecUnitOfWork())
            {
                // Pare down the notification list. Eliminate JSON/Site deploys that supersede already downloaded packages.
                var applyableNotifications = ManageUnappliedNotifications(parentNotifications, unitOfWork);

                Log.DebugFormat("Processing {0} notifications", applyableNotifications.Count);

                try
                {
                    // Process each notification in order of when it was created.
                    foreach (var notification in applyableNotifications.OrderBy(n => n.CreateDate))
                    {
                        Log.DebugFormat("Processing Notification {0}, AutoApply = {1}", notification.NotificationId, notification.ApplyType == AutomaticApplyType);

                        var payloads = notification.NotificationPayloads;

                        // Check for failed payloads
                        if (payloads.Where(n => n.Status == (int)NotificationPayload.NotificationPayloadStatus.Failed).Count() > 0)
                        {
                            // A notification that already has any Failed payload is skipped whole:
                            // nothing is deployed, no rollback runs and no status is sent.
                            Log.ErrorFormat("Payloads in Notification {0} have failed. Skipping this notification.", notification.NotificationId);
                            continue;
                        }

                        // Set after the first failure; the next iteration then breaks, leaving
                        // every remaining payload of this notification in its current state.
                        bool priorPayloadFailed = false;
                        var payloadsApplied = new List<Guid>();

                        // Payloads run from the highest ContentType value down, so this order
                        // decides which payloads are still undeployed when a failure stops the
                        // loop.
                        foreach (var payload in payloads.OrderByDescending(pl => pl.ContentType))
                        {
                            if (priorPayloadFailed)
                            {
                                Log.DebugFormat("Failed payloads exist. Skipping NotificationPayloadId={0}", payload.NotificationPayloadId);
                                break;
                            }

                            Log.DebugFormat("Processing Payload {0}, Notification {1}", payload.PayloadId, notification.NotificationId);
                            // Only payloads with no AppliedOn that are still Ready are deployed;
                            // any other payload is logged and skipped without affecting
                            // priorPayloadFailed.
                            if (!payload.AppliedOn.HasValue && payload.Status == (int)NotificationPayload.NotificationPayloadStatus.Ready)
                            {
                                var success = true;
                                // Installing is reported for this single payload before the deploy
                                // starts, so it is sent even when the deploy later throws or
                                // returns false.
                                SendNotificationStatusForMelvavel(notification, PublishStatusType.Installing,
                                                      new List<Guid> { payload.PayloadId }, string.Empty);
                                var comment = string.Empty;
                                try
                                {
                                    success = ProcessNotificationPayload(payload);
                                    payloadsApplied.Add(payload.NotificationPayloadId);
                                    Log.DebugFormat("NotificationPayload {0}: success={1}", payload.NotificationPayloadId,
                                                    success);
                                }
                                catch (Exception e)
                                {
                                    // A thrown exception counts as failure; its text goes into
                                    // payload.Notes and is sent as the Failed comment, whereas a
                                    // false return leaves the comment empty.
                                    success = false;
                                    payload.Notes = string.Format("Payload deploy error {0}.", e);
                                    comment = payload.Notes;
                                }


                                // A false return has already committed Failed and sent a Failed
                                // status through SetPayloadStatus in ProcessNotificationPayload;
                                // this branch sets Failed again on the tracked payload, saves, and
                                // sends another Failed report.
                                if (!success)
                                {
                                    payload.Status = (int)NotificationPayload.NotificationPayloadStatus.Failed;
                                    unitOfWork.SaveChanges();
                                    priorPayloadFailed = true;
                                    SendNotificationStatusForMelvavel(notification, PublishStatusType.Failed,
                                                          new List<Guid> { payload.PayloadId }, comment);
                                }
                                else if (success && payload.ContentType == (int)PublishNotificationTypes.JSON)
                                {
                                    payload.Status = (int)NotificationPayload.NotificationPayloadStatus.Applied;
                                    unitOfWork.SaveChanges();
                                    priorPayloadFailed = false;
                                    SendNotificationStatusForMelvavel(notification, PublishStatusType.Installed,
                                                          new List<Guid> { payload.PayloadId }, comment);
                                }
                            }
                            else
                            {
                                Log.DebugFormat("Skipping Notification {0}, NotificationPayloadId Id {1}",
                                                notification.NotificationId, payload.NotificationPayloadId);
                            }
                        }

                        // Rollback is keyed by notification id through FileManager; a missing
                        // directory is only a warning and any other error is logged, so a failed
                        // rollback does not stop the remaining notifications.
                        if (priorPayloadFailed)
                        {
                            Log.DebugFormat("Notification {0} has failed payloads. Rolling back to the prior state.",
                                            notification.NotificationId);

                            try
                            {
                                var fileManager = new FileManager();
                                fileManager.RollbackFromNotificationId(notification.NotificationId);
                            }
                            catch (DirectoryNotFoundException dnfe)
                            {
                                Log.WarnFormat("Cannot rollback to notificationId {0} - {1}", notification.NotificationId,
                                               dnfe.Message);
                            }
                            catch (Exception e)
                            {
                                Log.ErrorFormat("Cannot rollback to notificationId {0} - {1}",
                                                notification.NotificationId, e);
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    // Rethrown after logging, so the remaining notifications are not processed and
                    // the cleanup below is never queued.
                    Log.Error(e);
                    throw;
                }
                finally
                {
                    unitOfWork.Dispose();
                }
            }

            // Cleanup runs on a thread pool thread after the unit of work is gone; this method
            // returns without waiting for it, and nothing here catches an exception it throws.
            ThreadPool.QueueUserWorkItem(o =>
            {
                var fileManager = new FileManager();
                fileManager.DataPackageCleanupAsync();
            });
        }

        /// <summary>
        /// Runs on the caller's thread, holding deployLock for the whole deploy; any exception is
        /// logged and not rethrown, and the deploy's boolean result is dropped.
        /// </summary>
        public void ProcessNotificationPayloadAsync(NotificationPayload payload)
        {
            try
            {
                lock (deployLock)
                {
                    ProcessNotificationPayload(payload);
                }
            }
            catch (Exception e)
            {
                Log.ErrorFormat("ProcessDataPackages Error {0}", e);
            }
        }

        /// <summary>
        /// The scratch file for the payload is checked before a deployer is chosen. The choice goes
        /// by DataType: Image, CALSAVO, and anything else treated as JSON and dispatched by
        /// ContentType. A combination with no deployer throws InvalidOperationException.
        /// </summary>
        public bool ProcessNotificationPayload(NotificationPayload payload)
        {
            var success = false;

            Log.DebugFormat("ProcessNotificationPayload called, notificationPayloadId={0}, payloadId = {1}", 
                payload.NotificationPayloadId, payload.PayloadId);

            var fileManager = new FileManager();
            // The scratch file name depends on PayloadId, ContentType and DataType, and the file
            // sits in the scratch directory of the payload's notification.
            var payloadFileName = fileManager.GetScratchPayloadFileName(payload.PayloadId,
                (PublishNotificationTypes) payload.ContentType, (DataTypes) payload.DataType);

            var payLoadPath = Path.Combine(fileManager.ScratchNotificationDirectoryPath(payload.NotificationId),
                                    payloadFileName);

            // The file check comes before the deployer choice, so it runs even for a payload whose
            // type later ends in the Unknown deployable exception.
            fileManager.CheckFileValidity(payLoadPath);

            IDeployable package = null;

            switch ((DataTypes) payload.DataType)
            {
                case DataTypes.Image:
                    Log.Debug("Type Image");
                    package = MediaManager.Instance;
                    break;

                case DataTypes.CALSAVO:
                    Log.Debug("Type CALSAVO");
                    package = CALSAVOManager.Instance;
                    break;

                default: //JSON
                    Log.Debug("Type JSON");
                    Log.DebugFormat("Processing Payload JSON data type notificationPayloadId={0}, payloadId = {1} {2}",
                                    payload.NotificationPayloadId, payload.PayloadId, (PublishNotificationTypes)payload.ContentType);

                    switch ((PublishNotificationTypes)payload.ContentType)
                    {
                        case PublishNotificationTypes.LSP:
                            package = LaborScheduleJSONManager.Instance;
                            break;

                        case PublishNotificationTypes.Menu:
                            package = MenuDataJSONManager.Instance;
                            break;

                        case PublishNotificationTypes.CALSAVOSidesOnly:
                            package = CALSAVOJsonManager.Instance;
                            break;

                        // Only these two deployers receive the site id, assigned on the Instance
                        // object just before Deploy is called below.
                        case PublishNotificationTypes.Customer:
                            package = UserManager.Instance;
                            package.SiteId = _siteId;
                            break;

                        case PublishNotificationTypes.TenderManagement:
                            package = DeviceManager.Instance;
                            package.SiteId = _siteId;
                            break;

                        // An unmatched ContentType leaves package null, so after this debug
                        // message the method throws the Unknown deployable exception below.
                        default:
                                    Log.DebugFormat("Cannot deploy type {0}", ((PublishNotificationTypes) payload.ContentType));
                            break;
                    }

                    break;
            }

            if (package != null)
            {
                Log.DebugFormat("Deployable package type = {0}", package.GetType());
                // The deployer's result is returned as is; on false the payload is marked Failed
                // in a separate unit of work, which also reports Failed to MELVAVEL.
                success = package.Deploy(payload, payLoadPath);
                if (!success)
                {
                    SetPayloadStatus(payload.NotificationPayloadId, (int)NotificationPayload.NotificationPayloadStatus.Failed);
                }
            }
            else
            {
                throw new InvalidOperationException("Unknown deployable.");
            }

            return success;
        }

        /// <summary>
        /// Loads the payload in its own unit of work and commits the new status before reporting:
        /// Applied is sent as Installed and every other status as Failed, with the stored Notes as
        /// the comment. A missing id is only logged, and the method returns true in every case.
        /// </summary>
        public bool SetPayloadStatus(Guid notificationPayloadId, int status)
        {
                using (var unitOfWork = new TorveTecUnitOfWork())
                {
                    var repository = new NotificationPayloadRespository(unitOfWork);
                    var payload = repository.GetById(notificationPayloadId);
                    if (payload != null)
                    {
                        payload.Status = status;
                        unitOfWork.Commit();
                        Log.DebugFormat("NotificationPayloadId {0} status {1} set", notificationPayloadId, (NotificationPayload.NotificationPayloadStatus)status);

                        SendNotificationStatusForMelvavel(payload.Notification, status == (int)NotificationPayload.NotificationPayloadStatus.Applied ? PublishStatusType.Installed : PublishStatusType.Failed, new List<Guid> { payload.PayloadId }, payload.Notes);
                    }
                    else
                    {
                        Log.ErrorFormat("NotificationPayloadId {0} not found for status {1}", notificationPayloadId, (NotificationPayload.NotificationPayloadStatus)status);
                    }
                }
            return true;
        }

        /// <summary>
        /// When any requested notification carries an CALSAVO payload, every pending update created
        /// strictly before the newest such notification is marked Applied with a note and dropped.
        /// This covers updates that were not requested too. For example, requested A (day 1) and
        /// CALSAVO B (day 3) with unrequested pending C (day 2): A and C are superseded and only B is
        /// returned. Ids with no stored notification are dropped silently.
        /// </summary>
        private List<Notification> ManageUnappliedNotifications(List<Guid> notificationIds, TorveTecUnitOfWork uow)
        {
            var maxSiteDeployDate = DateTime.MinValue;

            var notifications = new NotificationRepository(uow).GetFiltered(n => notificationIds.Contains(n.NotificationId)).OrderByDescending(n => n.CreateDate).ToList();
            // A notification counts as a site deploy when any of its payloads has DataType
            // CALSAVO, whatever its ContentType.
            var siteDeployNotifications = notifications.Where(n => n.NotificationPayloads.Any(np => np.DataType == (int)DataTypes.CALSAVO));
            var hasSiteDeployNotification = siteDeployNotifications.Any();
            if (hasSiteDeployNotification)
                maxSiteDeployDate = siteDeployNotifications.Max(n => n.CreateDate);

            var supersededNotifications = new List<Guid>();

            if (hasSiteDeployNotification)
            {
                Log.Debug("Site deploys exists. Supersede older, unapplied deploys.");
                // GetPendingUpdates opens its own unit of work and lists both ready and
                // in-progress notifications, so older in-progress updates are superseded too; only
                // the payload changes go through uow.
                supersededNotifications = GetPendingUpdates().Where(dp => dp.CreateDate < maxSiteDeployDate)
                                                        .Select(pu => pu.PackageId)
                                                        .ToList();
                foreach (var np in new NotificationPayloadRespository(uow).GetFiltered(np => supersededNotifications.Contains(np.NotificationId)))
                {
                    // Superseded payloads get the current UTC time, Applied status and a note with
                    // the newest site deploy date in local time; no MELVAVEL status is sent for
                    // them.
                    np.AppliedOn = DateTime.UtcNow;
                    np.Status = (int) NotificationPayload.NotificationPayloadStatus.Applied;
                    np.Notes = string.Format("Deploy superseded by site deploy package dated {0}.", maxSiteDeployDate.ToLocalTime());
                }

                // Saved before returning, so the supersede marks persist even if the later deploy
                // loop throws.
                uow.SaveChanges();
            }

            // A notification created at the same instant as the newest CALSAVO deploy is not
            // superseded.
            return notifications.Where(n => !supersededNotifications.Contains(n.NotificationId)).ToList();
        }

        /// <summary>
        /// Builds one NotificationStatus carrying the notification's date, id and version, this
        /// site as originator and the given payload ids; any error while building or sending is
        /// logged and swallowed, so reporting never interrupts the caller.
        /// </summary>
        private void SendNotificationStatusForMelvavel(Notification data, TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data.PublishStatusType publishStatus, List<Guid> regardingPayloadIds, string comment)
        {
            Log.DebugFormat("Sending Status of {0} to {1}", data.NotificationId, publishStatus);
            try
            {
                var notification = new NotificationStatus
                {
                    CreateDate = data.CreateDate,
                    NotificationId = data.NotificationId,
                    OriginatorId = _siteId,
                    PackageIds = regardingPayloadIds.ToArray(),
                    PublishStatusType = (int)publishStatus,
                    Version = data.Version,
                    Comment = comment
                };

                ClientProxy.SendPackageStatus(_siteId, notification);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }
    }
}
