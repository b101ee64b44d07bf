/*
 * Sends service-display messages by printing them as a kitchen HTML receipt on one configured
 * printer. The singleton reads the printer id from the ServiceDisplay settings once, when the lazy
 * instance is first created. Both SendMessage overloads end in the four-argument one. It refuses
 * to print while that id is empty, and otherwise builds a check that carries the table id and two
 * notes.
 */
using System;
using System.ServiceModel;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Data;
using Renrotec.SDSEngine.Interfaces;
using Renrotec.Common.Exceptions;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utils;

namespace Renrotec.SDSEngine.SDSManagement.InternalAdapter
{
    public class InternalServiceDisplaySystem : IServiceDisplaySystem
    {
        private InternalServiceDisplaySystem()
        {
            // A missing, empty or non-GUID setting leaves SDSPrinterId at Guid.Empty, which
            // SendMessage later reports as a configuration error instead of failing here.
            string printerId = SystemSettings.Instance.GetSettingValue("ServiceDisplay", "SDSPrinterId");
            Guid parsedPrinterId;
            if ( !string.IsNullOrEmpty(printerId) && Guid.TryParse(printerId, out parsedPrinterId))
            {
                SDSPrinterId = parsedPrinterId;
            }
        }

        #region Singleton

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object access = new object();

        /// <summary>
        /// Lazy uses thread-safe initialization by default, so the constructor and its settings
        /// read run once per process; later changes to the setting are not seen by this instance.
        /// </summary>
        private static Lazy<InternalServiceDisplaySystem> _instance = new Lazy<InternalServiceDisplaySystem>(() =>
        {
            return new InternalServiceDisplaySystem();
        });

        public Guid SDSPrinterId { get; private set; }

        public static InternalServiceDisplaySystem Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        #endregion
        #region IServiceDisplaySystem Implementation
        public bool SendMessage(string messageText, string tableId, int areaExternalCode)
        {
            return SendMessage(string.Empty, messageText, tableId, areaExternalCode);
        }

        public bool SendMessage(string shortDescription, string messageText, string tableId, int areaExternalCode)
        {
            // The failure is raised as a FaultException carrying a configuration exception, so a
            // WCF caller receives it as a typed fault.
            if ( SDSPrinterId == Guid.Empty )
            {
                string failMessage = string.Format(CommonResource.faultreason_Missing_or_Bad_Configuration, "SDS");
                Log.ErrorFormat(failMessage);
                throw new FaultException<RenrotecSDSConfigurationException>(new RenrotecSDSConfigurationException(string.Format(CommonResource.missing_or_bad_configuration, "SDS", "SDS Printer")), failMessage);
            }

            Check check = new Check();
            check.TableNumber = tableId;
            // The short description is added first and the message text second; from the
            // three-argument overload the first note is an empty string.
            check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Regular, Note = shortDescription });
            check.Notes.Add(new ReceiptNote { NoteType = ReceiptNoteType.Regular, Note = messageText });

            ((IPrintEngineManager)PrintEngineManager.Instance).PrintHTMLReceipt(CyvoFen.Core.DTO.Printing.ReceiptType.Kitchen, check, SDSPrinterId, 1);            

            // Returns true whenever no exception is thrown; the print call's outcome is not
            // inspected.
            return true;
        }
        #endregion 

    }
}
