/*
 * Persists a list of user ids as XML files in the time-clock folder beside the executing assembly,
 * through one lazily created singleton per process. The constructor's Load deserializes the most
 * recently written file named after the site server id with any extension, and falls back to an
 * empty object. Save rotates through numbered extensions from 1 to MaxTimeClockFileVersions, so
 * older versions remain as fallbacks. A lock serializes Load and Save within the process, and a
 * named Mutex guards writes across processes that use the same name. UserIds returns the live
 * list, so changes made through it are what Save writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.TimeClockManagement.Overrides
{
    /// <summary>
    /// XmlSerializer needs the public field and the parameterless constructor; the constructor's
    /// empty list keeps UserIds non-null when a file has no entries.
    /// </summary>
    [Serializable]
    public class OverrideRepositoryObject
    {
        [System.Runtime.Serialization.DataMember]
        public List<Guid> UserIds;

        public OverrideRepositoryObject()
        {
            UserIds = new List<Guid>();
        }
    }     

    public class OverrideRepository
    {
        /// <summary>
        /// Lazy's default thread-safe mode builds one instance, so Load runs once per process.
        /// </summary>
        public static OverrideRepository Instance { get { return SingletonLazy.Value; } }
        private readonly object _threadLock = new object();

        private OverrideRepository()
        {
            Load();
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Lazy<OverrideRepository> SingletonLazy =
            new Lazy<OverrideRepository>(() => new OverrideRepository());
        
        /// <summary>
        /// The next version number starts at 0 in each process, so the first Save writes extension
        /// 1 whichever file was loaded.
        /// </summary>
        private static OverrideRepositoryObject _overrideRepositoryObject;
        private static int _nextFileVersionNumber;
        /// <summary>
        /// A named Mutex is shared by name across processes on the machine, which lets them
        /// coordinate writes to the folder.
        /// </summary>
        private static readonly Mutex TimeClockFolderMutex = new Mutex(false, Renrotec.Common.Resource.TimeCardsFolderMutexName);

        public List<Guid> UserIds
        {
            get { return _overrideRepositoryObject.UserIds; }
        }

        private void Load()
        {
            try
            {
                lock (_threadLock)
                {
                    // The null check makes Load do nothing once an object has been loaded or
                    // created.
                    if (_overrideRepositoryObject == null)
                    {
                        var managerServer = ApplicationSettings.SiteServerId;
                        // Load needs both a non-empty site server id and an existing folder;
                        // otherwise it goes straight to the empty-object fallback.
                        var directoryPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.TimeClockFolder));
                        // Returns whatever file, one may exist or none may exist
                        if (managerServer != Guid.Empty && Directory.Exists(directoryPath))
                        {
                            // https://msdn.microsoft.com/en-us/library/f7fa6hy4.aspx
                            // * wildcard is allowed in final file extension.
                            List<KeyValuePair<DateTime, string>> lstFilesOrderedByDate = new List<KeyValuePair<DateTime, string>>();

                            List<string> lstDirectoryEntries = new List<string>();

                            lstDirectoryEntries.AddRange(Directory.EnumerateFiles(directoryPath, $"{managerServer}.*", SearchOption.TopDirectoryOnly));


                            // The Exists filter drops entries removed between enumeration and this
                            // check.
                            foreach (FileInfo fileInfo in (from file in lstDirectoryEntries select new FileInfo(file)).Where(fileInfo => fileInfo.Exists))
                            {
                                lstFilesOrderedByDate.Add(new KeyValuePair<DateTime, string>(fileInfo.LastWriteTime, fileInfo.FullName));
                            }

                            // Load the most recent version of timeclock file
                            foreach (KeyValuePair<DateTime, string> file in lstFilesOrderedByDate.OrderByDescending(f => f.Key))
                            {
                                string filePath = file.Value;                                
                                if (!string.IsNullOrWhiteSpace(filePath))
                                {                                    
                                    // Files are tried newest first; a file that fails to open or
                                    // deserialize is logged and the next older one is tried.
                                    FileStream fs = null;
                                    try
                                    {
                                        fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                                        Log.DebugFormat("Attempting to deserialize from file:  {0}", filePath);
                                        // deserialize.
                                        OverrideRepositoryObject objOverrideRepositoryObject = new OverrideRepositoryObject();
                                        XmlSerializer xs = new XmlSerializer(objOverrideRepositoryObject.GetType());
                                        // An empty or malformed file makes Deserialize throw,
                                        // which the catch below turns into a move to the next
                                        // file.
                                        _overrideRepositoryObject = (OverrideRepositoryObject)xs.Deserialize(fs);
                                        // if it started to deserialize, then it must not be empty.
                                        if (_overrideRepositoryObject != null)
                                        {
                                            Log.DebugFormat("Deserialization complete for file:{0}", filePath);
                                            LogQueueStatistics();
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.ErrorFormat("Error {0} processing timeclock overrides file: {1}.  Continuing to next file.", ex.Message, filePath);
                                    }
                                    finally { fs?.Close(); }                                    
                                }
                            }
                        }

                        // Reached when no file exists or none could be read, so UserIds is always
                        // backed by an object after Load.
                        if (_overrideRepositoryObject == null)
                        {
                            _overrideRepositoryObject = new OverrideRepositoryObject();
                            Log.DebugFormat("Timeclock overrides file Did Not Rehyrdrate, a new instance was created");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception leaves the constructor and so leaves Instance; with the default
                // Lazy mode the same exception is rethrown on later reads.
                Log.Error(e);
                throw;
            }
        }

        public void Save()
        {
            Log.Debug("Attempting to save OverrideRepository");
            lock (_threadLock)
            {
                // Every Save blocks its caller, and any other Save waiting on the lock, for at
                // least one second.
                System.Threading.Thread.Sleep(1000);

                if (_overrideRepositoryObject == null)
                {
                    Log.Debug("Save called but _overrideRepositoryObject is null, nothing to do, method will return");
                    return;
                }

                try
                {
                    string directoryPath = GetTimeClockDirectoryName();

                    // Save timeclock overrides using the extension of the file version. 
                    // the max number of file versions is specified in application settings.

                    _nextFileVersionNumber = (_nextFileVersionNumber % ApplicationSettings.MaxTimeClockFileVersions) + 1;
                    string fileVersion = _nextFileVersionNumber.ToString(CultureInfo.InvariantCulture);
                    string path = Path.Combine(directoryPath, $"{ApplicationSettings.SiteServerId}.{fileVersion}");

                    // Signal that we are getting ready to write to folder that will hold local copy
                    if (TimeClockFolderMutex.WaitOne(TimeSpan.FromMinutes(5)))
                    {
                        try
                        {
                            Log.DebugFormat("Saving OverrideRepository to file:{0}", path);                                                        

                            // Serialize to file
                            using (FileStream objStreamWrite = new FileStream(path, FileMode.Create, FileAccess.Write))
                            {
                                XmlSerializer xs = new XmlSerializer(_overrideRepositoryObject.GetType());                                
                                xs.Serialize(objStreamWrite, _overrideRepositoryObject);                                
                                objStreamWrite.Flush();
                            }
                            
                            Log.DebugFormat("Save Complete for file:{0}", path);
                            LogQueueStatistics();
                        }
                        finally
                        {
                            // Released only on the path where WaitOne succeeded, as a Mutex must
                            // be released by the thread that owns it.
                            TimeClockFolderMutex.ReleaseMutex();
                        }
                    }
                    else
                    {
                        Log.Error($"Save() failed to obtain synchronization lock.");
                    }
                }

                catch (Exception e)
                {
                    // Save reports failures only through the log and does not rethrow.
                    Log.Error(e);
                }


            }
        }


        /// <summary>
        /// Unlike Load, which skips a missing folder, this creates the folder before returning its
        /// path.
        /// </summary>
        private static string GetTimeClockDirectoryName()
        {
            string path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.TimeClockFolder));

            // Make sure base directory exists
            CreateDirectory(path);
            return path;
        }

        private static void CreateDirectory(string strDirName)
        {
            if (!Directory.Exists(strDirName))
            {
                Log.DebugFormat("Creating Directory:  {0}", strDirName);
                Directory.CreateDirectory(strDirName);
            }
        }

        private void LogQueueStatistics()
        {
            if (_overrideRepositoryObject?.UserIds != null)
            {
                Log.DebugFormat("Override statistics UserId Count:{0} ", _overrideRepositoryObject.UserIds.Count);
            }
        }
    }

}
