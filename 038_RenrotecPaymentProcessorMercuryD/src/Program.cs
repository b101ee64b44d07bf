/*
 * Runs as a child process that handles a single payment request. It opens the two anonymous pipe
 * handles given on the command line, reads a BSON-encoded DsiRequest from the inbound pipe, and
 * routes it by control type to a PDCX or EMVX wrapper. It then writes the BSON-encoded DsiResponse
 * to the outbound pipe and exits. Any failure is logged with the process id and then rethrown.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Diagnostics;
using System.IO.Pipes;
using System.Linq;

namespace Renrotec.PaymentProcessor.MercuryDSI
{
    class Program
    {
        private static readonly ILog Log = LogManager.GetLogger("MercuryPDCX");

        public static void Main(string[] args)
        {
            // Both pipe handle strings are required; with fewer, usage is printed and the program
            // returns without opening any pipe.
            if (args.Length < 2)
            {
                ShowUsage();
                return;
            }

            try
            {
                // Stores the process id in log4net's global context as the pid property, which log
                // layouts can reference.
                log4net.GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
                var toChildHandle = args[0];
                var toParentHandle = args[1];

                Log.DebugFormat("Process started for {0}, {1}", toChildHandle, toParentHandle);

                // args[0] is the handle the parent writes the request to, and args[1] is the
                // handle the response goes back on.
                using (AnonymousPipeClientStream pipeIn =
                    new AnonymousPipeClientStream(PipeDirection.In, toChildHandle))
                {
                    using (AnonymousPipeClientStream pipeOut =
                        new AnonymousPipeClientStream(PipeDirection.Out, toParentHandle))
                    {
                        using (BsonReader reader = new BsonReader(pipeIn))
                        using (BsonWriter writer = new BsonWriter(pipeOut))
                        {
                            JsonSerializer jsonSerializer = new JsonSerializer();

                            Log.DebugFormat("Deserializing request");
                            // Only one request is read per process run.
                            var request = jsonSerializer.Deserialize<DsiRequest>(reader);

                            Log.DebugFormat("Processing request");
                            var resp = ProcessRequest(request);

                            // The response is written inside the using blocks, before the writer
                            // and pipes are disposed.
                            jsonSerializer.Serialize(writer, resp);                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log4net.GlobalContext.Properties["pid"] = Process.GetCurrentProcess().Id;
                Log.Fatal(ex);
                // Rethrowing means the process ends with an unhandled exception instead of exiting
                // normally, and no response is written.
                throw;
            }
        }

        /// <summary>
        /// A new control wrapper is created for each request. Any control type other than dsiEMVX,
        /// including values outside the enum, goes to PDCX.
        /// </summary>
        private static DsiResponse ProcessRequest(DsiRequest request)
        {
            if (request.DatacapControlType == DatacapControlTypeEnum.dsiPDCX)
            {
                var processor = new PdcxProcessor();
                return processor.ProcessCreditTransaction(request);
            }
            else if (request.DatacapControlType == DatacapControlTypeEnum.dsiEMVX)
            {
                var processor = new EmvxProcessor();
                return processor.ProcessCreditTransaction(request);
            }
            else
            {
                var processor = new PdcxProcessor();
                return processor.ProcessCreditTransaction(request);
            }
        }


        private static void ShowUsage()
        {
            Console.WriteLine("2 ARGUMENTS REQUIRED");
            Console.WriteLine();
            Console.WriteLine("USAGE: Renrotec.PaymentProcessor.MercuryDSI.exe <toChildHandle> <toParentHandle>");
            Console.WriteLine();
            Console.WriteLine("toChildHandle     -- Anonymous pipe handle for receiving data from NSOE");
            Console.WriteLine("toParentHandle    -- Anonymous pipe handle for sending data to NSOE");

        }
    }
}
