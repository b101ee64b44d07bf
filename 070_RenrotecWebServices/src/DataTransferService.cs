/*
 * Receives a streamed file from a WCF client and writes it into a server directory chosen by the
 * package's data type. Upload gets the path from GetDestinationFile, which accepts only the
 * configuration-database type and refuses names that resolve outside the database directory. It
 * then replaces any existing file by copying the stream in 65000-byte chunks. Any failure is
 * logged and sent back to the caller as a FaultException.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.Utils;
using Renrotec.WebServices.Performance;
using log4net;
using Renrotec.WebServices.WCF;
using System.ServiceModel.Activation;

namespace Renrotec.WebServices
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    [PerformanceCounters("Renrotec.WebServices.DataTransferService", "RENROTEC Data Transfer web service API")]
    public class DataTransferService : IDataTransferService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public void Upload(DataPackage package)
        {
            string destinationFile = null;
            long length = 0;

            try
            {
                destinationFile = GetDestinationFile(package.Description.Type, package.Description.Name);

                Log.DebugFormat("Upload( Type = {0}, Name = {1}, Length = {2} ), Destination = {3}", package.Description.Type, package.Description.Name, package.Description.Length, destinationFile);

                if (File.Exists(destinationFile)) File.Delete(destinationFile);

                Stream input = package.FileByteStream;
                using (FileStream destination = new FileStream(destinationFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    byte[] buffer = new byte[65000];

                    int count = 0;
                    // Read returns 0 only at end of stream, which ends the loop. A read may return
                    // fewer than 65000 bytes, so only count bytes are written and added to the
                    // logged length.
                    while ((count = input.Read(buffer, 0, 65000)) > 0)
                    {
                        destination.Write(buffer, 0, count);
                        length += count;
                    }

                    destination.Close();
                    input.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Every failure reaches the client as a FaultException whose reason is the full
                // exception text, including a rejected name or an unsupported type from
                // GetDestinationFile.
                throw new FaultException(ex.ToString());
            }

            Log.InfoFormat("Upload completed:  Destination = {0}, Length = {1}", destinationFile, length);
        }

        private static string GetDestinationFile(DataType type, string name)
        {
            switch (type)
            {
                case DataType.ConfigDatabase:
                    {
                        string directory = ApplicationSettings.DatabaseDirectory;
                        string destination = Path.Combine(directory, name);

                        string basePath = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
                        // The trailing separator makes the prefix test below match whole directory
                        // names. With base C:\db\, a resolved C:\dbx\a.db fails the test; without
                        // the separator, C:\db would be a prefix of C:\dbx.
                        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                        {
                            basePath += Path.DirectorySeparatorChar;
                        }

                        string fullPath = Path.GetFullPath(destination);
                        // Names such as ..\x.db resolve outside the base directory and are
                        // refused, and so are rooted names, which Path.Combine returns unchanged.
                        // The comparison ignores case.
                        if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new UnauthorizedAccessException("Invalid file name: " + name);
                        }

                        return destination;
                    }
                default:
                    {
                        throw new NotSupportedException("DataType::" + type);
                    }
            }
        }
    }
}
