/*
 * Sends free-text messages to a kitchen display by packaging each one as a short-lived check on
 * the QSR queue. A single shared instance reads three integer messaging settings from the
 * "ServiceDisplay" system settings into static fields. Whenever those settings change, the
 * instance is rebuilt. SendMessage derives a check number from the configured base and the time of
 * day, then turns the comma-separated message text into menu items. It sends a new check, its
 * items and a close for that check, in that order.
 */
using System;
using System.ServiceModel;
using System.Reflection;
using System.Collections.Generic;

using Renrotec.Common.Utils;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.SDSEngine.Interfaces;
using QsrQueue = Renrotec.KitchenEngine.QSRAdapter.QsrQueue;
using Renrotec.QSRLibrary.Data;
using CheckData = Renrotec.QSRLibrary.Data.Check;
using KitchenCheck = Renrotec.QSRLibrary.Data.KitchenCheck;
using KitchenItem = Renrotec.QSRLibrary.Data.KitchenItem;
using ItemData = Renrotec.QSRLibrary.Data.Item;

namespace Renrotec.SDSEngine.QSRAdapter
{
    public class ServiceDisplaySystem : IServiceDisplaySystem
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Every generated message item is given this priority value.
        /// </summary>
        private const int PRIORITY = 5;

        /// <summary>
        /// These values are static, so all instances share them; each construction of
        /// ServiceDisplaySystem overwrites them.
        /// </summary>
        private static int qsrSDSMessagingCheckNumber;
        private static int qsrSDSMessagingDepartment;
        private static int qsrSDSMessagingDestination;

