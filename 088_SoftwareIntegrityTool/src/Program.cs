/*
 * Checks whether a fixed set of installed program files have changed since they were recorded. The
 * tool does this by storing a salted double MD5 digest of each file in the 64-bit HKLM registry
 * view, then comparing it later. Main reads the arguments first. A password-gated --init then
 * calls Init, which hashes each file and writes the digest to the registry. --verify instead calls
 * Verify, which recomputes each digest and compares it with the stored value. WriteReport then
 * appends the per-file results to a CSV file, and the process exits with 1 if any file failed.
 * Init must have run for a file before Verify can ever report that file as passing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace SoftwareIntegrityTool
{
    internal class Program
    {
        /// <summary>
        /// Each path is both the file that gets hashed and the registry value name under which its
        /// digest is kept. Editing a path therefore needs a fresh --init before verification can
        /// pass for it.
        /// </summary>
        private static readonly List<string> _targetFiles = new List<string>
        {
            @"C:\Program Files\Fabrikam Software\CyvoFen Order Entry\Renrotec.WebServices.exe",
            @"C:\Program Files\Fabrikam Software\CyvoFen Remote\TorveTec.DistributedServices.ServiceHost.exe",
            @"C:\Program Files\Fabrikam Software\CyvoFen Reporting\Renrotec.Reporting.DistributedServices.ServiceHost.exe",
            @"C:\Program Files\Fabrikam Software\CyvoFen Scheduler\CyvoFen.Communications.Scheduler.exe",
            @"C:\Program Files\Fabrikam Software\CyvoFen Software Integrity\SoftwareIntegrityTool.exe"
        };

        /// <summary>
        /// Salt appended to the file hash before it is hashed again
        /// </summary>
        private static byte[] _salt = Encoding.ASCII.GetBytes(@"SALT_PLACEHOLDER");

        /// <summary>
        /// Compared byte-for-byte against the ASCII encoding of the argument that follows --init.
        /// </summary>
        private static byte[] _password = Encoding.ASCII.GetBytes(@"INIT_PASSWORD_PLACEHOLDER");

        /// <summary>
        /// The default CSV destination, which --report replaces for the current run.
        /// </summary>
        private static string _reportFile = @"C:\Program Files\Fabrikam Software\CyvoFen Software Integrity\SoftwareIntegrityReport.csv";

        /// <summary>
        /// None remains when no recognised action flag is given, and the program then exits with 0
        /// without doing anything.
        /// </summary>
        enum Command
        {
            Init,
            Verify,
            None
        }

        static void Main(string[] args)
        {
            Command cmd = Command.None;

            try
            {
                // Unrecognised arguments are skipped silently. The last action flag wins, so "-i
                // pw -v" runs Verify, though the password is still checked when -i is parsed.
                for (int i = 0; i < args.Length; i++)
                {
                    // show help and exit
                    if (args[i] == "--help" || args[i] == "-h")
                    {
                        ShowHelp();
                        Environment.Exit(0);
                    }
                    // process initialize task
                    else if (args[i] == "--init" || args[i] == "-i")
                    {
                        cmd = Command.Init;

                        // Consumes the next argument as the password, so it is not treated as a
                        // flag on the next pass.
                        i++;

                        // check if the password is provided
                        if (i >= args.Length)
                        {
                            Console.WriteLine("Password required");
                            Environment.Exit(1);
                        }

                        // check password
                        if (!_password.SequenceEqual(Encoding.ASCII.GetBytes(args[i])))
                        {
                            Console.WriteLine("Invalid password");
                            Environment.Exit(1);
                        }
                    }
                    // process verification task
                    else if (args[i] == "--verify" || args[i] == "-v")
                    {
                        cmd = Command.Verify;
                    }
                    // process report file parameter
                    else if (args[i] == "--report" || args[i] == "-r")
                    {
                        // If -r is the last argument, args[i] goes out of range. The catch below
                        // then prints help and exits with 1.
                        i++;
                        _reportFile = args[i];
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error parsing args, {ex}");
                ShowHelp();
                Environment.Exit(1);
            }

            switch (cmd)
            {
                case Command.Init:
                    Init(_targetFiles);
                    break;
                case Command.Verify:
                    var status = Verify(_targetFiles);
                    WriteReport(status);
                    // Any entry left false, whether from a missing file, a missing registry value
                    // or a mismatch, makes the exit code 1. The report has already been written at
                    // this point.
                    if ((from item in status
                             where item.Value == false
                             select item).ToList().Count > 0)
                    {
                        Environment.Exit(1);
                    }
                    break;
                case Command.None:
                    break;
            }

            Environment.Exit(0);
        }

        /// <summary>
        /// Initialize a checksum+salt for particular files, and store the result in registry
        /// </summary>
        /// <param name="targetFiles">file/files to be initialized</param>
        static void Init(List<string> targetFiles)
        {
            // Each file is handled on its own. A missing file or an exception is printed and
            // skipped, so the remaining files are still initialised.
            foreach (var file in targetFiles)
            {
                try
                {
                    Console.WriteLine($"Initializing integrity for file, {file}");

                    if (!File.Exists(file))
                    {
                        Console.WriteLine($"File does not exist, {file}");
                        continue;
                    }

                    byte[] checksum = CalculateMD5SumWithSalt(file);
                    // This key path must match the one in Verify, because the two methods meet
                    // only through this registry location.
                    WriteToRegistry(@"SOFTWARE\Fabrikam Software\CyvoFen Order Entry\Integrity",
                                    file,
                                    checksum);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Failed to process file, {file}. Error:{ex.Message}");
                }
            }
        }

        /// <summary>
        /// Verify the software integrity for a particular file by
        /// re-compute the checksum+salt value of the file and compare
        /// it against the previous value in the registry
        /// </summary>
        /// <param name="targetFiles">file/files that will be verified</param>
        static Dictionary<string, bool> Verify(List<string> targetFiles)
        {
            // Keyed by file path, with one entry for every target, whether that file passes or
            // fails.
            var status = new Dictionary<string, bool>();

            foreach (var file in targetFiles)
            {
                try
                {
                    // by default the software integrity is FALSE
                    status[file] = false;

                    if (!File.Exists(file))
                    {
                        Console.WriteLine($"File does not exist, {file}");
                        continue;
                    }

                    byte[] checksum = CalculateMD5SumWithSalt(file);
                    // Throws if the subkey or the value is missing. That is caught below, so a
                    // file that was never initialised counts as failing.
                    byte[] crc = ReadFromRegistry(@"SOFTWARE\Fabrikam Software\CyvoFen Order Entry\Integrity",
                                                                 file);

                    // The length test short-circuits the comparison. SequenceEqual alone would
                    // also return false when the lengths differ.
                    if (checksum.Length != crc.Length ||
                        !checksum.SequenceEqual(crc))
                    {
                        Console.WriteLine($"Checksum mismatch for file, {file}");
                        status[file] = false;
                        continue;
                    }

                    Console.WriteLine($"Integrity check for file, {file} passed");
                    status[file] = true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Failed to verify integrity of file, {file}. Error:{ex.Message}");
                    status[file] = false;
                }
            }

            return status;
        }


        /// <summary>
        /// Calculate the MD5 hash of a file + appended by a salt
        /// </summary>
        /// <param name="file">file path to be calculated</param>
        /// <returns>return the hash value as an array of bytes</returns>
        static byte[] CalculateMD5SumWithSalt(string file)
        {
            byte[] result = null;

            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(file))
            {
                // The first hash turns the file into 16 bytes. The salt is appended to it, so with
                // a salt of N bytes the second hash input is 16+N bytes. That second hash again
                // yields 16 bytes, and this is what gets stored or compared.
                var data = new List<byte>(md5.ComputeHash(stream));
                data.AddRange(_salt);

                result = md5.ComputeHash(data.ToArray());
            }

            if (result == null)
            {
                throw new Exception($"Failed to compute hash for file, {file}");
            }

            return result;
        }

        /// <summary>
        /// Write value to registry key
        /// </summary>
        /// <param name="keyPath">registry key path</param>
        /// <param name="keyName">registry key name</param>
        /// <param name="value">value that will be stored, data type is byte array</param>
        static void WriteToRegistry(string keyPath, string keyName, byte[] value)
        {
            // Opens the 64-bit view explicitly, so the same key is used whether the process runs
            // as 32-bit or 64-bit.
            using (var rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                                                    RegistryView.Registry64))
            {
                // Creates the subkey if it is absent and opens it writable. SetValue with a byte
                // array stores a binary value, replacing any earlier digest for the same path.
                using (var sk = rk.CreateSubKey(keyPath, true))
                {
                    if (sk == null)
                    {
                        throw new Exception($"Failed to create registry subkey {keyPath}");
                    }

                    sk.SetValue(keyName, value);
                }
            }
        }

        /// <summary>
        /// Read value from registry key
        /// </summary>
        /// <param name="keyPath">registry key path</param>
        /// <param name="keyName">registry key name</param>
        /// <returns>return the value of registry key</returns>
        static byte[] ReadFromRegistry(string keyPath, string keyName)
        {
            using (var rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                                                    RegistryView.Registry64))
            {
                // Opens the key read-only, without creating it, so a key that was never
                // initialised leads to the exception below.
                using (var sk = rk.OpenSubKey(keyPath))
                {
                    if (sk == null)
                    {
                        throw new Exception($"Failed to open registry subkey {keyPath}");
                    }

                    // The cast assumes the value is binary, as WriteToRegistry stores it. A value
                    // of another type would throw an InvalidCastException here.
                    byte[] value = (byte[])sk.GetValue(keyName);

                    if (value == null)
                    {
                        throw new Exception($"Failed to get value from key {keyName} in path {keyPath}");
                    }

                    return value;
                }
            }
        }

        /// <summary>
        /// Write verification result into a report file
        /// </summary>
        /// <param name="status">status expected to be written into a file</param>
        static void WriteReport(Dictionary<string, bool> status)
        {
            // prepare file, create header if it does not exist
            if (!File.Exists(_reportFile))
            {
                // Creates the folder chain so that a custom --report path in a new directory
                // works.
                Directory.CreateDirectory(new FileInfo(_reportFile).DirectoryName);

                // The header is written only when the file is new. Later runs append rows beneath
                // the existing header.
                using (var fs = new FileStream(_reportFile, FileMode.OpenOrCreate))
                {
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.WriteLine("Time,File,Status");
                    }
                }
            }

            // capture time
            var timeStamp = DateTime.Now;

            // write the entire lines
            using (var fs = new FileStream(_reportFile, FileMode.Append))
            {
                using (var sw = new StreamWriter(fs))
                {
                    foreach (var item in status)
                    {
                        // The bool is written as True or False, and the time uses the current
                        // culture's default format.
                        sw.WriteLine($"{timeStamp},{item.Key},{item.Value}");
                    }
                }
            }
        }

        static void ShowHelp()
        {
            // Shows the current _reportFile as the default. A --report given before -h therefore
            // appears here in place of the built-in path.
            Console.WriteLine($"Usage: {AppDomain.CurrentDomain.FriendlyName} [OPTIONS]");
            Console.WriteLine();
            Console.WriteLine("  Software Integrity Tool");
            Console.WriteLine();
            Console.WriteLine("Options:");
            Console.WriteLine("  --init,-i [PASSWORD]  Initialize the software integrity values. Must provide the password to perform this action.");
            Console.WriteLine("  --verify,-v           Verify the software integrity");
            Console.WriteLine("  --report,-r [PATH]    Specify report file path");
            Console.WriteLine($"       default: {_reportFile}");
        }
    }
}
