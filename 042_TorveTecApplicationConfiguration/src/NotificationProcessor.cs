/*
 * Stores notifications sent by MELVAVEL, then downloads each payload they list and reports the
 * outcome back to MELVAVEL. Save persists the notification first, with ProcessedOn set to
 * DateTime.MaxValue. It then runs payload processing on the calling thread. Processing maps each
 * PayloadInfo to a NotificationPayload entity and downloads it to a per-notification scratch
 * folder. It moves the entity's status forward or marks it Failed and sends a Prepared or Failed
 * status per payload. Afterwards it writes all payload entities and the ProcessedOn time in one
 * unit of work. If every payload succeeded, it either applies the packages at once or raises an
 * update-arrived event with RENROTEC.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

using AutoMapper;
using TorveTec.Application.ConfigurationChangeManager.Data;
using TorveTec.Domain.Model.Aggregates.FileIOAggregate;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;
using TorveTec.Infrastructure.Storage.TorveTec;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.Repositories;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;
using log4net;

using PublishStatusType = TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data.PublishStatusType;
using Notification = TorveTec.Application.ConfigurationChangeManager.Data.Notification;
using NotificationEntity = TorveTec.Infrastructure.Storage.TorveTec.Entities.Notification;
using System.Data.Entity.Validation;

namespace TorveTec.Application.ConfigurationChangeManager
{
  /// <summary>
  /// A server side processor (as opposed to it's client side brother) which handles notifications from MELVAVEL. Notifications are a way for MELVAVEL to tell us
  /// via the RENROTEC scheduled poller that it has new information (packages) for our consumption.
  /// </summary>
  public class NotificationProcessor : INotificationProcessor
  {
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private readonly Guid _siteId;

    public NotificationProcessor(Guid siteId)
    {
      _siteId = siteId;
    }

    /// <summary>
    /// Called by a polling action back from MELVAVEL which tells us their is some content we need to download to apply to configuration
    /// A request is made to RENROTEC to download these packages
    /// </summary>
    /// <param name="notification"></param>
    public void Save(Notification notification)
    {
      try
      {
        // The notification row must be committed before payload processing, because
        // ProcessNotificationPayloads later loads it by id to set ProcessedOn.
        var uow = new TorveTecUnitOfWork();
        var notificationRepository = new NotificationRepository(uow);
        Log.DebugFormat("Saving Notification Entity: {0}", notification.NotificationId);

        var notificationEntity = NotificationEntityConverter(notification);
        notificationRepository.Add(notificationEntity);

        uow.SaveChanges();
        uow.Dispose();

        // Failures from here on are only logged, so a stored notification is not reported as
        // failed or rethrown just because its payloads could not be processed.
        try
        {
          Log.DebugFormat("Processing Notification {0} to download {1} package(s)", notificationEntity.NotificationId, notificationEntity.NotificationPayloads.Count());
          ProcessNotificationPayloadsAsync(notification);
        }
        catch (Exception ex)
        {
          Log.Error(ex);
        }

        Log.DebugFormat("Save Notification Entity: {0} Complete", notification.NotificationId);
      }
      catch (Exception ex)
      {
        // Reached when storing the notification fails: every listed payload is reported Failed
        // with the exception text, and the exception still reaches the caller.
        SendNotificationStatusForMelvavel(notification, PublishStatusType.Failed, 
          notification.PayloadInfos.Select(pi => pi.PayloadId).ToList(), ex.ToString());

        Log.Error(ex);
        throw;
      }
    }

    public List<Notification> GetList()
    {
      using (var uow = new TorveTecUnitOfWork())
      {
        var notificationRepository = new NotificationRepository(uow);
        // ToList runs inside the using block so the query completes before the unit of work is
        // disposed.
        return notificationRepository.GetAll().Select(n => Mapper.Map<NotificationEntity, Notification>(n)).ToList();
      }
    }

    #region Helper Methods

    /// <summary>
    /// Downloads the NotificationPayload(s) referenced in the Notification and starts a processor thread to apply the
    /// Payload data to the business rules repository.
    /// </summary>
    /// <param name="notification"></param>
    private void ProcessNotificationPayloadsAsync(Notification notification)
    {
      // Runs ProcessNotificationPayloads on the calling thread and logs any exception instead of
      // rethrowing it.
      try
      {
        ProcessNotificationPayloads(notification);
      }
      catch (Exception ex)
      {
        Log.ErrorFormat("Package Download Error {0}", ex);
      }
    }

    private void ProcessNotificationPayloads(Notification notification)
    {
      Log.InfoFormat("Downloading {0} payloads from Notification {1}", notification.PayloadInfos.Count(), notification.NotificationId);

      // Cleared by any download, validity or outer failure, which blocks the apply step at the
      // end.
      bool readyToApply = true;
      var notificationPayloadEntities = new List<NotificationPayload>();
      // Declared outside the loop so the outer catch can mark the payload that was being handled
      // when the exception escaped.
      NotificationPayload notificationPayloadEntity = null;
      try
      {
        var fileManager = new FileManager();
        var scratchNotificationDirectoryPath = fileManager.ScratchNotificationDirectoryPath(notification.NotificationId);

        // Sort here anything with PublishNotificationType.MultiSiteMap goes first. This is an override for a specific
        // transition period where MELVAVEL may include MultiSiteMaps in the notification.  These should be processed before
        // all other contentTypes.  The number should be 0 or 1.
        foreach (var payloadInfo in notification.PayloadInfos.OrderByDescending(pi => pi.ContentType))
        {
          // Each entity is added to the list right after mapping, so payloads that fail are still
          // saved with their Failed status.
          notificationPayloadEntity = Mapper.Map<PayloadInfo, NotificationPayload>(payloadInfo);
          notificationPayloadEntity.Status = (int)NotificationPayload.NotificationPayloadStatus.ToBeExecuted;

          notificationPayloadEntities.Add(notificationPayloadEntity);

          var startTime = DateTime.Now;
          Log.DebugFormat("PayloadId = {0}, ContentType = {1}, DataType = {2}", payloadInfo.PayloadId, payloadInfo.ContentType, payloadInfo.DataType);
          var payloadFileName = fileManager.GetScratchPayloadFileName(payloadInfo.PayloadId, (PublishNotificationTypes)payloadInfo.ContentType, (DataTypes)payloadInfo.DataType);
          var scratchPayloadFilePath = Path.Combine(scratchNotificationDirectoryPath, payloadFileName);

          // A failure here affects only this payload: it is marked Failed and reported, and the
          // loop goes on to the next payload.
          try
          {
            // Now download the package file
            ClientProxy.GetPackageToFile(_siteId, payloadInfo.PayloadId, (DataTypes)payloadInfo.DataType, scratchPayloadFilePath);
            // Status moves ToBeExecuted, Downloaded, ReadyToApply, so a later failure leaves the
            // last reached step visible.
            notificationPayloadEntity.Status = (int)NotificationPayload.NotificationPayloadStatus.Downloaded;
            notificationPayloadEntity.DownloadedOn = DateTime.UtcNow;

            // Check for empty file, etc., here
            fileManager.CheckFileValidity(scratchPayloadFilePath);

            // Mark notificationPayloadEntity ready to apply
            notificationPayloadEntity.Status = (int)NotificationPayload.NotificationPayloadStatus.ReadyToApply;

            // MELVAVEL receives one Prepared status per payload, sent as soon as that file passes
            // the validity check.
            SendNotificationStatusForMelvavel(notification, PublishStatusType.Prepared,
              new List<Guid> { payloadInfo.PayloadId }, string.Empty);
          }
          catch (Exception ex)
          {
            var err = string.Format("File Error: {0}", ex.Message);
            Log.Error(err);

            notificationPayloadEntity.Status = (int)NotificationPayload.NotificationPayloadStatus.Failed;

            readyToApply = false;

            SendNotificationStatusForMelvavel(notification, PublishStatusType.Failed,
              new List<Guid> { payloadInfo.PayloadId }, err);
          }

          Log.DebugFormat("Total transfer time {0} ms, PayloadId={1}, contentType={2}",
            DateTime.Now.Subtract(startTime).TotalMilliseconds, payloadInfo.PayloadId, payloadInfo.ContentType);
        }
      }
      catch (Exception ex)
      {
        // Catches errors outside the per-payload try, such as building the scratch path or mapping
        // a PayloadInfo. The loop stops at that point and all payload ids of the notification are
        // reported Failed.
        var err = string.Format("Unable to download data package. {0}", ex);
        Log.Error(err);

        if (notificationPayloadEntity != null)
        {
          // The earlier status is written into Notes before it is overwritten with Failed.
          notificationPayloadEntity.Notes = string.Format("Failed. Last status = {0}. Exception: {1}",
            (NotificationPayload.NotificationPayloadStatus)notificationPayloadEntity.Status, ex);
          notificationPayloadEntity.Status = (int)NotificationPayload.NotificationPayloadStatus.Failed;
        }
        readyToApply = false;

        SendNotificationStatusForMelvavel(notification, PublishStatusType.Failed,
          notification.PayloadInfos.Select(pi => pi.PayloadId).ToList(), err);
      }

      // At this point we have downloaded all the associated payloads on Data Distribution Manager.  
      // Now update the entities (State) in the DB
      var uow = new TorveTecUnitOfWork();
      // The entities saved here are the ones collected in the loop, whether they succeeded or
      // failed.
      var notificationPayloadRespository = new NotificationPayloadRespository(uow);

      foreach (var payloadEntity in notificationPayloadEntities)
      {
        Log.DebugFormat("Saving NotificationPayload Entity: {0}", payloadEntity.NotificationPayloadId);
        notificationPayloadRespository.UpdatePayloadDetails(payloadEntity);
      }

      // Now the Notifications entity of Processed DateTime
      var notificationRepository = new NotificationRepository(uow);
      var notificationEntity = notificationRepository.GetById(notification.NotificationId);
      // Replaces the DateTime.MaxValue placeholder set in NotificationEntityConverter, marking the
      // notification as handled even when payloads failed.
      notificationEntity.ProcessedOn = DateTime.UtcNow;
      notificationRepository.UpdateNotification(notificationEntity);
      uow.Dispose();

      if (readyToApply)
      {
        // ApplyNow notifications are applied here; any other apply type only signals RENROTEC that
        // an update has arrived.
        if (notification.ApplyType == (int) NotificationEntity.ApplyPackageTypes.ApplyNow)
        {
          // Rechecks the stored statuses rather than relying only on readyToApply.
          var notificationPayloads = AllNotificationPayloadsReadyToApply(notification.NotificationId);
          Log.DebugFormat("ApplyNow notification. Ready to apply = {0}", readyToApply);
          if (notificationPayloads)
          {
            Log.DebugFormat("ApplyNow Notification={0}. Queuing to thread pool.", notification.NotificationId);
            var dataManager = new DataPackageProcessor(_siteId);
            // The notification id is passed both as the first argument and as the only element of
            // the list.
            dataManager.ApplyDataPackagePayloads(notification.NotificationId,
              new List<Guid> { notification.NotificationId });
          }
        }
        else
        {
          Log.DebugFormat("Process Notification={0}", notification.NotificationId);
          TorveTec.Infrastructure.ServiceAgent.RENROTEC.ClientProxy.SendUpdateArrivedEvent();
        }
      }
    }

    private static NotificationEntity NotificationEntityConverter(Notification data)
    {
      var notificationEntity = Mapper.Map<Notification, NotificationEntity>(data);

      notificationEntity.ReceivedOn = DateTime.UtcNow;
      // DateTime.MaxValue marks the notification as not yet processed until
      // ProcessNotificationPayloads sets the real time.
      notificationEntity.ProcessedOn = DateTime.MaxValue;

      return notificationEntity;
    }

    /// <summary>
    /// Errors are logged and swallowed, so failing to report a status never interrupts saving or
    /// downloading.
    /// </summary>
    private void SendNotificationStatusForMelvavel(Notification data, PublishStatusType publishStatus, List<Guid> regardingPayloadIds, string comments)
    {
      Log.DebugFormat("Sending Status of {0} to {1}", data.NotificationId, publishStatus);
      try
      {
        var notificationStatus = new TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data.NotificationStatus()
        {
          CreateDate = data.CreateDate,
          NotificationId = data.NotificationId,
          OriginatorId = _siteId,
          PackageIds = regardingPayloadIds.ToArray(),
          PublishStatusType = (int)publishStatus,
          Version = data.Version,
          Comment = comments
        };

        ClientProxy.SendPackageStatus(_siteId, notificationStatus);
      }
      catch (Exception ex)
      {
        Log.Error(ex);
      }
    }

    private bool AllNotificationPayloadsReadyToApply(Guid notificationId)
    {
      var uow = new TorveTecUnitOfWork();
      var notificationPayloadRespository = new NotificationPayloadRespository(uow);
      var notificationPayloadEntities = notificationPayloadRespository.GetByNotificationId(notificationId);

      // Relies on the numeric order of the status values. For example, three payloads with two at
      // ReadyToApply or above give 2 against 3, which is false. With no stored payloads the result
      // is 0 equals 0, which is true.
      return notificationPayloadEntities.Where(p => p.Status >= (int)NotificationPayload.NotificationPayloadStatus.ReadyToApply).Count() 
        == notificationPayloadEntities.Count();
    }
    #endregion
  }
}
