/*
 * Tests notification storage on a SQL Server Compact file, and the file manager's scratch names,
 * rollback copies and directory pruning. Each storage test first rebuilds the database with just
 * the two notification tables. It then saves notifications whose payloads carry chosen statuses
 * and changes those statuses one payload at a time. Throughout, it lists notifications by status
 * through the repository, with each step in a unit of work of its own.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using TorveTec.Domain.Model.Aggregates.FileIOAggregate;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.Repositories;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;
using Xunit;
using PayloadStatus = TorveTec.Infrastructure.Storage.TorveTec.Entities.NotificationPayload.NotificationPayloadStatus;

namespace Backend.Tests
{
    public class TorveTecStorageTests
    {
        /// <summary>
        /// A relative path, resolved against the working directory.
        /// </summary>
        private const string DatabaseFile = "TorveTecStorageTests.sdf";

        /// <summary>
        /// An empty TorveTec database with the notification tables (052's scripts are T-SQL for SQL Server).
        /// </summary>
        private static void NewDatabase()
        {
            // File.Delete does nothing when the file is absent, so a first run also starts clean.
            File.Delete(DatabaseFile);
            new SqlCeEngine("Data Source=" + DatabaseFile).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + DatabaseFile))
            {
                connection.Open();
                // CreateDate and ReceivedOn are NOT NULL, so SaveNotification sets both.
                new SqlCeCommand("CREATE TABLE Notifications (NotificationId uniqueidentifier PRIMARY KEY, CreateDate datetime NOT NULL, PriorityLevel int NOT NULL, " +
                                 "OriginatorId uniqueidentifier NOT NULL, ApplyType int NOT NULL, Version nvarchar(50), Comments ntext, ReceivedOn datetime NOT NULL, ProcessedOn datetime)", connection).ExecuteNonQuery();
                // Each payload must reference an existing notification row.
                new SqlCeCommand("CREATE TABLE NotificationPayloads (NotificationPayloadId uniqueidentifier PRIMARY KEY, NotificationId uniqueidentifier NOT NULL REFERENCES Notifications (NotificationId), " +
                                 "PayloadId uniqueidentifier NOT NULL, ContentType int NOT NULL, DataType int NOT NULL, IsIncremental bit NOT NULL, Status int NOT NULL, " +
                                 "DownloadedOn datetime, AppliedOn datetime, Notes ntext)", connection).ExecuteNonQuery();
            }
        }

        private static Notification SaveNotification(DateTime createDate, params PayloadStatus[] payloadStatuses)
        {
            // Both dates get the same value, and the failed-list test picks its date bounds around
            // it.
            var notification = new Notification { NotificationId = Guid.NewGuid(), CreateDate = createDate, ReceivedOn = createDate, OriginatorId = Guid.NewGuid() };
            foreach (var status in payloadStatuses)
            {
                // One JSON payload per status given, so the statuses decide which lists the
                // notification appears in.
                notification.NotificationPayloads.Add(new NotificationPayload { PayloadId = Guid.NewGuid(), ContentType = (int)PublishNotificationTypes.JSON, Status = (int)status });
            }
            using (var uow = new TorveTecUnitOfWork())
            {
                new NotificationRepository(uow).Add(notification);
                // One Commit writes the notification with its payloads, and the returned object
                // still holds them for the caller.
                uow.Commit();
            }
            return notification;
        }

        private static void SetPayloadStatus(NotificationPayload payload, PayloadStatus status)
        {
            using (var uow = new TorveTecUnitOfWork())
            {
                // Only the payload id, status and applied time are supplied, and no Commit
                // follows, so the test relies on this call saving the update.
                new NotificationPayloadRespository(uow).UpdatePayloadDetails(new NotificationPayload { PayloadId = payload.PayloadId, Status = (int)status, AppliedOn = DateTime.UtcNow });
            }
        }

        /// <summary>
        /// Runs one repository query in its own unit of work and keeps only the ids, so results
        /// compare as id arrays.
        /// </summary>
        private static Guid[] Ids(Func<NotificationRepository, System.Collections.Generic.List<Notification>> query)
        {
            using (var uow = new TorveTecUnitOfWork())
            {
                return query(new NotificationRepository(uow)).Select(n => n.NotificationId).ToArray();
            }
        }

        [Fact]
        public void SavedNotification_IsListedReady_ThenInProgress_ThenApplied_AsItsPayloadsAreApplied()
        {
            NewDatabase();
            var notification = SaveNotification(DateTime.UtcNow, PayloadStatus.ReadyToApply, PayloadStatus.ReadyToApply);
            var payloads = notification.NotificationPayloads.ToList();

            // With both payloads ReadyToApply, the notification is ready and not in progress.
            Assert.Equal(new[] { notification.NotificationId }, Ids(r => r.GetReadyToApplyNotifications()));
            Assert.Empty(Ids(r => r.GetInProgressNotifications()));

            // With one of two payloads applied, it leaves the ready list for the in-progress list.
            SetPayloadStatus(payloads[0], PayloadStatus.Applied);
            Assert.Empty(Ids(r => r.GetReadyToApplyNotifications()));
            Assert.Equal(new[] { notification.NotificationId }, Ids(r => r.GetInProgressNotifications()));

            // With both applied, it leaves the in-progress list and is listed as successful since
            // a day ago.
            SetPayloadStatus(payloads[1], PayloadStatus.Applied);
            Assert.Empty(Ids(r => r.GetInProgressNotifications()));
            Assert.Equal(new[] { notification.NotificationId }, Ids(r => r.GetApplySuccessfulNotifications(DateTime.UtcNow.AddDays(-1), null)));
        }

        [Fact]
        public void NotificationWithFailedOrUndownloadedPayload_IsNotReady_AndFailedOnesAreListedByCreateDate()
        {
            NewDatabase();
            var failed = SaveNotification(new DateTime(2024, 3, 5), PayloadStatus.ReadyToApply, PayloadStatus.Failed);
            SaveNotification(new DateTime(2024, 3, 5), PayloadStatus.ReadyToApply, PayloadStatus.Downloaded);

            using (var uow = new TorveTecUnitOfWork())
            {
                // Neither notification is ready: the first has a failed payload, and the second
                // has one that is only downloaded.
                Assert.False(new NotificationRepository(uow).ReadyToApplyNotificationsExist());
            }
            // For a range holding both create dates, only the notification with a failed payload
            // is listed.
            Assert.Equal(new[] { failed.NotificationId }, Ids(r => r.GetFailedNotifications(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31))));
            // Starting a day after the create date, nothing is listed.
            Assert.Empty(Ids(r => r.GetFailedNotifications(new DateTime(2024, 3, 6), null)));
        }

        [Theory]
        [InlineData(PublishNotificationTypes.CALSAVO, DataTypes.Database, "RENROTEC.calsavo")]
        [InlineData(PublishNotificationTypes.CALSAVO, DataTypes.RENROTECCache, "JSONMenuCache.json")]
        [InlineData(PublishNotificationTypes.LaborSchedule, DataTypes.RENROTECCache, "JSONLaborScheduleCache.json")]
        [InlineData(PublishNotificationTypes.MediaFile, DataTypes.Media, "Media.zip")]
        [InlineData(PublishNotificationTypes.Customer, DataTypes.RENROTECCache, "Customer.json")]
        public void ScratchPayloadFileName_FollowsContentAndDataType(PublishNotificationTypes contentType, DataTypes dataType, string suffix)
        {
            var payloadId = Guid.NewGuid();
            // The name is the payload id, a dash, then the suffix for the content and data type
            // pair; for a media file, the id followed by -Media.zip.
            Assert.Equal(payloadId + "-" + suffix, new FileManager().GetScratchPayloadFileName(payloadId, contentType, dataType));
        }

        [Fact]
        public void RollbackFile_KeepsTheFirstCopyPerNotification_AndRollbackOfPurgedNotificationThrows()
        {
            var notificationId = Guid.NewGuid();
            var source = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".calsavo");
            var fileManager = new FileManager();

            File.WriteAllText(source, "before deploy");
            fileManager.SetRollbackFile(notificationId, source);
            File.WriteAllText(source, "after deploy");
            // The second call finds a copy already kept for this notification and leaves it, so
            // the copy holds the content from before the change.
            fileManager.SetRollbackFile(notificationId, source);

            var rollbackDirectory = Path.Combine(FileManager.ScratchDirectoryRollbackPath, notificationId.ToString());
            Assert.Equal("before deploy", File.ReadAllText(Path.Combine(rollbackDirectory, Path.GetFileName(source))));

            // With the notification's rollback folder deleted, rolling back throws
            // DirectoryNotFoundException.
            Directory.Delete(rollbackDirectory, true);
            File.Delete(source);
            Assert.Throws<DirectoryNotFoundException>(() => fileManager.RollbackFromNotificationId(notificationId));
        }

        [Fact]
        public void PurgeOldDirectories_KeepsTheNewest()
        {
            var parent = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Four directories created 50 ms apart, so their creation times differ and run from d0
            // to d3.
            for (int i = 0; i < 4; i++)
            {
                Directory.CreateDirectory(Path.Combine(parent, "d" + i));
                System.Threading.Thread.Sleep(50);
            }

            // Keeping 2 of the 4 matches for *, the two newest, d2 and d3, remain.
            new FileManager().PurgeOldDirectories(parent, "*", 2);

            Assert.Equal(new[] { "d2", "d3" }, Directory.GetDirectories(parent).Select(Path.GetFileName).OrderBy(n => n));
            Directory.Delete(parent, true);
        }
    }
}
