using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using Newtonsoft.Json;
using NodaTime;
using Renrotec.SessionManagement;

namespace PersistentData
{
    /// <summary>
    /// Writes the session manager's data to the sessions folder and reads it back on start.
    /// Periodic files take turns over MaxSessionVersions names ({siteServerId}.{n}); the newest
    /// readable one is loaded. End-of-day files are kept apart under the time they were taken.
    /// </summary>
    internal class PersistenceStrategy
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Guid _siteServerId;
        private readonly string _folder;
        private readonly int _maxVersions;
        private int _nextFileVersionNumber;

        public PersistenceStrategy(Guid siteServerId, string folder, int maxVersions)
        {
            _siteServerId = siteServerId;
            _folder = folder;
            _maxVersions = Math.Max(1, maxVersions);
        }

        public bool TryLoad(Guid sessionManagerId, out SessionManager sessionManager)
        {
            sessionManager = null;
            if (!Directory.Exists(_folder))
            {
                return false;
            }

            var files = Enumerable.Range(1, _maxVersions)
                .Select(n => new FileInfo(PeriodicFilePath(n)))
                .Where(f => f.Exists)
                .OrderByDescending(f => f.LastWriteTimeUtc);
            foreach (var file in files)
            {
                try
                {
                    var data = JsonConvert.DeserializeObject<Renrotec.SessionManagement.PersistentData>(File.ReadAllText(file.FullName));
                    if (data == null)
                    {
                        continue;
                    }
                    sessionManager = SessionManager.Load(data);
                    _nextFileVersionNumber = int.Parse(file.Extension.TrimStart('.'), CultureInfo.InvariantCulture);
                    Log.InfoFormat("Session manager {0} loaded from {1}", sessionManagerId, file.FullName);
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to load sessions from {0}", file.FullName), ex);
                }
            }
            return false;
        }

        public void SavePeriodicFile(SessionManager sessionManager)
        {
            _nextFileVersionNumber = (_nextFileVersionNumber % _maxVersions) + 1;
            Save(sessionManager, PeriodicFilePath(_nextFileVersionNumber));
        }

        public void SaveEodFile(SessionManager sessionManager, Instant now)
        {
            Save(sessionManager, Path.Combine(_folder, string.Format(CultureInfo.InvariantCulture, "{0}.eod.{1:yyyyMMddHHmmss}", _siteServerId, now.ToDateTimeUtc())));
        }

        private string PeriodicFilePath(int version)
        {
            return Path.Combine(_folder, string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _siteServerId, version));
        }

        private void Save(SessionManager sessionManager, string path)
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(path, JsonConvert.SerializeObject(sessionManager.Extract()));
            Log.DebugFormat("Sessions saved to {0}", path);
        }
    }
}
