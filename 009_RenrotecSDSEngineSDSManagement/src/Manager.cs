/*
 * Entry point for sending service-display messages. One Send turns an application message into
 * text filled with the table id and total, then hands it to the other Send. That method asks the
 * factory for the configured display system and sends only when legacy SDS messages are enabled or
 * the short description equals the PizzaTrackerNoItemFound code name.
 */
using System;
using Renrotec.SDSEngine.Interfaces;
using Renrotec.Common.Utils;

namespace Renrotec.SDSEngine.SDSManagement
{
    using log4net;
    using System.Reflection;
    using Renrotec.DAL.Mapper;

    public class Manager
    {
        static public void Send(string shortDescription, string sdsMessageText, string tableId, int areaExternalCode)
        {
            try
            {
                // The factory is called before the condition is checked, so a missing engine
                // setting throws even when nothing would be sent.
                IServiceDisplaySystem serviceDisplaySystem = ServiceDisplaySystemFactory.Instance.GetServiceDisplaySystem();
                if (ApplicationSettings.EnableLegacySDSMessages || shortDescription == DAL.Mapper.ApplicationMessage.ApplicationMessageCode.PizzaTrackerNoItemFound.ToString())
                {
                    serviceDisplaySystem.SendMessage(shortDescription, sdsMessageText, tableId, areaExternalCode);
                }
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so the original stack trace is kept.
                Log.Error(ex);
                throw;
            }
        }

        static public void Send(Renrotec.DAL.ApplicationMessage appMessage, string tableId, decimal checkTotal, int areaExternalCode)
        {
            // Falls back to the message code's text when ShortMessage or Message is empty.
            var shortDescription = (appMessage != null && !String.IsNullOrEmpty(appMessage.ShortMessage) ? appMessage.ShortMessage : appMessage.Code.ToString());
            var longDescription =(appMessage != null && !String.IsNullOrEmpty(appMessage.Message) ? appMessage.Message : appMessage.Code.ToString());
            var total = String.Format("{0:0.00}", checkTotal);
            // Both texts are used as format strings: {0} gets the table id and {1} the total, for
            // example a checkTotal of 12.5 becomes "12.50". Afterwards every "Subtotal" is
            // replaced by "Total".
            var descr = String.Format(shortDescription, tableId, total).Replace("Subtotal", "Total");
            longDescription = String.Format(longDescription, tableId, total).Replace("Subtotal", "Total");
            Send(descr, longDescription, tableId, areaExternalCode);
        }

        #region Private Members
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
