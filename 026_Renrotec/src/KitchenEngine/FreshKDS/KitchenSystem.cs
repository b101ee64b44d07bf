/*
 * Acts as the FreshKDS kitchen system singleton, which turns a kitchen transaction detail into a
 * Standard or Custom transaction object. It reads the presentation mode and output settings when
 * first created and again each time system settings change. CreateTransaction copies the detail
 * into a Check. It then picks the transaction class from the current mode and passes it the
 * current output configuration.
 */
using System;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.KitchenEngine.Interfaces;
using Renrotec.KitchenEngine.Transaction;
using log4net;
using CyvoFen.Core.DTO.Data;

namespace Renrotec.KitchenEngine.FreshKDS
{
    /// <summary>
    /// Will spool the transaction data to the FreshKDS system.
    /// </summary>
    public class KitchenSystem : IKitchenSystem
    {
        private static readonly ILog Log = LogManager.GetLogger("NSOE.Kitchen");
        /// <summary>
        /// Replaced by a new object on every settings reload; transactions created earlier keep the
        /// instance they were given.
        /// </summary>
        private KitchenOutputConfiguration OutputConfiguration { get; set; }

        /// <summary>
        /// Only ever Standard or Custom after ReadConfiguration; it selects the transaction class
        /// in CreateTransaction.
        /// </summary>
        private PresentationMode _mode;

        /// <summary>
        /// This class IS a singleton so we will maintain the instance locally.
        /// </summary>
        private static KitchenSystem _instance;

        /// <summary>
        /// Thread safe singleton getter.
        /// </summary>
        public static KitchenSystem Instance
        {
            get
            {
                // Creates the instance on first use while holding a lock on the type object, so
                // concurrent first calls get the same instance.
                lock (typeof(KitchenSystem))
                    return _instance ?? (_instance = new KitchenSystem());
            }
        }

        private KitchenSystem()
        {
            ReadConfiguration();
            // Subscribing after the first read means later settings changes reload the mode and
            // output configuration.
            SystemSettings.Instance.ValuesChanged += SystemSettings_ValuesChanged;
        }

        private void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            Log.InfoFormat("SystemSettings Change Handler:  Refreshing configuration data for FreshKDS.KitchenSystem");
            // If the PresentationMode setting has been removed, the exception from
            // ReadConfiguration propagates out of this handler to whatever raised the event.
            ReadConfiguration();
        }

        private void ReadConfiguration()
        {
            // Custom is the default for a blank or unrecognised value; only a missing setting
            // throws.
            _mode = PresentationMode.Custom;
            var setting = SystemSettings.Instance.GetSetting("Kitchen", "PresentationMode");
            if (setting == null)
            {
                throw new NullReferenceException("System Setting is missing: Kitchen - PresentationMode");
            }
            else
            {
                string svalue = setting.Value;
                if (!String.IsNullOrEmpty(svalue))
                {
                    // Matching trims whitespace and ignores case, so " Standard " selects Standard
                    // mode.
                    switch (svalue.Trim().ToLower())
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
            }

            // Consolidation and notification flags come from server settings, and the seat flag
            // comes from site info.
            OutputConfiguration = new KitchenOutputConfiguration
            {
                NotifyStationsEnabled = ServerSystemSetting.NotifyOtherStationsEnabled,
                ConsolidateLikeItems = ServerSystemSetting.KitchenConsolidateLikeItems,
                SeatNumbersEnabled = ServerSystemSetting.SiteInfo.EnableSeatNumber
            };

            Log.DebugFormat("EnableNotifyOtherStations = {0}, ConsolidateLikeItems = {1}, SeatNumbersEnabled = {2}",
                OutputConfiguration.NotifyStationsEnabled,
                 OutputConfiguration.ConsolidateLikeItems,
                 OutputConfiguration.SeatNumbersEnabled);
        }


        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail ktd)
        {
            Log.InfoFormat("CreateTransaction:  KitchenCheckNumber = {0}, Area = {1}, TableNumber = {2}, Guest = {3}, RENROTEC check # = {4}", ktd.Number, ktd.DestinationId, ktd.TableNumber, ktd.GuestName, ktd.CheckNumber);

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
                SubmitToKitchenCount = ktd.SubmitToKitchenCount,
                Mode = ktd.Mode,
                DestinationModeId = ktd.DestinationModeId

            };
            // Footer notes become a kitchen long-message note on the check only when non-empty.
            if (!string.IsNullOrEmpty(ktd.FooterNotes))
            {
                check.Notes.Add(new ReceiptNote() { NoteType = ReceiptNoteType.KitchenLongMessage, Note = ktd.FooterNotes });
            }

            IKitchenTransaction retValue = null;

            // Both branches get their own KitchenCheck wrapping the same Check, along with the
            // current OutputConfiguration and the transaction number and guest name.
            switch (_mode)
            {
                case PresentationMode.Standard:
                    retValue = new StandardKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, check), ktd.TransactionType, OutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number,
                        GuestName = ktd.GuestName,
                    };
                    break;
                case PresentationMode.Custom:
                    retValue = new CustomKitchenTransaction(ktd.CheckOrderType, new KitchenCheck(ktd.Number, check), ktd.TransactionType, OutputConfiguration, configuration)
                    {
                        TransactionNumber = ktd.Number,
                        GuestName = ktd.GuestName,
                    };
                    break;
                default:
                    throw new NotSupportedException("Kitchen Presentation Mode");
            }


            return retValue;
        }

        public KitchenSystemTypeEnum KitchenSystemType
        {
            get { return KitchenSystemTypeEnum.FreshKDS; }
        }
    }
}
