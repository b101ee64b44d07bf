/*
 * Serves as the one shared kitchen system that turns a KitchenTransactionDetail into a kitchen
 * transaction. The first access to Instance runs the constructor, which reads the
 * Kitchen/PresentationMode setting and the shared output options and then subscribes to
 * SystemSettings changes so both are read again whenever settings change. CreateTransaction builds
 * a Check from the detail, wraps it in a KitchenCheck, and creates a Standard or Custom
 * transaction according to the mode last read, handing it the current KitchenOutputConfiguration.
 */
using System;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using CyvoFen.Core.DTO.Data;
using System.Reflection;
using log4net;
using Renrotec.DAL.Configuration;

namespace Renrotec.KitchenEngine.LogicControls
{
    /// <summary>
    /// Central point for control of the Kitchen System
    /// </summary>
    public class KitchenSystem : IKitchenSystem
    {
        private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");

        #region Members

        /// <summary>
        /// Ends up Standard only for a setting that reads "standard" after trimming and
        /// lowercasing; anything else leaves it Custom.
        /// </summary>
        private PresentationMode _mode;

        private static KitchenSystem _instance;

        #endregion

        #region Properties

        private KitchenOutputConfiguration OutputConfiguration { get; set; }

        #endregion

        #region Singleton

        /// <summary>
        /// Singleton implementation for this system
        /// </summary>

        public static KitchenSystem Instance
        {
            get
            {
                // Locking on the type object makes concurrent first callers share a single
                // instance, and the constructor, with its configuration read, runs inside this
                // lock.
                lock (typeof (KitchenSystem))
                {
                    return _instance ?? (_instance = new KitchenSystem());
                }
            }
        }

        private KitchenSystem()
        {
            ReadConfiguration();
            // Subscribing after the first read means a missing setting throws from the constructor
            // before any handler is attached.
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        #endregion

        void SystemSettings_ValuesChanged(object sender, System.EventArgs e)
        {
            Log.InfoFormat("SystemSettings Change Handler:  Refreshing configuration data for LogicControls.KitchenSystem");
            ReadConfiguration();
        }

        /// <summary>
        /// Read the configuration settings, and apply global configuration settings
        /// </summary>
        private void ReadConfiguration()
        {
            // Reset first so that each re-read starts from Custom rather than keeping the previous
            // mode.
            _mode = PresentationMode.Custom;
            var presentationModeSetting = SystemSettings.Instance.GetSetting("Kitchen", "PresentationMode");
            // A missing setting entry throws instead of defaulting, while an empty value only logs
            // a warning below.
            if (presentationModeSetting == null)
                throw new NullReferenceException("System Setting is missing: Kitchen - PresentationMode");

            var settingValue = presentationModeSetting.Value;
            if (!string.IsNullOrEmpty(settingValue))
            {
                // Trim and ToLower make the match case- and space-insensitive, for example "
                // STANDARD " becomes "standard" and selects Standard.
                switch (settingValue.Trim().ToLower())
                {
                    case "standard":
                        _mode = PresentationMode.Standard;
                        break;
					case "custom":
                        _mode = PresentationMode.Custom;
                        break;
                    default:
                        Log.WarnFormat("Unknown PresentationMode.  Using default:  {0}", PresentationMode.Custom);
                        _mode = PresentationMode.Custom;
                        break;
                }
            }
            else
            {
                Log.WarnFormat("Missing settings for PresentationMode.  Using default:  {0}", PresentationMode.Custom);
                _mode = PresentationMode.Custom;
            }

            //Load the common system settings:
            OutputConfiguration = new KitchenOutputConfiguration
                                  {
                                      NotifyStationsEnabled = ServerSystemSetting.NotifyOtherStationsEnabled,
                                      ConsolidateLikeItems = ServerSystemSetting.KitchenConsolidateLikeItems,
                                      SeatNumbersEnabled = ServerSystemSetting.SiteInfo.EnableSeatNumber
                                  };

            // Each read assigns a new KitchenOutputConfiguration object, so transactions created
            // before a settings change keep the object they were given.
            Log.DebugFormat("EnableNotifyOtherStations = {0}, ConsolidateLikeItems = {1}, SeatNumbersEnabled = {2}", OutputConfiguration.NotifyStationsEnabled, OutputConfiguration.ConsolidateLikeItems, OutputConfiguration.SeatNumbersEnabled);
        }
        
        #region IKitchenSystem

        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail ktd)
        {
            Log.InfoFormat("CreateTransaction:  KitchenCheckNumber = {0}, Area = {1}, TableNumber = {2}, Guest = {3}, RENROTEC check # = {4}", ktd.Number, ktd.DestinationId, ktd.TableNumber, ktd.GuestName, ktd.CheckNumber);

            // The order type enum is stored on the check as its name string.
            var check = new Check
                        {
                            CheckNumber = ktd.CheckNumber ?? 99999,
                            ServerName = ktd.ServerNames,
                            AreaName = ktd.CheckDestinationName,
                            NumberInParty = ktd.NumberInParty,
                            TableNumber = ktd.TableNumber,
                            GuestName = ktd.GuestName,
                            GuestPhoneNumber = ktd.GuestPhoneNumber,
                            OrderType = ktd.CheckOrderType.ToString(),
                            GuestIdentifier = ktd.GuestIdentifier,
                            SubmitToKitchenCount = ktd.SubmitToKitchenCount
                        };



            // Null or empty footer text adds no note.
            if (!string.IsNullOrEmpty(ktd.FooterNotes))
            {
                check.Notes.Add(new ReceiptNote()
                {
                    NoteType = ReceiptNoteType.CheckHeader,
                    Note = ktd.FooterNotes
                });
            }

            IKitchenTransaction result = null;

            // Both branches pass the same arguments and set the same TransactionNumber and
            // GuestName; only the transaction class differs.
            switch (_mode)
            {
                case PresentationMode.Standard:
                    result = new StandardKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, check), ktd.TransactionType, OutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number,
                        GuestName = ktd.GuestName,
                    };
                    break;
                case PresentationMode.Custom:
                    result = new CustomKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, check), ktd.TransactionType, OutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number,
                        GuestName = ktd.GuestName,
                    };
                    break;

                default:
                    throw new NotSupportedException("Kitchen Presentation Mode");
            }


            return result;
        }

        /// <summary>
        /// Identifies this implementation as the LogicControls kitchen system.
        /// </summary>
        public KitchenSystemTypeEnum KitchenSystemType => KitchenSystemTypeEnum.LogicControls;

        #endregion
    }
}
