/*
 * Tests the site agent's notification storage, package processing, scheduling, catalogue fetch,
 * file sync and server sync by calling their classes directly, and checks package delivery against
 * a running web services program. Most tests rebuild a SQL Server CE file with
 * NewTorveTecDatabase, seed it with StoreNotification, and read results back through StoredPayload
 * or a DataPackageProcessor. Tests that need a remote party host a local WCF service for the
 * remote contract, or an HttpListener, on a fixed localhost port. Each host is opened on its own
 * thread and closed in a finally block. RunningProgramPackageTests use the shared
 * RunningWebServices fixture and host DataPackageService at the address that program was
 * configured to call.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Quartz;
using Quartz.Impl;
using Renrotec.DAL.DatabaseUpgrades;
using TorveTec.Application.ConfigurationChangeManager;
using TorveTec.Application.ConfigurationChangeManager.Profiles;
using TorveTec.Application.Scheduler;
using TorveTec.Application.Scheduler.Jobs;
using TorveTec.Application.ServerSyncManager;
using TorveTec.Application.ServerSyncManager.Infrastructure.Common;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.Data;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.IntegrationTypes;
using TorveTec.Infrastructure.ServiceAgent.MELVAVEL.MELVAVELCloud.DataDistributionService;
using TorveTec.Infrastructure.Storage.RenrotecOrderEntry;
using TorveTec.Infrastructure.Storage.TorveTec.Entities;
using TorveTec.Infrastructure.Storage.TorveTec.Repositories;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;
using Xunit;
using FileType = Renrotec.DAL.DTO.Configuration.FileType;
using Data = TorveTec.Application.ConfigurationChangeManager.Data;
using PayloadStatus = TorveTec.Infrastructure.Storage.TorveTec.Entities.NotificationPayload.NotificationPayloadStatus;

namespace Backend.Tests
{
    /// <summary>
    /// The TorveTec site agent's application rules (042, 045, 046), run through their own classes.
    /// No MELVAVEL cloud or POS server answers here, so downloads and deploys that reach them fail.
    /// </summary>
    public class TorveTecAppTests
    {
        /// <summary>
        /// One random id for the whole class; every processor built here is given it, and the
        /// Notifications table has no site column to match it against.
        /// </summary>
        private static readonly Guid SiteId = Guid.NewGuid();

        /// <summary>
        /// Replaces the test database file with an empty one holding only the two tables the
        /// notification code uses, so each caller starts with no notifications. It is internal so
        /// RunningProgramPackageTests can reset the same file before each delivery.
        /// </summary>
        internal static void NewTorveTecDatabase()
        {
            const string file = "TorveTecStorageTests.sdf";
            // File.Delete does not throw when the file is absent, so the first run needs no
            // special case.
            File.Delete(file);
            // CreateDatabase needs a path with no existing file, which is why the delete comes
            // first.
            new SqlCeEngine("Data Source=" + file).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                // ReceivedOn and CreateDate are NOT NULL, so anything that inserts a notification
                // must set both; ProcessedOn, Version and Comments may stay empty.
                new SqlCeCommand("CREATE TABLE Notifications (NotificationId uniqueidentifier PRIMARY KEY, CreateDate datetime NOT NULL, PriorityLevel int NOT NULL, " +
                                 "OriginatorId uniqueidentifier NOT NULL, ApplyType int NOT NULL, Version nvarchar(50), Comments ntext, ReceivedOn datetime NOT NULL, ProcessedOn datetime)", connection).ExecuteNonQuery();
                // The foreign key means a payload row can only be inserted after its notification
                // row; DownloadedOn, AppliedOn and Notes are nullable, and StoreNotification
                // leaves them unset.
                new SqlCeCommand("CREATE TABLE NotificationPayloads (NotificationPayloadId uniqueidentifier PRIMARY KEY, NotificationId uniqueidentifier NOT NULL REFERENCES Notifications (NotificationId), " +
                                 "PayloadId uniqueidentifier NOT NULL, ContentType int NOT NULL, DataType int NOT NULL, IsIncremental bit NOT NULL, Status int NOT NULL, " +
                                 "DownloadedOn datetime, AppliedOn datetime, Notes ntext)", connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one notification with one Ready payload per (content type, data type) pair,
        /// using the repository and unit of work the agent itself uses. It returns the entity so
        /// tests can read the generated ids. Tests pass different create dates to control which
        /// notification counts as newer; with no pairs it stores a notification without payloads.
        /// </summary>
        internal static Notification StoreNotification(DateTime createDate, params (PublishNotificationTypes Content, DataTypes Data)[] payloads)
        {
            // CreateDate is reused as ReceivedOn to satisfy the NOT NULL column; ApplyType and
            // Version keep their defaults.
            var notification = new Notification { NotificationId = Guid.NewGuid(), CreateDate = createDate, ReceivedOn = createDate, OriginatorId = Guid.NewGuid() };
            foreach (var payload in payloads)
            {
                // Enums are stored as their int codes, matching the int columns, and every payload
                // starts Ready, the state the processors pick up.
                notification.NotificationPayloads.Add(new NotificationPayload { PayloadId = Guid.NewGuid(), ContentType = (int)payload.Content, DataType = (int)payload.Data, Status = (int)PayloadStatus.Ready });
            }
            using (var uow = new TorveTecUnitOfWork())
            {
                new NotificationRepository(uow).Add(notification);
                uow.Commit();
            }
            return notification;
        }

        /// <summary>
        /// Reads a payload back in a new unit of work, so the status seen is the one committed to
        /// the file, not an entity still tracked by the code under test. Single throws if the id
        /// matches no row or more than one.
        /// </summary>
        private static NotificationPayload StoredPayload(Guid payloadId)
        {
            using (var uow = new TorveTecUnitOfWork())
            {
                return new NotificationPayloadRespository(uow).GetFiltered(p => p.PayloadId == payloadId).Single();
            }
        }

        /// <summary>
        /// No cloud service listens in this test, so the download that Save attempts fails. The
        /// test expects the payload stored as Failed, nothing pending, and the notification listed
        /// once among applied updates with a Failed publish status.
        /// </summary>
        [Fact]
        public void SavedNotification_WhosePayloadCannotBeDownloaded_IsStoredFailed_AndListedAsFailedUpdate()
        {
            NewTorveTecDatabase();
            var notification = new Data.Notification { NotificationId = Guid.NewGuid(), CreateDate = DateTime.UtcNow, ApplyType = 1, Version = "1" };
            notification.PayloadInfos.Add(new Data.PayloadInfo { PayloadId = Guid.NewGuid(), ContentType = (int)PublishNotificationTypes.Menu, DataType = (int)DataTypes.Database });

            new NotificationProcessor(SiteId).Save(notification);

            Assert.Equal((int)PayloadStatus.Failed, StoredPayload(notification.PayloadInfos[0].PayloadId).Status);
            var processor = new DataPackageProcessor(SiteId);
            Assert.Empty(processor.GetPendingUpdates());
            // The first argument reaches back one day, so the notification created moments ago
            // falls inside the window.
            var applied = processor.GetAppliedUpdates(DateTime.UtcNow.AddDays(-1), null).Single();
            Assert.Equal(notification.NotificationId, applied.PackageId);
            Assert.Equal((int)PublishStatusType.Failed, applied.Status);
        }

        /// <summary>
        /// Builds the database through the agent's schema manager instead of NewTorveTecDatabase. A
        /// notification stored through the entities must then read back Ready, which shows the
        /// created schema fits them.
        /// </summary>
        [Fact]
        public void Initialize_CreatesTheTorveTecDatabase_ThatNotificationsAreStoredIn()
        {
            // Removing the file makes the schema manager create it, rather than validate a table
            // set that another test built by hand.
            File.Delete("TorveTecStorageTests.sdf");

            // App.Initialize's other half, the agent's Mapper.Initialize, runs once for all tests (TestHost).
            TorveTec.Infrastructure.Storage.Schema.Manager.ValidateAndUpdateDatabase();

            var stored = StoreNotification(DateTime.UtcNow, (PublishNotificationTypes.Menu, DataTypes.JSON));
            Assert.Equal((int)PayloadStatus.Ready, StoredPayload(stored.NotificationPayloads.Single().PayloadId).Status);
        }

        /// <summary>The MELVAVEL cloud's payload service, as the site agent reaches it (App.config's client endpoint).</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class CloudDataDistribution : IDataDistributionService
        {
            /// <summary>
            /// Holds every status report the agent sends, in arrival order.
            /// InstanceContextMode.Single makes the host use this one instance, so the test reads
            /// the same list the service fills.
            /// </summary>
            public readonly List<NotificationStatus> Statuses = new List<NotificationStatus>();

            public byte[] GetPackage(Guid siteId, Guid payloadId, DataTypes dataType)
            {
                // Every payload request gets a small JSON object naming the payload, whatever data
                // type was asked for, so a JSON payload's download succeeds.
                return Encoding.UTF8.GetBytes("{\"payloadId\":\"" + payloadId + "\"}");
            }

            public void SendPackageStatus(Guid siteId, NotificationStatus status)
            {
                Statuses.Add(status);
            }

            /// <summary>
            /// These tests never register a device, so this call fails loudly.
            /// </summary>
            public RegisteredDevice RegisterNewDevice(Guid siteId, Guid registrationId, string deviceCode)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Hosts the cloud service where the agent's client endpoint points and saves a
        /// notification that is not applied at once. The test expects the payload downloaded
        /// (ReadyToApply with DownloadedOn set) and exactly one Prepared status reported, listing
        /// just that payload. It also expects the notification pending with Menu as its publish
        /// type.
        /// </summary>
        [Fact]
        public void SavedNotification_DownloadsItsPayloadFromTheCloud_AndIsListedPending()
        {
            NewTorveTecDatabase();
            var cloud = new CloudDataDistribution();
            var host = new ServiceHost(cloud);
            // The address must be the one the agent is configured to call; otherwise the download
            // fails, as in the first test.
            host.AddServiceEndpoint(typeof(IDataDistributionService), new BasicHttpBinding(), "http://localhost:8098/MELVAVEL/DataDistributionService");
            // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread.
            var opener = new System.Threading.Thread(host.Open);
            // Open runs on a separate thread and Join waits for it. The ambient transaction it
            // leaves belongs to that thread, so the database work the test thread does next does
            // not join it.
            opener.Start();
            opener.Join();
            try
            {
                // Not ApplyNow: the package waits to be applied.
                var notification = new Data.Notification { NotificationId = Guid.NewGuid(), CreateDate = DateTime.UtcNow, ApplyType = 0, Version = "1" };
                notification.PayloadInfos.Add(new Data.PayloadInfo { PayloadId = Guid.NewGuid(), ContentType = (int)PublishNotificationTypes.Menu, DataType = (int)DataTypes.JSON });

                new NotificationProcessor(SiteId).Save(notification);

                var payload = StoredPayload(notification.PayloadInfos[0].PayloadId);
                Assert.Equal((int)PayloadStatus.ReadyToApply, payload.Status);
                Assert.NotNull(payload.DownloadedOn);
                var prepared = Assert.Single(cloud.Statuses);
                Assert.Equal((int)PublishStatusType.Prepared, prepared.PublishStatusType);
                Assert.Equal(new[] { payload.PayloadId }, prepared.PackageIds);
                var pending = new DataPackageProcessor(SiteId).GetPendingUpdates().Single();
                Assert.Equal(notification.NotificationId, pending.PackageId);
                Assert.Equal((int)PublishNotificationTypes.Menu, pending.PublishType);
            }
            finally
            {
                // Closing in finally frees the port for the next test that hosts a service, even
                // when an assertion fails.
                host.Close();
            }
        }

        /// <summary>
        /// The newer notification holds JSON and Menu payloads; the older holds JSON, Menu and LSP.
        /// JSON is ignored when the publish type is chosen, so the newer has one type left and
        /// takes Menu. The older has two left and gets Unknown. The newer is also expected first,
        /// and both should be Acknowledged.
        /// </summary>
        [Fact]
        public void PendingUpdates_TakeTheOneNonJsonContentType_AsPublishType_NewestFirst()
        {
            NewTorveTecDatabase();
            // Create dates one day apart decide the expected order: this one is the newer.
            var menu = StoreNotification(new DateTime(2024, 3, 2), (PublishNotificationTypes.JSON, DataTypes.JSON), (PublishNotificationTypes.Menu, DataTypes.JSON));
            var mixed = StoreNotification(new DateTime(2024, 3, 1), (PublishNotificationTypes.JSON, DataTypes.JSON), (PublishNotificationTypes.Menu, DataTypes.JSON), (PublishNotificationTypes.LSP, DataTypes.JSON));

            var pending = new DataPackageProcessor(SiteId).GetPendingUpdates();

            Assert.Equal(new[] { menu.NotificationId, mixed.NotificationId }, pending.Select(p => p.PackageId));
            Assert.Equal(new[] { (int)PublishNotificationTypes.Menu, (int)PublishNotificationTypes.Unknown }, pending.Select(p => p.PublishType));
            Assert.All(pending, p => Assert.Equal((int)PublishStatusType.Acknowledged, p.Status));
            // A new processor is used to show the ready state comes from the stored rows, not from
            // the first processor.
            Assert.True(new DataPackageProcessor(SiteId).ReadyToApplyPackagesExist());
        }

        /// <summary>
        /// Three notifications on successive days: an older JSON one, a middle LSP one and the
        /// newest, which holds a MultiSiteMap CALSAVO payload and a Customer JSON payload. Only the
        /// oldest and the newest are requested. Both earlier ones, including the unrequested one,
        /// are expected to be marked Applied with a superseded note. In the site deploy, one
        /// payload fails with no deploy target answering and the other stays Ready.
        /// </summary>
        [Fact]
        public void ApplyingPackages_SiteDeploySupersedesOlderPending_AndAFailedPayloadStopsTheRestOfItsNotification()
        {
            NewTorveTecDatabase();
            var older = StoreNotification(new DateTime(2024, 3, 1), (PublishNotificationTypes.JSON, DataTypes.JSON));
            var unrequested = StoreNotification(new DateTime(2024, 3, 2), (PublishNotificationTypes.LSP, DataTypes.JSON));
            var siteDeploy = StoreNotification(new DateTime(2024, 3, 3), (PublishNotificationTypes.MultiSiteMap, DataTypes.CALSAVO), (PublishNotificationTypes.Customer, DataTypes.JSON));

            // A random id is passed as the first argument, and the list holds only the oldest and
            // the newest notification ids.
            new DataPackageProcessor(SiteId).ApplyDataPackagePayloads(Guid.NewGuid(), new List<Guid> { older.NotificationId, siteDeploy.NotificationId });

            foreach (var superseded in new[] { older, unrequested })
            {
                var payload = StoredPayload(superseded.NotificationPayloads.Single().PayloadId);
                Assert.Equal((int)PayloadStatus.Applied, payload.Status);
                Assert.StartsWith("Deploy superseded by site deploy package", payload.Notes);
            }
            // Sorting by content type code, highest first, decides which payload is expected
            // Failed (the first) and which untouched (the second); the assertions depend on that
            // ordering of the two codes.
            var payloads = siteDeploy.NotificationPayloads.OrderByDescending(p => p.ContentType).ToList();
            Assert.Equal((int)PayloadStatus.Failed, StoredPayload(payloads[0].PayloadId).Status);
            Assert.Equal((int)PayloadStatus.Ready, StoredPayload(payloads[1].PayloadId).Status);
        }

        /// <summary>
        /// Starts the real schedule manager, then reads the catalogue fetch job's trigger back from
        /// Quartz's default scheduler by job name and group. The cron expression fires at second 0
        /// and minute 0 of every hour, starting from hour 0.
        /// </summary>
        [Fact]
        public async Task ScheduleManager_SchedulesTheCatalogueFetch_InWholeHoursFromSixtyMinutesUp()
        {
            var manager = new ScheduleManager();
            manager.Start();
            try
            {
                var scheduler = await StdSchedulerFactory.GetDefaultScheduler();
                // Single fails if the job has no trigger or more than one, and the cast fails if
                // the trigger is not a cron trigger.
                var trigger = (ICronTrigger)(await scheduler.GetTriggersOfJob(new JobKey("TruCommerceFetchMenuJob", "MenuProviderJobs"))).Single();
                Assert.Equal("0 0 0/1 * * ?", trigger.CronExpressionString);
            }
            finally
            {
                // Stopping in finally keeps the process-wide default scheduler from running jobs
                // into later tests.
                manager.Stop();
            }
        }

        /// <summary>
        /// Creates the order entry database file with the two tables the job writes to, answers the
        /// job's HTTP requests from canned pages, runs the job once, and then checks the saved
        /// provider and items.
        /// </summary>
        [Fact]
        public async Task TruCommerceFetch_PagesTheCatalogue_IntoProviderItems_OneItemPerScanCode()
        {
            const string file = "TorveTecAppTests.OrderEntry.sdf";
            File.Delete(file);
            new SqlCeEngine("Data Source=" + file).CreateDatabase();
            using (var connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                // The Providers table starts empty, so the job must insert its provider row; the
                // test later expects exactly one.
                new SqlCeCommand("CREATE TABLE Providers (Id integer PRIMARY KEY AUTOINCREMENT, Name nvarchar(50) NOT NULL, ProviderMenuitemsLastUpdated datetime)", connection).ExecuteNonQuery();
                new SqlCeCommand("CREATE TABLE ProviderMenuItems (Id integer PRIMARY KEY AUTOINCREMENT, ProviderId int NOT NULL, Name nvarchar(50) NOT NULL, ScanCode nvarchar(50) NOT NULL, " +
                                 "MenuItemId uniqueidentifier NOT NULL, Price numeric(18,2) NOT NULL, RequireAgeVerification bit NOT NULL, RequireQuantity bit NOT NULL, RequireWeight bit NOT NULL, " +
                                 "RequirePrice bit NOT NULL, IsNotForSale bit NOT NULL, IsRestricted bit NOT NULL, IsRx bit NOT NULL, IsFuel bit NOT NULL, DiscountsNotAllowed bit NOT NULL, " +
                                 "LinkedItemScanCode nvarchar(50), ObjectData ntext NOT NULL, LastModifiedDateTime datetime NOT NULL, Type int NOT NULL, PricingMethod int NOT NULL, " +
                                 "PriceMultiple int NOT NULL, UnitPrice numeric(18,2) NOT NULL, DealPrice numeric(18,2) NOT NULL)", connection).ExecuteNonQuery();
            }
            // Keys are path plus query, as the listener reports them. The first page has two items
            // and reports one remaining, so the job must request offset 2. That page repeats scan
            // code 0001, priced 1.75 instead of 1.5.
            var pages = new Dictionary<string, string>
            {
                { "/trucommerce/status", "{\"name\":\"TruCommerce\",\"version\":\"1\"}" },
                { "/trucommerce/items?offset=0", "{\"metadata\":{\"offset\":0,\"count\":2,\"pageSize\":2,\"remaining\":1},\"items\":[" +
                                                 "{\"id\":\"1\",\"upcEAN\":\"0001\",\"description\":\"Cola\",\"alcoholFlag\":0,\"effectivePrice\":{\"unitPrice\":1.5}}," +
                                                 "{\"id\":\"2\",\"upcEAN\":\"0002\",\"description\":\"Beer\",\"alcoholFlag\":1,\"effectivePrice\":{\"unitPrice\":3.25,\"dealPrice\":3.0}}]}" },
                { "/trucommerce/items?offset=2", "{\"metadata\":{\"offset\":2,\"count\":1,\"pageSize\":2,\"remaining\":0},\"items\":[" +
                                                 "{\"id\":\"1\",\"upcEAN\":\"0001\",\"description\":\"Cola\",\"effectivePrice\":{\"unitPrice\":1.75}}]}" }
            };

            using (var listener = new HttpListener())
            {
                // Only requests under this prefix reach the listener; the prefix must end with a
                // slash.
                listener.Prefixes.Add("http://localhost:8096/trucommerce/");
                listener.Start();
                // The server loop runs on the thread pool while the test awaits the job. It
                // answers each request in turn until the listener stops.
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        // Stopping or disposing the listener makes a blocked GetContext throw one
                        // of these two exceptions, and either one ends the loop.
                        try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                        string body;
                        // A path not in pages leaves body null and gets 404, so the empty-string
                        // fallback below is needed to write a body.
                        context.Response.StatusCode = pages.TryGetValue(context.Request.Url.PathAndQuery, out body) ? 200 : 404;
                        var bytes = Encoding.UTF8.GetBytes(body ?? string.Empty);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        // Closing the response finishes it, which lets the job's request complete.
                        context.Response.Close();
                    }
                });

                // Passes no job context, so this run depends on Execute not reading it.
                await new TruCommerceFetchMenuJob().Execute(null);
                // Stopping before the using block ends makes GetContext throw in the server loop,
                // which then returns.
                listener.Stop();
            }

            using (var context = new OrderEntryContext())
            {
                var provider = context.Providers.Single();
                Assert.Equal(TruCommerceFetchMenuJob.ProviderName, provider.Name);
                Assert.NotNull(provider.ProviderMenuitemsLastUpdated);
                var items = context.ProviderMenuItems.OrderBy(i => i.ScanCode).ToList();
                // The two pages deliver three item records but only two scan codes, and the job is
                // expected to save one row per scan code. With scan code 0001 on both pages, its
                // expected 1.75 is the second page's price, so the later record replaces the
                // earlier one. Beer's alcohol flag of 1 shows up as age verification, and its deal
                // price of 3.0 is kept.
                Assert.Equal(new[] { "0001", "0002" }, items.Select(i => i.ScanCode));
                Assert.Equal(1.75m, items[0].UnitPrice);
                Assert.False(items[0].RequireAgeVerification);
                Assert.True(items[1].RequireAgeVerification);
                Assert.Equal(3.0m, items[1].DealPrice);
                Assert.All(items, i => Assert.Equal(provider.Id, i.ProviderId));
            }
        }

        /// <summary>The order entry database made at start from OrderEntryContext keeps a provider item's price to the cent.</summary>
        [Fact]
        public void OrderEntryDatabase_KeepsTheCentsOfProviderItemPrices()
        {
            const string file = "TorveTecAppTests.OrderEntry.sdf";
            File.Delete(file);
            // Deleting the file first makes the updater build the database from the context's
            // model, rather than upgrade the numeric(18,2) table that the previous test created by
            // hand.
            using (var context = new OrderEntryContext()) CyvoFenDatabaseUpdater.UpdateDatabase(context);
            using (var connection = new SqlCeConnection("Data Source=" + file))
            {
                connection.Open();
                // decimal(18,2) keeps two decimal places, so a price such as 3.25 is stored
                // exactly.
                Assert.Equal("decimal(18,2)", new SqlCeCommand("SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ProviderMenuItems' AND COLUMN_NAME = 'Price'", connection).ExecuteScalar());
            }
        }

        /// <summary>The primary's FileTransferService, as a backup reaches it: its install folder holds a newer copy of one file.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class PrimaryFiles : TorveTec.Application.FileSyncServices.IFileTransfer
        {
            /// <summary>
            /// The install data folder under Program Files. The served file names a path there, and
            /// the test reads the synchronized copy from that same path.
            /// </summary>
            public static readonly string Folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Custom Business Solutions\CyvoFen Order Entry\Data";
            public static readonly string MenuFile = Path.Combine(Folder, "menu.json");

            /// <summary>
            /// Lists only menu.json, with creation and write times of now, so it is newer than any
            /// local copy.
            /// </summary>
            public Dictionary<TorveTec.Application.FileSyncServices.SyncFileInfo, byte[]> GetSyncFiles() => new Dictionary<TorveTec.Application.FileSyncServices.SyncFileInfo, byte[]>
            {
                { new TorveTec.Application.FileSyncServices.SyncFileInfo { Path = MenuFile, DirectoryName = Folder, CreationTime = DateTime.Now, LastWriteTime = DateTime.Now }, new byte[16] }
            };

            /// <summary>
            /// Every file request gets the same content, which is the text the test expects to find
            /// on disk afterward.
            /// </summary>
            public Stream GetFile(string file) => new MemoryStream(Encoding.UTF8.GetBytes("menu v2"));

            /// <summary>
            /// Checks the local file system, which this service shares with the synchronizer
            /// because both run in the test process.
            /// </summary>
            public bool FileExists(string file) => File.Exists(file);
        }

        [Fact]
        public void BackupFileSync_CopiesTheFilesThePrimaryServesFromTheInstallFolder()
        {
            const string address = "http://localhost:8095/TorveTec/FileTransferService";
            var host = new ServiceHost(new PrimaryFiles());
            // Streamed transfer mode lets the returned Stream travel as the message body.
            host.AddServiceEndpoint(typeof(TorveTec.Application.FileSyncServices.IFileTransfer), new BasicHttpBinding { TransferMode = TransferMode.Streamed }, address);
            var opener = new System.Threading.Thread(host.Open);
            opener.Start();
            opener.Join();
            try
            {
                // The folder must exist and menu.json must be missing, so the file found afterward
                // can only have come from the synchronizer.
                Directory.CreateDirectory(PrimaryFiles.Folder);
                File.Delete(PrimaryFiles.MenuFile);

                new TorveTec.Application.ServerSyncManager.Infrastructure.FileSync.FileSynchronizer().EnableSynchronization(new Uri(address));

                Assert.Equal("menu v2", File.ReadAllText(PrimaryFiles.MenuFile));
            }
            finally
            {
                host.Close();
                // Removes the copied file even after a failure, so the next run starts without it.
                File.Delete(PrimaryFiles.MenuFile);
            }
        }

        /// <summary>
        /// Passes an empty map of service addresses, so each component's lookup of its address
        /// throws KeyNotFoundException. The test expects all three components to run and all three
        /// failures to arrive in one AggregateException, rather than the run stopping at the first
        /// failure.
        /// </summary>
        [Fact]
        public void StartSyncProcess_RunsEveryComponent_AndThrowsTheirFailuresTogether()
        {
            var processor = new ServerSyncProcessor();

            var error = Assert.Throws<AggregateException>(() => processor.StartSyncProcess(new Dictionary<SyncServiceType, UriBuilder>()));

            Assert.Equal(3, error.InnerExceptions.Count);
            Assert.All(error.InnerExceptions, e => Assert.IsType<KeyNotFoundException>(e));
        }
    }

    /// <summary>
    /// Packages 047 hands to the running program as its deployers do (049's JSON managers post the cache; CALSAVOManager
    /// copies a configuration database into the program's DatabaseDirectory and names it): the program reports each
    /// payload's outcome to 047's DataPackageService, hosted here on the TorveTec test database, which lists the package.
    /// </summary>
    [Collection("RunningProgram")]
    public class RunningProgramPackageTests
    {
        private readonly RunningWebServices _program;

        /// <summary>
        /// xUnit hands in the collection's shared fixture, so one program process serves every test
        /// in the RunningProgram collection.
        /// </summary>
        public RunningProgramPackageTests(RunningWebServices program)
        {
            _program = program;
        }

        /// <summary>Delivers a stored payload of the given kind; answers the package's status as 047 lists it then.</summary>
        private int Deliver(DataTypes dataType, Action<NotificationPayload> delivery)
        {
            // Resets the test database, so the notification stored next is the only one listed.
            TorveTecAppTests.NewTorveTecDatabase();
            var notification = TorveTecAppTests.StoreNotification(DateTime.UtcNow, (PublishNotificationTypes.Menu, dataType));
            // Hosting by type lets WCF create service instances itself, at the address the program
            // was configured to use for the TorveTec services.
            var host = new ServiceHost(typeof(TorveTec.DistributedServices.ServiceHost.DataPackageService));
            host.AddServiceEndpoint(typeof(Data.IDataPackageService), new BasicHttpBinding(), _program.TorveTecAddress + "DataPackageService");
            var opener = new System.Threading.Thread(host.Open); // Mono's Open leaves a TransactionScope on its thread
            opener.Start();
            opener.Join();
            try
            {
                // The delivery runs while the host is open, so the program can report the
                // payload's outcome; the status lookup below reads what that report stored.
                delivery(notification.NotificationPayloads.Single());
            }
            finally
            {
                host.Close();
            }
            // Single on the package id picks this notification's entry and throws if the program's
            // report never listed it.
            return new DataPackageProcessor(Guid.Empty).GetAppliedUpdates(DateTime.UtcNow.AddDays(-1), null).Single(p => p.PackageId == notification.NotificationId).Status;
        }

        /// <summary>
        /// Posts the operation with an empty device id and parses the body as a JSON array; Parse
        /// throws if the call failed or the answer is not an array.
        /// </summary>
        private JArray Configuration(string operation) => JArray.Parse(_program.Post("ConfigurationService", operation, "{\"deviceId\":\"" + Guid.Empty + "\"}").Body);

        [Fact]
        public void AMenuTheProgramTakesIntoItsCache_IsListedInstalled()
        {
            // An empty array, serialized and compressed by the program's own utility, then
            // Base64-encoded so it fits in a JSON string.
            var menu = Convert.ToBase64String(Renrotec.Common.Utilities.ObjUtils.ConvertToJsonAndCompressNewtonsoft(new object[0]));

            // The payload's id is sent as requestKeyValue, which tells the program which payload
            // to report on; the program must answer 200 with a body of true.
            var status = Deliver(DataTypes.JSON, payload => Assert.Equal((200, "true"),
                _program.Post("ConfigurationService", "SetMenuCache", "{\"requestKeyValue\":\"" + payload.NotificationPayloadId + "\",\"data\":\"" + menu + "\"}")));

            Assert.Equal((int)PublishStatusType.Installed, status);
        }

        [Fact]
        public void AConfigurationDatabaseInTheDatabaseDirectory_BecomesTheProgramsDatabase_AndIsListedInstalled()
        {
            var settings = Configuration("GetServerSystemSettings");
            // DatabaseDirectory is the folder the program picks published databases up from.
            var directory = (string)settings.Single(s => (string)s["Name"] == "DatabaseDirectory")["Value"];
            // DatabaseConnection is combined with the parent of DatabaseDirectory to give the
            // current database's path.
            var current = Path.Combine(Path.GetDirectoryName(directory), (string)settings.Single(s => (string)s["Name"] == "DatabaseConnection")["Value"]);
            // A new Guid in the name keeps repeated runs from colliding with an earlier copy.
            var name = Guid.NewGuid() + "-RENROTEC.calsavo";
            File.Copy(current, Path.Combine(directory, name)); // the site's database, published again

            var status = Deliver(DataTypes.CALSAVO, payload => Assert.Equal((200, "true"), _program.Post("ConfigurationService", "ChangeDatabase",
                "{\"device\":\"" + Guid.Empty + "\",\"info\":{\"FileName\":\"" + name + "\",\"Type\":" + (int)FileType.ConfigDatabase + "},\"notificationPayloadId\":\"" + payload.NotificationPayloadId + "\"}")));

            Assert.Equal((int)PublishStatusType.Installed, status);
            // Afterward the program must list the new file, in DatabaseDirectory, as its
            // configuration database.
            var database = Configuration("GetServerSystemFiles").Single(f => (int)f["Type"] == (int)FileType.ConfigDatabase);
            Assert.Equal((name, directory), ((string)database["FileName"], (string)database["Location"]));
        }
    }
}
