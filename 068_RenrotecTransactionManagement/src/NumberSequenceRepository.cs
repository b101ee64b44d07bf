/*
 * Keeps one number sequence per range as an XML file in a directory, by default the data cache
 * directory, so counters outlast a restart. Retrieve and Save take a single lock shared by every
 * instance in the process. A missing or unreadable file comes back as null, and a write goes to a
 * side file that is then moved into place.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Renrotec.Common.Utils;
using log4net;

namespace Renrotec.TransactionManagement
{
    /// <summary>
    /// Keeps each range's sequence in its own file in the data cache directory, so the counters
    /// carry on after a restart.
    /// </summary>
    public class NumberSequenceRepository
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so two repositories for the same directory still never read and write a file at
        /// once.
        /// </summary>
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Built once and reused. It writes NumberSequence's public settable properties and needs
        /// its parameterless constructor.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(NumberSequence));

        private readonly string _directory;

        public NumberSequenceRepository() : this(ApplicationSettings.DataCacheDirectory)
        {
        }

        public NumberSequenceRepository(string directory)
        {
            _directory = directory;
        }

        public NumberSequence Retrieve(NumberSequenceRange range)
        {
            string path = GetPath(range);
            lock (SyncRoot)
            {
                // No file yet means no stored counter. The caller gets null and has to start a
                // sequence itself.
                if (!File.Exists(path))
                {
                    return null;
                }
                try
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        return (NumberSequence)Serializer.Deserialize(stream);
                    }
                }
                catch (Exception ex)
                {
                    // A damaged or half-written file is logged and treated like a missing one
                    // rather than thrown to the caller.
                    Log.ErrorFormat("Unable to read number sequence file {0}: {1}", path, ex.Message);
                    return null;
                }
            }
        }

        public void Save(NumberSequenceRange range, NumberSequence sequence)
        {
            string path = GetPath(range);
            string tempPath = path + ".tmp";
            lock (SyncRoot)
            {
                // Does nothing when the directory already exists.
                Directory.CreateDirectory(_directory);
                using (var stream = new FileStream(tempPath, FileMode.Create, FileAccess.Write))
                {
                    Serializer.Serialize(stream, sequence);
                    stream.Flush();
                }
                // Written aside and then moved over the old file, so a crash mid-write keeps the
                // previous counter.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(tempPath, path);
            }
        }

        private string GetPath(NumberSequenceRange range)
        {
            // One file per range, named from the range's string form: a range that prints as Sales
            // maps to NumberSequence.Sales.xml.
            return Path.Combine(_directory, "NumberSequence." + range + ".xml");
        }
    }
}
