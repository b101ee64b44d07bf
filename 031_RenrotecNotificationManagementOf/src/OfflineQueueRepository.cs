/*
 * Holds the one persisted copy of the offline notification queue and moves it to and from XML
 * files in the notifications folder. Construction loads the newest readable file for the
 * configured site server, or starts empty. After that, Save writes the whole queue to the next
 * file in a rotating set, guarded by a named mutex and this class's lock. The queue object is
 * static and shared, and its list is handed out by reference to OfflineNotificationTransaction,
 * which changes it and then calls Save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Renrotec.Common;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.NotificationManagement.OfflineQueue
{
	public class OfflineQueueRepository
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private static readonly Lazy<OfflineQueueRepository> SingletonLazy = new Lazy<OfflineQueueRepository>(() => new OfflineQueueRepository());
		private readonly object _threadLock = new object();
		/// <summary>
		/// Static, so Load's null check returns early once it has been filled; null only until Load
		/// finishes.
		/// </summary>
		private static OfflineQueueRepositoryObject _offlineQueueRepositoryObject;
		public static OfflineQueueRepository Instance => SingletonLazy.Value;

		////this is a singleton
		private OfflineQueueRepository()
		{
			Load();
		}

		/// <summary>
		/// Starts at 0 in each run and is not read back from disk; Load picks files by write time,
		/// not by this number.
		/// </summary>
		private static int _nextFileVersionNumber;

		public List<QueuedNotificationRequest> QueuedRequests { get { return _offlineQueueRepositoryObject.QueuedRequests; } }

		public List<QueuedNotificationRequest> GetTopNQueuedRequestsOrderByAscending(int top)
		{
			lock (_threadLock)
			{
				// OrderBy is stable, so requests with equal PositionInQueue keep their list order;
				// ToList copies the list but not the request objects, so changes to them reach the
				// stored queue.
				return _offlineQueueRepositoryObject.QueuedRequests.OrderBy(o => o.PositionInQueue)
					.Take(top).ToList();
			}
		}

		private void Load()
		{
			try
			{
				lock (_threadLock)
				{
                    // If _offlineQueueRepositoryObject is not null, we're done.
                    if (_offlineQueueRepositoryObject != null) return;

                    Guid siteServerId = ApplicationSettings.SiteServerId;
                    string offlineNotificationsPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.NotificationsFolder));

                    // If there is no offline notification folder, start with a new instance.
                    if (siteServerId == Guid.Empty || Directory.Exists(offlineNotificationsPath) == false)
					{
						_offlineQueueRepositoryObject = new OfflineQueueRepositoryObject();
						Log.DebugFormat("Offline Notifications Did Not Rehyrdrate, a new instance was created");
						return;
					}

                    // Sort saved files by lastWriteTime
                    List<KeyValuePair<DateTime, string>> sortedList = new List<KeyValuePair<DateTime, string>>();
					List<string> listOfFiles = new List<string>();
                    // Matches the names Save writes: the site server id, a dot, then a version
                    // number.
                    listOfFiles.AddRange(Directory.EnumerateFiles(offlineNotificationsPath, siteServerId + ".*", SearchOption.TopDirectoryOnly));
                    foreach (var fileInfo in listOfFiles.Select(file => new FileInfo(file)).Where(fileInfo => fileInfo.Exists))
					{
						// Files with the same last write time are all kept.
						sortedList.Add(new KeyValuePair<DateTime, string>(fileInfo.LastWriteTime, fileInfo.FullName));
					}

				    // Newest file first; a file that fails to open or deserialize is logged and
				    // the next older one is tried, so one bad save does not lose the queue.
				    foreach (var kvp in sortedList.OrderByDescending(f => f.Key))
					{
						var filePathName = kvp.Value;
						if (string.IsNullOrWhiteSpace(filePathName)) continue;

						// Opened inside the try; if it cannot be opened the next file is tried.
						FileStream fs = null;
						try
						{
							fs = new FileStream(filePathName, FileMode.Open, FileAccess.Read);
							Log.DebugFormat("Attempting to deserialize from file:  {0}", filePathName);
							OfflineQueueRepositoryObject offlineQueueRepositoryObject = new OfflineQueueRepositoryObject();
							XmlSerializer serializer = new XmlSerializer(offlineQueueRepositoryObject.GetType());
							_offlineQueueRepositoryObject = (OfflineQueueRepositoryObject)serializer.Deserialize(fs);
							if (_offlineQueueRepositoryObject != null)
							{
								Log.DebugFormat("Deserialization complete for file:{0}", filePathName);
								LogQueueStatistics();
								break;
							}
						}
						catch (Exception e)
						{
							Log.ErrorFormat("Error {0} processing offline notification file: {1}.  Continuing to next file.", e.Message, filePathName);
						}
						finally
						{
							fs?.Close();
						}
					}

					// Reached when no file matched or every file failed.
					if ( _offlineQueueRepositoryObject == null )
					{
						_offlineQueueRepositoryObject = new OfflineQueueRepositoryObject();
						Log.DebugFormat("Offline Notifications Did Not Rehyrdrate, a new instance was created");
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception);
				// Rethrown out of the constructor, so the failure surfaces from the Lazy when
				// Instance is read.
				throw;
			}
		}

		/// <summary>
		/// A named mutex is visible to other processes, so writes to the folder are serialized
		/// across processes as well as threads; it is created unowned.
		/// </summary>
		private static readonly Mutex FolderMutex = new Mutex(false, Resource.PaymentFolderMutexName);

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
					string notificationsDirectoryName = GetNotificationsDirectoryName();
					// Cycles from 1 to MaxPaymentVersions: with a maximum of 3, successive saves
					// write versions 1, 2, 3, 1, 2, so the oldest file is overwritten.
					_nextFileVersionNumber = (_nextFileVersionNumber % ApplicationSettings.MaxPaymentVersions) + 1;
					string fileVersionNumber = _nextFileVersionNumber.ToString(CultureInfo.InvariantCulture);
					var offlineQueueRepositoryFilePathName = Path.Combine(notificationsDirectoryName, ApplicationSettings.SiteServerId + "." + fileVersionNumber);

					// Waits up to five minutes; on timeout the save is skipped and only logged,
					// and the change stays in memory until a later Save.
					if (FolderMutex.WaitOne(TimeSpan.FromMinutes(5)))
					{
						try
						{
							Log.DebugFormat("Saving OfflineQueueRepository to file:{0}", offlineQueueRepositoryFilePathName);
							// FileMode.Create truncates an existing file with the same version.
							using (var fs = new FileStream(offlineQueueRepositoryFilePathName, FileMode.Create, FileAccess.Write))
							{
								XmlSerializer x = new XmlSerializer(_offlineQueueRepositoryObject.GetType());
								x.Serialize(fs, _offlineQueueRepositoryObject);
								fs.Flush();
							}
							Log.DebugFormat("Save Complete for file:{0}", offlineQueueRepositoryFilePathName);
							LogQueueStatistics();
						}
						finally
						{
							// Released in finally so a failed serialization does not leave the
							// mutex held against other writers.
							FolderMutex.ReleaseMutex();
						}
					}
					else
					{
						Log.Error("Save() failed to obtain synchronization lock.");
					}
				}
				catch (Exception exception)
				{
					// Errors are logged and not rethrown, so callers carry on with the change held
					// only in memory.
					Log.Error(exception);
				}
			}
		}

		public void PurgeNotification()
		{
			try
			{
				lock (_threadLock)
				{
					if (_offlineQueueRepositoryObject == null) return;

					// Cleared in place so the list reference held by
					// OfflineNotificationTransaction stays valid; Save takes the same lock again,
					// which Monitor allows on this thread.
					_offlineQueueRepositoryObject.QueuedRequests.Clear();
					Save();
				}

			}
			catch (Exception exception)
			{
				Log.Error(exception);
				throw;
			}
		}

		#region private

		private static string GetNotificationsDirectoryName()
		{
            string paymentsDirName = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.NotificationsFolder));
            CreateDirectory(paymentsDirName);
            return paymentsDirName;
		}

		private static void CreateDirectory(string strDirName)
		{
			if (Directory.Exists(strDirName)) return;

			Log.DebugFormat("Creating Directory:  {0}", strDirName);
			Directory.CreateDirectory(strDirName);
		}

		private void LogQueueStatistics()
		{
			if (_offlineQueueRepositoryObject?.QueuedRequests == null) return;
			Log.DebugFormat("OfflineQueue statistics Requests:{0}",
				_offlineQueueRepositoryObject.QueuedRequests.Count);
		}

		#endregion private
	}
}
