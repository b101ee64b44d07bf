using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using Renrotec.PrintEngine.HTMLReport;
using Renrotec.PrintEngine.HTMLReport.Receipts;
using log4net;
using Unity;
using CyvoFen.Core.DTO.Data;
using CyvoFen.Core.Localization;

namespace CyvoFen.OrderEntry.PrinterManagement
{
    /// <summary>
    /// Print Manager
    /// </summary>
    public class PrintManager : IPrintManager
    {
        private readonly IPrintServer _printServer;
        protected static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Maps the first printer of a job to the last destination text reported for it, so
        /// listeners hear of a redirect once and not on every job.
        /// </summary>
        private Dictionary<string, string> printerDestinations = new Dictionary<string, string>();

        /// <summary>
        /// Occurs when [print failover].
        /// </summary>
        public event PrinterFailoverHandler PrintFailover;

        /// <summary>
        /// Prevent multiple threads from attempting to print to the same printer at once
        /// </summary>
        private object queueLock = new object();
        /// <summary>
        /// Held for the whole copy loop so two jobs never print at once through this manager and
        /// never overwrite each other's CurrentPrinterName.
        /// </summary>
        private object printLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintManager" /> class.
        /// </summary>
        public PrintManager() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintManager" /> class.
        /// </summary>
        /// <param name="printServer">The print server.</param>
        internal PrintManager(IPrintServer printServer)
        {
            _printServer = printServer;
        }

        /// <summary>
        /// Prints the document and returns a flag which reflects whether we were successful or not
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="copies">The copies.</param>
        /// <returns>System.Boolean.</returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool PrintDocument(IPrintable document, int copies = 1)
        {
            // Details are gathered before the route check so that even the no-route failure can
            // log the check number and item list.
            var documentDetails = GetPrintDocumentDetails(document);

            // No printers throws. One printer is printed directly with no status check and no
            // failover. Two or more go through the failover loop.
            if (document.DestinationPrinterNames.Count == 0)
            {
                var message = $"Check:{documentDetails.CheckNumber} PRINT FAILURE - PRINT JOB HAS NO ROUTE ";
                Log.Warn($"{message}" + $"Cannot print {documentDetails.OutputType}. No configured printers for this job. MetaData= {documentDetails.MetaData}");
                throw new Exception($"Check:{documentDetails.CheckNumber} PRINT FAILURE - PRINT JOB HAS NO ROUTE "
                    + $"Cannot print {documentDetails.OutputType}. No configured printers for this job.");
            }
            else if (document.DestinationPrinterNames.Count == 1)
            {
                Log.DebugFormat("Check:{0} Attempting to print {1}. Print job has no failover printers and will try the following printer only: [{2}]", documentDetails.CheckNumber, documentDetails.OutputType, document.DestinationPrinterNames[0]);
                return PrintDocumentWithoutFailover(document, copies, documentDetails);
            }
            Log.DebugFormat("Check:{0} Attempting to print {1} to {2}. Print failover is configured to use the following [{3}]", documentDetails.CheckNumber, documentDetails.OutputType, document.DestinationPrinterNames[0], string.Join(", ", document.DestinationPrinterNames));
            return PrintDocumentWithFailover(document, copies, documentDetails);
        }

