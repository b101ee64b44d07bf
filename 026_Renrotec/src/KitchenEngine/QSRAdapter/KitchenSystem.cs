/*
 * Acts as the single QSR kitchen system: it reads the presentation mode and output options from
 * system settings, creates kitchen transactions and tracks the open ones. The shared instance is
 * built lazily; its constructor reads the configuration and subscribes to settings changes so that
 * later changes re-read it. CreateTransaction turns transaction details into a Check, picks the
 * Standard or Custom transaction class by the current mode, and records the transaction by its
 * key. OpenTransaction sends a new-check message and marks the transaction open. CloseTransaction
 * drops it from the tracking table and sends a close-check message once.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System;
    using System.Collections.Generic;
    using Renrotec.Common.Utils;
    using Renrotec.DAL.Configuration;
    using Renrotec.KitchenEngine.Interfaces;
    using Renrotec.KitchenEngine.Transaction;
    using log4net;
    using Renrotec.DAL.DTO.Configuration;
    using QSRLibrary.Data;
    using KitchenCheck = Renrotec.QSRLibrary.Data.KitchenCheck;

    public class KitchenSystem : IKitchenSystem
    {
        static readonly ILog Log = LogManager.GetLogger("QSR.Kitchen");

        private enum PresentationMode
        {
            Standard,
            Custom
        }

        public KitchenOutputConfiguration OutputConfiguration { get; set; }

        private PresentationMode mode;

        private static KitchenSystem instance = null;
        public static KitchenSystem Instance
        {
            get
            {
                // Creation runs under a lock on the type, so two threads asking at the same time
                // still get one instance.
                lock (typeof(KitchenSystem))
                {
                    if (KitchenSystem.instance == null)
                    {
                        KitchenSystem.instance = new KitchenSystem();
                    }
                    return KitchenSystem.instance;
                }
            }
        }

        /// <summary>
        /// Open transactions keyed by the transaction key; every read and write goes through
        /// txListKey.
        /// </summary>
        private readonly Dictionary<Guid, KitchenTransaction> txList = new Dictionary<Guid, KitchenTransaction>();
        private readonly object txListKey = new Object();

        private KitchenSystem()
        {
            ReadConfiguration();
            // Subscribing here means any later settings change re-runs ReadConfiguration on this
            // same instance, replacing mode and OutputConfiguration.
            SystemSettings.Instance.ValuesChanged += new EventHandler(SystemSettings_ValuesChanged);
        }

        private void SystemSettings_ValuesChanged(object sender, EventArgs e)
        {
            Log.InfoFormat("SystemSettings Change Handler:  Refreshing configuration data for QSRAdapter.KitchenSystem");
            ReadConfiguration();
        }

        private void ReadConfiguration()
        {
            // Read basic mode:  Standard or Custom
            this.mode = PresentationMode.Custom;
            Setting setting = SystemSettings.Instance.GetSetting("Kitchen", "PresentationMode");
            // A missing setting record throws, but a record with an empty value falls back to
            // Custom below with a warning.
            if (setting == null)
                throw new NullReferenceException("System Setting is missing: Kitchen - PresentationMode");
            String settingMode = setting.Value;
            
            if (settingMode != null && !string.IsNullOrEmpty(settingMode))
            {
                // Matching ignores case and surrounding spaces, so " Standard " selects Standard;
                // any other text falls back to Custom.
                switch (settingMode.Trim().ToLower())
                {
                    case "standard":
                        this.mode = PresentationMode.Standard;
                        break;
                    case "custom":
                        this.mode = PresentationMode.Custom;
                        break;
                    default:
                        Log.WarnFormat("Unknown PresentationMode.  Using default:  {0}", PresentationMode.Custom);
                        this.mode = PresentationMode.Custom;
                        break;
                }
            }
            else
            {
                Log.WarnFormat("Missing settings for PresentationMode.  Using default:  {0}", PresentationMode.Custom);
                this.mode = PresentationMode.Custom;
            }

            // A new configuration object replaces the old one on each read, rather than being
            // changed in place.
            this.OutputConfiguration = 
                new KitchenOutputConfiguration()
                {
                    ConsolidateLikeItems = ServerSystemSetting.KitchenConsolidateLikeItems,
                };
            
            Log.DebugFormat("ConsolidateLikeItems = {0}", this.OutputConfiguration.ConsolidateLikeItems);


        }

        public IKitchenTransaction CreateTransaction(OrderEntryConfiguration configuration, KitchenTransactionDetail ktd)
        {
            Log.InfoFormat("CreateTransaction:  CheckNumber = {0}, Area = {1}, TableNumber = {2}, Guest = {3}", 
                ktd.CheckNumber, ktd.DestinationId, ktd.Table, ktd.GuestName);

            // CheckNumber is read through Value, so details without a check number throw here
            // before any transaction is created.
            var check = new Check
            {
                CheckNumber = ktd.CheckNumber.Value,
                Terminal = ktd.Terminal,
                DestinationId = ktd.DestinationId,
                TableNumber = ktd.Table,
                ServerName = ktd.ServerNames,
                ServerId = 0,
                CustomerName = ktd.GuestIdentifier,
                TableName = ktd.TableNumber,
                CourseNumber = ktd.CourseNumber,
            };

            KitchenTransaction tx;

            switch (mode)
            {
                case PresentationMode.Standard:
                    tx = new StandardKitchenTransaction(configuration, ktd.CheckOrderType, new KitchenCheck(check), this);
                    break;
                case PresentationMode.Custom:
                    tx = new CustomKitchenTransaction(configuration, ktd.CheckOrderType, new KitchenCheck(check), this);
                    break;

                default:
                    throw new NotSupportedException("Kitchen Presentation Mode");
            }

            if (tx != null)
            {
                tx.TransactionNumber = ktd.Number;
                // The guest identifier wins when it is non-empty; otherwise the guest name is
                // used.
                tx.GuestName = !string.IsNullOrEmpty(ktd.GuestIdentifier)?ktd.GuestIdentifier : ktd.GuestName;
            }
            
            lock (this.txListKey)
            {
                // Dictionary.Add throws if a transaction with the same key is already tracked.
                this.txList.Add(tx.Key, tx);
            }

            return tx;
        }

        public KitchenSystemTypeEnum KitchenSystemType
        {
            get { return KitchenSystemTypeEnum.QSR; }
        }

        public bool OpenTransaction(KitchenTransaction tx)
        {
            Log.InfoFormat("Open Kitchen Transaction: {0}", tx.KitchenCheckNumber);
            QsrQueue.GetInstance().SendNewCheck(tx.Check);
            tx.Status = KitchenTransaction.StatusType.Open;
            return true;
        }

        public bool OpenTransactionViaCheck(KitchenTransaction tx)
        {
            Log.InfoFormat("Open Kitchen Transaction: {0}", tx.KitchenCheckNumber);
            // Unlike OpenTransaction, this sends the new check but leaves the transaction status
            // unchanged.
            QsrQueue.GetInstance().SendNewCheck(tx.Check);
            return true;
        }

        public bool CloseTransaction(KitchenTransaction tx)
        {
            if (tx == null)
                throw new ArgumentNullException("tx");

            // The transaction is untracked before the status check, so even an already closed
            // transaction leaves the table.
            lock (this.txListKey)
            {
                if (this.txList.ContainsKey(tx.Key))
                {
                    this.txList.Remove(tx.Key);
                }
            }

            // A second close sends nothing and returns false, so the close-check message goes out
            // only once per transaction.
            if (tx.Status == KitchenTransaction.StatusType.Closed)
            {
                return false;
            }

            QsrQueue.GetInstance().SendCloseCheck(tx.Check);
            tx.Status = KitchenTransaction.StatusType.Closed;
            Log.InfoFormat("Close Kitchen Transaction, Kitchen Check Number: {0}, Remaining Count = {1}",
                tx.KitchenCheckNumber, this.txList.Count);
            return true;
        }
    }
}
