/*
 * Runs a Windows service whose start returns at once, while a background thread keeps trying to
 * get the schedule singleton and open two WCF service hosts. After each failure it waits one
 * second, and it stops trying once both hosts open or a stop is requested. OnStop sets the shared
 * volatile stop flag, stops the singleton, waits up to two seconds for the worker, then closes
 * whichever hosts are set. Exceptions in start and stop are logged rather than rethrown.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceProcess;
using System.Threading;

namespace CyvoFen.Scheduler
{
    public class SchedulerWindowsService : ServiceBase
    {
        public ServiceHost WSserviceHost;
        public ServiceHost HealthService;
        private ScheduleSingleton schedule;
        private readonly log4net.ILog log;
       
        private bool schedulerStarted;
        /// <summary>
        /// Volatile because OnStop writes it on the service-control thread while the worker loop
        /// reads it on its own thread; setting it ends the retry loop after the current attempt
        /// finishes.
        /// </summary>
        private volatile bool stopRequested;
        private Thread workerThread;
        private IContainer components;

        public SchedulerWindowsService()
        {
            log = log4net.LogManager.GetLogger("root");
            InitializeComponent();
        }

        private static void Main()
        {
            // Enables TLS 1.0, 1.1 and 1.2 for outgoing connections made through
            // ServicePointManager in this process, before the service is handed to the runtime.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            Run(new SchedulerWindowsService());
        }

        protected override void OnStart(string[] args)
        {
            log.Info("Starting Service");
            try
            {
                stopRequested = false;
                // Opening the hosts on a separate thread lets OnStart return promptly to the
                // service control manager even while retries continue.
                var threadStart = new ThreadStart(WorkerFunction);
                workerThread = new Thread(threadStart);
                workerThread.Start();
                log.Info("Service Started");
            }
            catch (Exception exception)
            {
                log.Fatal("Try Catch", exception);
            }
        }

        private void WorkerFunction()
        {
            do
            {
                try
                {
                    log.Info("Starting Scheduler Instance");
                    schedule = ScheduleSingleton.Instance();

                    //Close Old Service Host
                    if (WSserviceHost != null)
                    {
                        WSserviceHost.Close();
                    }

                    //Open New Service Host
                    WSserviceHost = new ServiceHost(typeof (CyvoFen.Scheduler.Scheduler));
                    WSserviceHost.Open();
                    
                    //Open New Service Host
                    HealthService = new ServiceHost(typeof(CyvoFen.Scheduler.HealthService));
                    HealthService.Open();
                    
                    // Set only after both hosts opened, so any exception above leaves it false and
                    // the loop tries again after the one-second pause.
                    schedulerStarted = true;
                    log.Info("Scheduler Started");
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    Thread.Sleep(1000);
                }
            } while (!schedulerStarted && !stopRequested);

        }

        protected override void OnStop()
        {
            try
            {
                log.Info("Stopping Scheduler Instance");
                stopRequested = true;
                ScheduleSingleton.Instance().Stop();
                // Waits at most two seconds; if the worker is still inside an attempt, stopping
                // continues and the hosts are closed regardless.
                workerThread.Join(new TimeSpan(0, 0, 0, 2));

                if (HealthService != null)
                {
                    // The health host is closed first, then the scheduler host; each reference is
                    // cleared so a later stop skips it.
                    HealthService.Close();
                    HealthService = null;
                }

                if(WSserviceHost != null)
                {
                    WSserviceHost.Close();
                    WSserviceHost = null;
                }

                log.Info("Service Stopped");
            }
            catch (Exception exception)
            {
                log.Fatal("Try Catch", exception);
            }
        }

        #region Windows Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // SchedulerWindowsService
            //
            ServiceName = "CyvoFenScheduler";
        }

        #endregion Windows Component Designer generated code

    }
}