        /// <summary>
        /// Takes in a printable document and attempts to print it (and subsequent copies)
        /// to the printer designated in the document.  It iterates through a list of printer names
        /// and tries to print to the printer NOT currently spooling until successful. The last printer
        /// will always be the backup in that if we've reached the end of the print queue list we print to it
        /// regardless of status.
        /// </summary>
        /// <param name="document">An object of type IPrintable</param>
        /// <param name="copies">The copies.</param>
        /// <param name="details">The details.</param>
        /// <returns><c>true</c> if printed, <c>false</c> otherwise.</returns>
        private bool PrintDocumentWithFailover(IPrintable document, int copies, PrintDocumentDetails details)
        {
            // After the loop, when a printer accepted the job, i is the index of that printer.
            var i = 0;
            var success = false;
            var status = PrintStatus.Normal;
            string actualPrinterName;
            using (var printServer = UnityConfiguration.Container.Resolve<IPrintServer>())
            {
                while (i < document.DestinationPrinterNames.Count)
                {
                    //  Attempt to send queue to the intended print queue.
                    var printerName = document.DestinationPrinterNames[i];
                    Log.DebugFormat("Check:{2} Print Attempt {0} will try printing to [{1}]", i + 1, printerName, details.CheckNumber);
                    try
                    {
                        // Validation throws InvalidPrinterException (not installed or no queue) or
                        // OperationCanceledException (queue reports errors). Both move the job on
                        // to the next printer.
                        ValidatePrinterQueue(printServer, printerName, details);
                        // If printing fails after some copies were sent, the next printer still
                        // receives the full copy count.
                        PrintDocument(document, printerName, copies);
                        success = true;
                        break; //  we've successfully queued the print job - GET OUT!
                    }
                    catch (OperationCanceledException e)
                    {
                        // A status rejection logs only the message. Any other exception is logged
                        // in full at the next catch.
                        Log.WarnFormat("Check:{2} Printer reported error. Unable to queue {3} to [{0}]. Will try to find another print queue. Error: {1}", printerName, e.Message, details.CheckNumber, details.OutputType);
                        i++;
                        continue;
                    }
                    catch (Exception e)
                    {
                        Log.WarnFormat("Check:{2} Printer reported error. Unable to queue {3} to [{0}]. Will try to find another print queue. Error: {1}", printerName, e, details.CheckNumber, details.OutputType);
                        i++;
                        continue;
                    }
                }

                if (success)
                {
                    // Index above zero means a fallback printer took the job.
                    if (i > 0)
                    {
                        Log.Debug($"Check:{details.CheckNumber} Print SUCCESS:  {details.OutputType} "
                            + $"was redirected " 
                            + $"to {document.DestinationPrinterNames[i]} and was successfully sent to "
                            + $"the Windows Print Queue metaData={details.MetaData}");
                        status = PrintStatus.Redirected;
                    }
                    else
                    {
                        Log.Debug($"Check:{details.CheckNumber} Print SUCCESS: {details.OutputType} "
                            + $"to {document.DestinationPrinterNames[i]} was successfully sent to "
                            + $"the Windows Print Queue metaData={details.MetaData}");
                    }

                    // With printers [A, B] and i = 1 this gives "<REDIRECTED_TO> B <FROM> A".
                    actualPrinterName = string.Format("{0} {1}", i == 0 ? "" : PrintResource.REDIRECTED_TO, document.DestinationPrinterNames[i]) + (i == 0 ? "" : " " + PrintResource.FROM + " " + document.DestinationPrinterNames[0]);
                    actualPrinterName = actualPrinterName.Trim(); // in case the value is 0, it can have a white space at the end
                }
                else
                {
                    // Every printer failed validation or printing. The job is then forced onto the
                    // first printer in the list, not the last, whatever its state.
                    try
                    {
                        //  All our attempts have failed.
                        //  We will attempt last ditch effort of trying to send the print job to 
                        //  the intended print queue regardless of its status - it may clear up.
                        var errorDescription = string.Empty;
                        try
                        {
                            //  This will throw an error if print spool service cannot be reached.
                            var lastQueueState = printServer.GetPrintQueue(document.DestinationPrinterNames[0], details);
                            // The error text only decides whether listeners see Queued or Normal.
                            // If the state cannot be read it stays empty, so a forced print is
                            // reported as Normal.
                            errorDescription = GetPrinterErrors(lastQueueState);
                        }
                        catch (Exception e)
                        {
                            Log.Warn($"Check:{details.CheckNumber} Unable to get queue or a queue errors for "
                                + $"[{document.DestinationPrinterNames[0]}] {details.OutputType} . ");
                            Log.Error(e);
                            //  Either the queue is not visible to the user or the spooler service is down.
                            //  We'll try to print - if we fail we could be out of luck.
                        }
                        Log.Debug($"Check:{details.CheckNumber} We will attempt to send {details.OutputType} "
                               + $"to [{document.DestinationPrinterNames[0]}] print queue as our last resort.");

                        // Any exception here is logged as a lost job and rethrown, so no
                        // destination update or event happens.
                        PrintDocument(document, document.DestinationPrinterNames[0], copies);

                        if (!string.IsNullOrEmpty(errorDescription))
                        {
                            Log.Debug($"Check:{details.CheckNumber} Print SUCCESS with caveat, the print queue is reporting errors, "
                                + $"however we've successfully queued the document for {details.OutputType} "
                                + $"to {document.DestinationPrinterNames[0]} print queue, metaData={details.MetaData}");
                            actualPrinterName = $"{string.Format(PrintResource.PRINTER_MESSAGE_TITLE, document.DestinationPrinterNames[0])}"
                                + $" {PrintResource.QUEUED.ToLower()}. {errorDescription}";
                            status = PrintStatus.Queued;
                        }
                        else
                        {
                            Log.Debug($"Check:{details.CheckNumber} Print SUCCESS: {details.OutputType} "
                                + $"to {document.DestinationPrinterNames[0]} was successfully sent to "
                                + $"the Windows Print Queue metaData={details.MetaData}");
                            actualPrinterName = document.DestinationPrinterNames[0];
                            status = PrintStatus.Normal;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Warn($"Check:{details.CheckNumber} PRINT FAILURE - PRINT JOB LOST for {details.OutputType}, metaData={details.MetaData}. "
                            + $"Unable to communicate with Windows Print Queue:{document.DestinationPrinterNames[0]}.");
                        Log.Error(e);
                        // Rethrown with its original stack so the caller sees the spooler failure
                        // itself.
                        throw;
                    }
                }
            }
            // The key is always the first printer, the one the job was meant for, whichever
            // printer printed it.
            UpdatePrinterDestination(document.DestinationPrinterNames[0], actualPrinterName, status);
            // Still false after a forced print to the first printer, even when that print call
            // returned normally.
            return success;
        }

        /// <summary>
        /// Prints the document without failover.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="copies">The copies.</param>
        /// <param name="details">The details.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        /// <exception cref="System.Exception">
        /// </exception>
        public bool PrintDocumentWithoutFailover(IPrintable document, int copies, PrintDocumentDetails details)
        {
            // Assumes at least one name. There is no queue validation, destination tracking or
            // failover event on this path, and every failure is rethrown.
            var destinationPrinterName = document.DestinationPrinterNames[0];
            try
            {
                PrintDocument(document, destinationPrinterName, copies);
                Log.Debug($"Check:{details.CheckNumber} Print SUCCESS:  {details.OutputType} "
                    + $"to {destinationPrinterName} was successfully sent to "
                    + $"the Windows Print Queue metaData={details.MetaData}");
                return true;
            }
            catch (OperationCanceledException e)
            {
                Log.Warn($"Check:{details.CheckNumber} PRINT FAILURE - PRINT JOB LOST for {details.OutputType}, metaData={details.MetaData}. "
                    + $"Unable to communicate with Windows Print Queue:{destinationPrinterName}.");
                Log.Error(e);
                throw;
            }
            catch (Exception e)
            {
                Log.Warn($"Check:{details.CheckNumber} PRINT FAILURE - PRINT JOB LOST for {details.OutputType}, metaData={details.MetaData}. "
                    + $"Unable to communicate with Windows Print Queue:{destinationPrinterName}.");
                Log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Send this document to the printer
        /// </summary>
        /// <param name="document">An object of type IPrintable</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="copies">The copies.</param>
        private void PrintDocument(IPrintable document, string printerName, int copies)
        {
            lock (printLock)
            {
                document.CurrentPrinterName = printerName;
                // A copy count of zero or less prints nothing and raises no error.
                for (var copy = 1; copy <= copies; copy++)
                {
                    document.Print();
                }
            }
        }

        /// <summary>
        /// Updates the printer destination.
        /// </summary>
        /// <param name="intendedPrinter">The intended printer.</param>
        /// <param name="finalDestination">The final destination.</param>
        /// <param name="status"></param>
        private void UpdatePrinterDestination(string intendedPrinter, string finalDestination, PrintStatus status)
        {
            lock (printerDestinations)
            {
            var raiseEvent = false;
            // On first sight of a printer the outcome is recorded. An event is raised only if it
            // differs from the printer name, ignoring case.
            if (!printerDestinations.ContainsKey(intendedPrinter))
            {
                printerDestinations.Add(intendedPrinter, finalDestination);
                raiseEvent = string.Compare(intendedPrinter, finalDestination, true) != 0;
            }

            // Afterwards an event fires only when the stored text differs from this outcome by
            // exact comparison, so a repeated identical outcome stays silent.
            if (raiseEvent || printerDestinations[intendedPrinter] != finalDestination)
            {
                //  Destination Changed
                //  Set the new destination
                //  Raise the event to observing views
                if (intendedPrinter != finalDestination)
                {
                    // Only Queued gets the QUEUED title. Normal and Redirected both use
                    // REDIRECTED.
                    string title = string.Format(PrintResource.PRINTER_MESSAGE_TITLE, status == PrintStatus.Queued
                        ? PrintResource.QUEUED : PrintResource.REDIRECTED);

                    // PrintSuccessful is false only for Queued.
                    PrintFailover?.Invoke(this,
                        new PrinterFailoverEventArgs(title,
                        finalDestination + ".", status)
                        { IntendedPrinter = intendedPrinter, PrintedToPrinter = finalDestination, PrintSuccessful = status == PrintStatus.Normal || status == PrintStatus.Redirected });
                }
                // Stored so the same outcome on the next job raises no event.
                printerDestinations[intendedPrinter] = finalDestination;
            }
            }
        }

        /// <summary>
        /// This method checks a print queue to make sure its idle and clear
        /// before trying to print.  Throws if the queue cannot accept new print jobs.
        /// </summary>
        /// <param name="printServer">The print server.</param>
        /// <param name="printerName">Name of the printer.</param>
        /// <param name="details">The details.</param>
        /// <exception cref="InvalidPrinterException">
        /// </exception>
        /// <exception cref="System.Drawing.Printing.InvalidPrinterException"></exception>
        /// <exception cref="System.OperationCanceledException"></exception>
        private void ValidatePrinterQueue(IPrintServer printServer, string printerName, PrintDocumentDetails details)
        {
            // Checked before asking the spooler, so a name not installed in Windows fails fast.
            // The match ignores case using the current culture.
            var installedPrinters = PrinterSettings.InstalledPrinters;
            var printers = new string[installedPrinters.Count];
            installedPrinters.CopyTo(printers, 0);

            //  Let's make sure that the print destination is a valid printer enabled in windows.
            if (!printers.Contains(printerName, StringComparer.CurrentCultureIgnoreCase))
            {
                //  it's not installed windows printers!
                Log.WarnFormat("Check:{1} Printer [{0}] cannot be found in 'Windows System Settings-Printers'. will attempt to print elsewhere.", printerName, details.CheckNumber);
                throw new InvalidPrinterException(new PrinterSettings() { PrinterName = printerName });
            }

            // Exceptions from the print server are not caught here. The failover loop treats them
            // like any other failure and tries the next printer.
            var printQueue = printServer.GetPrintQueue(printerName, details);
            if (printQueue == null)
            {
                //  it's a mystery!
                Log.WarnFormat("Check:{1} Unable to get a print queue named [{0}] from 'Print Spooler Service'.  will attempt to print elsewhere.", printerName, details.CheckNumber);
                throw new InvalidPrinterException(new PrinterSettings() { PrinterName = printerName });
            }

            //  We've successfully connected to the print queue.  This still doesn't mean
            //  the queue will accept new print jobs, we need to check its status.
            var description = GetPrinterErrors(printQueue);
            if (!string.IsNullOrEmpty(description))
            {
                var message = string.Format("Check:{0} Printer [{1}] is not available: {2}", details.CheckNumber, printerName, description);
                Log.Warn(message);
                // This exception type marks a printer that exists but cannot take jobs now, as
                // opposed to one that is missing.
                throw new OperationCanceledException(message);
            }
        }

        /// <summary>
        /// Translates status to friendly description
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <returns>System.String.</returns>
        private string GetPrinterErrors(IQueueState queue)
        {
            // Every matching condition is collected and joined with single spaces. An empty result
            // means the queue is usable.
            var errorMessageList = new List<string>();

            #region Printer statuses
            if (queue.HasPaperProblem)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_HASPAPERPROBLEM);
            }
            if (queue.IsInError)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISINERROR);
            }
            if (queue.IsDoorOpened)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISDOOROPENED);
            }
            if (queue.IsOffline)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISOFFLINE);
            }
            if (queue.IsOutOfMemory)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISOUTOFMEMORY);
            }
            if (queue.IsOutOfPaper)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISOUTOFPAPER);
            }
            if (queue.IsOutputBinFull)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISOUTPUTBINFULL);
            }
            if (queue.IsNotAvailable)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISNOTAVAILABLE);
            }
            if (queue.IsPaperJammed)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISPAPERJAMMED);
            }
            if (queue.IsPaused)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_ISPAUSED);
            }
            if (queue.NeedUserIntervention)
            {
                errorMessageList.Add(PrintResource.PRINTER_ERROR_NEEDUSERINTERVENTION);
            }

            //  Check der time.
            //  Start and Until times are set on queues as an app setting so we could 
            //  configure a queue to only allow printing within a certain time frame.
            //  This could be something as simple as saying "allow printing between 8am - 5pm"
            //  Either First or Last times can be set and the reporting will work sensibly.
            //  Setting the times to be the same will indicate that printing is allowed at any time.
            //  Basically this just adds the date part to our configured times and then compares
            //  with the current date/time. 
            if (queue.StartTimeOfDay != queue.UntilTimeOfDay)
            {
                //  Get now, 
                var now = DateTime.UtcNow;
                //  the start of the day (00:00)
                var startOfDay = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, DateTimeKind.Utc);
                //  how long has it been since midnight?
                var totalMinutes = DateTime.UtcNow.Subtract(startOfDay).TotalMinutes;

                //  If the current time is outside the start and finish time, we cannot print.
                if (!(queue.StartTimeOfDay <= totalMinutes && totalMinutes <= queue.UntilTimeOfDay))
                {
                    //  Get our start and end print time and build a message
                    var start = startOfDay.AddMinutes(queue.StartTimeOfDay);
                    // Start and Until are minutes after UTC midnight. For example, 480 and 1020
                    // allow 08:00 to 17:00 UTC, so at 18:30 UTC (1110) the queue reports
                    // unavailable. The window cannot cross midnight: with Start 1320 and Until
                    // 120, no time passes the check.
                    var end = startOfDay.AddMinutes(queue.UntilTimeOfDay);
                    // Times are shown in local time even though the window is compared in UTC.
                    errorMessageList.Add(string.Format(PrintResource.PRINTER_ERROR_ISNOTAVAILABLEFROMTIME, start.ToLocalTime().TimeOfDay, end.ToLocalTime().TimeOfDay));
                }
            }
            #endregion
            var description = string.Empty;
            if (errorMessageList.Count > 0)
            {
                description = string.Join(" ", errorMessageList.ToArray());
            }
            return description;
        }

        /// <summary>
        /// Get print document instance type.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>PrintDocumentDetails.</returns>
        private PrintDocumentDetails GetPrintDocumentDetails(IPrintable document)
        {
            var details = new PrintDocumentDetails();
            // The match is on the runtime type name, so a subclass or any other type leaves every
            // field null. The log lines then show blanks.
            var docType = document.GetType().Name;
            switch (docType)
            {
                case "KitchenReceipt":
                    var receipt = document as KitchenReceipt;
                    // A type with the same name from another namespace fails this cast and returns
                    // empty details.
                    if (receipt == null) return details;
                    // Null when the receipt has no check.
                    details.CheckNumber = receipt.Check?.CheckNumber.ToString();
                    details.OutputType = "Kitchen Print Job";
                    if (receipt.Check?.OrderedItems == null || receipt.Check.OrderedItems.Any() == false)
                    {
                        break;
                    }
                    // Item names in kitchen submission order, each followed by a semicolon, e.g.
                    // "Burger;Fries;".
                    foreach (var item in receipt.Check.OrderedItems.OrderBy(o => o.SubmitToKitchenSequence).ToList())
                    {
                        details.MetaData += $"{item.Name};";
                    }
                    break;
                case "KitchenComponentReceipt":
                    var componentReceipt = document as KitchenComponentReceipt;
                    if (componentReceipt == null) return details;
                    details.CheckNumber = componentReceipt.Check?.CheckNumber.ToString();
                    details.OutputType = "KitchenCR Print Job";
                    if (componentReceipt.Check?.OrderedItems == null || componentReceipt.Check.OrderedItems.Any() == false)
                    {
                        break;
                    }
                    foreach (var item in componentReceipt.Check.OrderedItems.OrderBy(o => o.SubmitToKitchenSequence).ToList())
                    {
                        details.MetaData += $"{item.Name};";
                    }
                    break;
                case "GuestReceipt":
                    var guestReceipt = document as GuestReceipt;
                    if (guestReceipt == null) return details;
                    details.CheckNumber = guestReceipt.Check?.CheckNumber.ToString();
                    details.OutputType = "Receipt Print Job";
                    break;
                case "GuestSignableCreditCardChitReceipt":
                    //RECEIPT CC
                    var receiptCC = document as GuestSignableCreditCardChitReceipt;
                    if (receiptCC == null) return details;
                    details.CheckNumber = receiptCC.Check?.CheckNumber.ToString();
                    details.OutputType = "ReceiptCCSignable Print Job";
                    break;
            }
            return details;
        }
    }
}