        private static readonly object access = new object();
        private static ServiceDisplaySystem instance = null;
        /// <summary>
        /// The instance is created lazily under the lock. If the constructor throws, the exception
        /// reaches the caller and instance stays null, so the next access tries again.
        /// </summary>
        public static ServiceDisplaySystem Instance
        {
            get
            {
                lock (access)
                {
                    if (instance == null)
                        instance = new ServiceDisplaySystem();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Subscribing once in the static constructor means settings changes are watched from the
        /// first use of the type.
        /// </summary>
        static ServiceDisplaySystem()
        {
            SystemSettings.Instance.ValuesChanged += new EventHandler(SystemSettings_ValuesChanged);
        }

        /// <summary>
        /// The instance is rebuilt only if one already exists, so a change before first use does
        /// nothing. Because the constructor rewrites the shared static fields, the rebuild is what
        /// applies the new values.
        /// </summary>
        static void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            lock (access)
            {
                if (instance != null)
                {
                    Log.InfoFormat("SystemSettings Change Handler:  Refreshing ServiceDisplaySystem Instance");
                    instance = new ServiceDisplaySystem();
                }
            }
        }
        
        private ServiceDisplaySystem()
        {
            string settingName = "SDS_QSRMessagingCheckNumber";
            string setting = GetConfigurationValue(settingName);
            // TryParse writes the static field even when parsing fails, so a bad value sets that
            // field to zero before the fault is thrown. Fields parsed earlier keep their new
            // values.
            if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out qsrSDSMessagingCheckNumber))
                ConfigurationError(settingName);

            settingName = "SDS_QSRMessagingDepartment";
            setting = GetConfigurationValue(settingName);
            if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out qsrSDSMessagingDepartment))
                ConfigurationError(settingName);

            settingName = "SDS_QSRMessagingDestination";
            setting = GetConfigurationValue(settingName);
            if (string.IsNullOrEmpty(setting) || !int.TryParse(setting, out qsrSDSMessagingDestination))
                ConfigurationError(settingName);

            // GetConfigurationValue still throws if the export path setting is absent, even though
            // the value is not stored.
            settingName = "SDS_QSRPOSiXMLExportPath";
            setting = GetConfigurationValue(settingName);
        }
        
        /// <summary>
        /// Returns the setting's value, which may be null or empty; only a missing setting throws,
        /// and it throws a NullReferenceException.
        /// </summary>
        private static string GetConfigurationValue(string name)
        {
            var setting = SystemSettings.Instance.GetSetting("ServiceDisplay", name);
            if (setting == null)
                throw new NullReferenceException(string.Format("System Setting is missing: {0}", name));

            return setting.Value;
        }

        /// <summary>
        /// The fault carries both a configuration exception naming the setting and a fault reason
        /// naming SDS, so the error can cross a WCF boundary.
        /// </summary>
        private static void ConfigurationError(string setting)
        {
            throw new FaultException<RenrotecSDSConfigurationException>(
                    new RenrotecSDSConfigurationException(string.Format
                        (CommonResource.missing_or_bad_configuration, "SDS", setting)),
                    string.Format(CommonResource.faultreason_Missing_or_Bad_Configuration, "SDS")
                );
        }
        
        #region IServiceDisplaySystem Members

        public bool SendMessage(string messageText, string tableId, int areaExternalCode)
        {
            return SendMessage(string.Empty, messageText, tableId, areaExternalCode);
        }

        /// <summary>
        /// The short description, if present, becomes a parent item, and each comma-separated part
        /// of messageText becomes a child item under it. A null messageText throws at the Split
        /// call.
        /// </summary>
        public bool SendMessage(string shortDescription, string messageText, string tableId, int areaExternalCode)
        {
            var checkNumber = qsrSDSMessagingCheckNumber;
            var timeSinceMidnight = DateTime.Now.TimeOfDay;
            timeSinceMidnight = TimeSpan.FromTicks(timeSinceMidnight.Ticks);
            // Seconds since midnight are added to the configured base so that each message gets a
            // different check number. For example, a base of 9000 at 01:00:00 gives 9000 + 3600 =
            // 12600.
            checkNumber = checkNumber + Convert.ToInt32(timeSinceMidnight.TotalSeconds);

            int tableNumber = 0;
            int tableNumberValue;
            // A null or non-numeric table id leaves the table number at 0.
            if ((tableId != null) && (int.TryParse(tableId, out tableNumberValue)))
                tableNumber = tableNumberValue;

            var checkInfo = new CheckData
            {
                CheckNumber = checkNumber,
                Terminal = 1,
                DestinationId = areaExternalCode,
                TableNumber = tableNumber
            };

            int shortDescriptionItemNumber = 0;
            KitchenItem shortDescriptionItem = null;
            // When there is no short description, the message items get parent 0 and are numbered
            // from 1 instead of from 2.
            if (!string.IsNullOrEmpty(shortDescription))
            {
                ItemData shortDescriptionInfo = new ItemData
                {
                    Type = ItemTypes.Menu,
                    ItemNumber = 1,
                    ParentItemNumber = 0,
                    ItemId = 9999,
                    Quantity = 1,
                    Department = qsrSDSMessagingDepartment,
                    Description = shortDescription.Length > 20 ? shortDescription.Substring(0, 20) : shortDescription,
                    PriorityValue = PRIORITY
                };
                shortDescriptionItemNumber = 1;
                shortDescriptionItem = new KitchenItem
                {
                    CheckNumber = checkNumber,
                    CourseNumber = 1,
                    ItemInfo = shortDescriptionInfo
                };
            }

            // An empty messageText still yields one part, and so one item with an empty
            // description.
            string[] message = messageText.Split(',');
            var messageItems = new List<KitchenItem>();
            for (int messageIndex = 0; messageIndex < message.Length; messageIndex++)
            {
                var item = new ItemData
                {
                    Type = ItemTypes.Menu,
                    ParentItemNumber = shortDescriptionItemNumber,
                    ItemNumber = shortDescriptionItemNumber + (messageIndex + 1),
                    ItemId = 9999,
                    Quantity = 1,
                    Department = qsrSDSMessagingDepartment,
                    Description = message[messageIndex].Length > 20 ? message[messageIndex].Substring(0, 20) : message[messageIndex],
                    PriorityValue = PRIORITY
                };
                // The trim comes after the 20-character cut, so leading spaces count toward the
                // limit. For example, " Shake" keeps its space until the cut and is then trimmed
                // to "Shake".
                item.Description = item.Description.Trim();

                var messageItem = new KitchenItem
                {
                    CheckNumber = checkNumber,
                    CourseNumber = 1,
                    ItemInfo = item
                };
                messageItems.Add(messageItem);
            }

            var qsrQueue = QsrQueue.GetInstance();            
            var kitchenCheck = new KitchenCheck { CheckInfo = checkInfo };
            // The check must exist on the queue before its items are sent, and it is closed only
            // after all the items have been sent.
            qsrQueue.SendNewCheck(kitchenCheck);
            if (shortDescriptionItem != null)
                qsrQueue.SendNewItem(shortDescriptionItem); 
            
            foreach (var messageItem in messageItems)
                qsrQueue.SendNewItem(messageItem); 
            
            qsrQueue.SendCloseCheck(kitchenCheck);
            
            // The method reports true whenever it reaches this point; any failure surfaces as an
            // exception.
            return true;
        }
        #endregion
    }
}
