/*
 * Loads and saves the offline payment queues as XML files in a payments folder next to the
 * executing assembly, each named for the site server id plus a rotating version number. The lazy
 * Instance loads once: it tries the site's files newest first, keeps the first one that
 * deserializes, and otherwise starts with empty queues. Save rewrites the whole repository into
 * the next version slot, and WriteResponseToIndividualFile writes a single response into an
 * archive folder. Both write only while holding a named system mutex. The request and response
 * lists handed out stay the same instances for the life of the process.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Renrotec.Common;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.PaymentManagement.OfflineQueue
{
    class OfflineQueueRepository
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Lazy<OfflineQueueRepository> SingletonLazy = new Lazy<OfflineQueueRepository>(() => new OfflineQueueRepository());

        public static OfflineQueueRepository Instance { get { return SingletonLazy.Value; } }

        private readonly Object _threadLock = new Object();

        /// <summary>
        /// Set only by Load and never replaced, so Save serializes whatever the two lists hold at
        /// the moment it runs.
        /// </summary>
        private static OfflineQueueRepositoryObject _offlineQueueRepositoryObject;

        /// <summary>
        /// Holds the last version slot written. It starts at 0 in each process, so the first save
        /// after a start writes slot 1, whichever slot was newest before.
        /// </summary>
        private static int _nextFileVersionNumber;

        /// <summary>
        /// A named mutex, so every process that opens the same name waits on the same lock before
        /// writing into the payment folders; it is created unowned.
        /// </summary>
        private static readonly Mutex PaymentFolderMutex = new Mutex(false, Resource.PaymentFolderMutexName);

        /// <summary>
        /// Runs Load on first access to Instance; if Load throws, Lazy&lt;T&gt; caches that
        /// exception and later Instance accesses rethrow it.
        /// </summary>
        private OfflineQueueRepository()
        {
            Load();
        }

        /// <summary>
        /// Returns the live list; OfflineCreditCardTransaction keeps this reference and edits it
        /// directly.
        /// </summary>
        public List<QueuedPaymentRequest> QueuedPaymentRequests
        {
            get
            {
                return _offlineQueueRepositoryObject.QueuedPaymentRequests;
            }
        }

        public List<QueuedPaymentResponse> QueuedPaymentResponses
        {
            get
            {
                return _offlineQueueRepositoryObject.QueuedPaymentResponses;
            }
        }

        /// <summary>
        /// Reads files only when SiteServerId is not empty and the payments folder exists. A
        /// failure on one file is logged and the next file is tried. If no file yields an object,
        /// the queues start empty. Any other exception is logged and rethrown.
        /// </summary>
        private void Load()
        {
            try
            {
                lock (_threadLock)
                {
                    if (_offlineQueueRepositoryObject == null)
                    {
                        var siteServerId = ApplicationSettings.SiteServerId;

                        var paymentsFolder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                            ApplicationSettings.PaymentsFolder));

                        if (siteServerId != Guid.Empty && Directory.Exists(paymentsFolder))
                        {
                            // Keyed by last write time, so the newest save is tried first. Files
                            // with the identical timestamp are all kept.
                            var paymentFiles = new List<KeyValuePair<DateTime, string>>();

                            var files = new List<string>();
                            // Matches the site id followed by a dot and any extension, such as the
                            // numbered files Save writes, in the folder itself only, not in
                            // subfolders.
                            files.AddRange(Directory.EnumerateFiles(paymentsFolder, siteServerId + ".*", SearchOption.TopDirectoryOnly));

                            // Exists drops any file removed between the enumeration and this
                            // check.
                            foreach (var file in files.Select(@file => new FileInfo(@file)).Where(fileInfo => fileInfo.Exists))
                            {
                                paymentFiles.Add(new KeyValuePair<DateTime, string>(file.LastWriteTime, file.FullName));
                            }

                            // Newest first, so if the newest file fails to parse, the loop falls
                            // back to the next older version.
                            foreach (var paymentFile in paymentFiles.OrderByDescending(f => f.Key))
                            {
                                var filename = paymentFile.Value;

                                if (!string.IsNullOrWhiteSpace(filename))
                                {
                                    FileStream readStream = null;

                                    try
                                    {
                                        readStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                                        Log.DebugFormat("Attempting to deserialize from file:  {0}", filename);
                                        var offlineQueueRepositoryObject = new OfflineQueueRepositoryObject();
                                        var xmlDeserializer = new XmlSerializer(offlineQueueRepositoryObject.GetType());

                                        // DTDs are refused and no XmlResolver is set, so the
                                        // reader fetches no external entities or documents.
                                        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                                        using (var xmlReader = XmlReader.Create(readStream, readerSettings))
                                        {
                                            // Assigned straight to the static field. If
                                            // Deserialize throws, the field stays null and the
                                            // catch moves on to the next file.
                                            _offlineQueueRepositoryObject = (OfflineQueueRepositoryObject)xmlDeserializer.Deserialize(xmlReader);
                                        }

                                        if (_offlineQueueRepositoryObject != null)
                                        {
                                            Log.DebugFormat("Deserialization complete for file:{0}", filename);
                                            LogQueueStatistics();
                                            // Stops at the first file that yields an object.
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.ErrorFormat("Error {0} processing offline payments file: {1}.  Continuing to next file.", ex.Message, filename);
                                    }
                                    finally
                                    {
                                        // Closed here because XmlReader.Create leaves a stream it
                                        // was given open by default.
                                        if (readStream != null)
                                        {
                                            readStream.Close();
                                        }
                                    }
                                }
                            }
                        }

                        if (_offlineQueueRepositoryObject != null)
                        {
                            return;
                        }
                        // The repository object's constructor supplies empty lists, so callers
                        // never get a null queue.
                        _offlineQueueRepositoryObject = new OfflineQueueRepositoryObject();
                        Log.DebugFormat("Offline Payments Did Not Rehyrdrate, a new instance was created");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Serializes the whole repository to the next version file. Every call holds the lock
        /// through a one-second pause before writing, so callers such as QueueRequest block for at
        /// least that long. Failures, including a mutex timeout, are only logged and never
        /// rethrown, so the caller gets no sign of whether the write happened.
        /// </summary>
        public void Save()
        {
            Log.Debug("Attempting to save OfflineQueueRepository");
            lock (_threadLock)
            {
                Thread.Sleep(1000);

                if (_offlineQueueRepositoryObject == null)
                {
                    Log.Debug("Save called but _offlineQueueRepositoryObject is null, nothing to do, method will return");
                    return;
                }

                try
                {
                    var fullFilename = GetPaymentsDirectoryName();

                    // Cycles through 1 to MaxPaymentVersions. With a maximum of 3, successive
                    // saves write slots 1, 2, 3, 1, 2 and so on, each time overwriting the oldest
                    // slot. The slot advances even if the write below fails.
                    _nextFileVersionNumber = ((_nextFileVersionNumber % ApplicationSettings.MaxPaymentVersions) + 1);
                    var thisVersionNumber = _nextFileVersionNumber.ToString(CultureInfo.InvariantCulture);
                    // Builds the name as SiteServerId, a dot and the slot number, which matches
                    // the pattern Load searches for.
                    var filename = Path.Combine(fullFilename, (
                                ApplicationSettings.SiteServerId + "." + thisVersionNumber));

                    // Waits up to five minutes for other writers. On timeout the save is skipped
                    // and only an error is logged.
                    if (PaymentFolderMutex.WaitOne(TimeSpan.FromMinutes(5)))
                    {
                        try
                        {
                            Log.DebugFormat("Saving OfflineQueueRepository to file:{0}", filename);
                            // FileMode.Create truncates any existing file in this slot.
                            using (var writeStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                            {
                                var xmlSerializer = new XmlSerializer(_offlineQueueRepositoryObject.GetType());
                                xmlSerializer.Serialize(writeStream, _offlineQueueRepositoryObject);
                                writeStream.Flush();
                            }
                            Log.DebugFormat("Save Complete for file:{0}", filename);
                            LogQueueStatistics();
                        }
                        finally
                        {
                            // Runs only after WaitOne succeeded, since ReleaseMutex throws on a
                            // thread that does not own the mutex.
                            PaymentFolderMutex.ReleaseMutex();
                        }
                    }
                    else
                    {
                        Log.Error("Save() failed to obtain synchronization lock.");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }
        }

        /// <summary>
        /// Writes one response as its own XML file in the archive folder. Unlike Save, it takes no
        /// instance lock and rethrows errors, though a mutex timeout is still only logged.
        /// </summary>
        public void WriteResponseToIndividualFile(QueuedPaymentResponse queuedPaymentResponse)
        {
            Log.DebugFormat("Attempting to archive queuedPaymentResponse originalPaymentId:{0}", queuedPaymentResponse.OriginalPaymentId);
            try
            {
                var fullFilename = GetPaymentsArchiveDirectoryName();
                // Month and day are not zero-padded, so month 3 becomes "3". The name also uses
                // check number, payment number, transaction type and status, so two responses with
                // the same values share one file name and the later one overwrites the earlier.
                var yearMonthDay = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.BusinessDate.Year + "-" +
                    queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.BusinessDate.Month + "-" +
                    queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.BusinessDate.Day;
                var serverCheckNumber = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.CheckNumber.ToString();
                var serverPaymentNumber = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.PaymentNumber.ToString();
                var transactionType = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.TransactionType.ToString();
                var paymentStatus = queuedPaymentResponse.CreditCardPaymentResponse.PaymentInfo.PaymentStatus.ToString();

                var filename = Path.Combine(fullFilename, (
                    yearMonthDay + "-" + serverCheckNumber + "-" + serverPaymentNumber + "-" + transactionType + "-" + paymentStatus + ".xml"));

                if (PaymentFolderMutex.WaitOne(TimeSpan.FromMinutes(5)))
                {
                    try
                    {
                        Log.DebugFormat("Archiving to file:{0}", filename);
                        using (var writeStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
                        {
                            var xmlSerializer = new XmlSerializer(queuedPaymentResponse.GetType());
                            xmlSerializer.Serialize(writeStream, queuedPaymentResponse);
                            writeStream.Flush();
                        }
                        Log.DebugFormat("Archiving Complete for file:{0}", filename);
                    }
                    finally
                    {
                        PaymentFolderMutex.ReleaseMutex();
                    }
                }
                else
                {
                    Log.Error("Archive() failed to obtain synchronization lock.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Resolves the PaymentsFolder setting against the assembly's directory, using the setting
        /// as is if it is rooted (as Path.Combine does), and creates the folder if it is missing.
        /// </summary>
        private static string GetPaymentsDirectoryName()
        {
            var paymentsFolder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.PaymentsFolder));

            CreateDirectory(paymentsFolder);

            return paymentsFolder;
        }

        /// <summary>
        /// Does the same as GetPaymentsDirectoryName for the archive folder setting.
        /// </summary>
        private static string GetPaymentsArchiveDirectoryName()
        {
            var paymentsFolderArchive = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.PaymentsFolderArchive));

            CreateDirectory(paymentsFolderArchive);

            return paymentsFolderArchive;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private static void CreateDirectory(string strDirName)
        {
            if (!Directory.Exists(strDirName))
            {
                Log.DebugFormat("Creating Directory:  {0}", strDirName);
                Directory.CreateDirectory(strDirName);
            }
        }

        /// <summary>
        /// Logs only when the object and both of its lists are present.
        /// </summary>
        private void LogQueueStatistics()
        {
            if (_offlineQueueRepositoryObject != null)
            {
                if (_offlineQueueRepositoryObject.QueuedPaymentRequests != null && _offlineQueueRepositoryObject.QueuedPaymentResponses != null)
                {
                    Log.DebugFormat("OfflineQueue statistics Requests:{0} Responses:{1} ",
                        _offlineQueueRepositoryObject.QueuedPaymentRequests.Count, _offlineQueueRepositoryObject.QueuedPaymentResponses.Count);
                }
            }
        }
    }
}
