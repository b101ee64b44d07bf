/*
 * Forwards table status changes to the configured table-management back end and, when an external
 * engine is configured, turns its table-seated events into TableSeated messages pushed to
 * PublishedMessages. Each SetTable call goes through GuestSystemFactory, so the engine setting is
 * re-read and a simulator object is built anew per call. Seated events flow from the handler
 * through CreateSeatTableMessage and PublishMessage into the subject. StopTableEventListener
 * detaches the handler that StartTableEventListener attached.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using CyvoFen.Framework.Core;
using Renrotec.DAL;
using Renrotec.GuestEngine.Interfaces;
using log4net;

namespace Renrotec.GuestEngine.GuestManagement
{
    public static class Manager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Published Messages Subject

        /// <summary>
        /// Messages pushed while nobody is subscribed are not kept for later subscribers;
        /// PublishedMessages wraps the subject with Synchronize so observers never receive
        /// overlapping notifications from several threads.
        /// </summary>
        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        /// <summary>
        /// Publishes all messages that are published by the Manager
        /// </summary>
        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; } = _publishedMessages.Synchronize();
        #endregion Published Messages Subject


        public static void SetTableOpened(int tableNumber, int guestCount)
        {
            GuestSystemFactory.Instance.GetTableManagement().SeatTable(tableNumber, guestCount);
        }

        public static void SetTableDirtied(int tableNumber)
        {
            GuestSystemFactory.Instance.GetTableManagement().SetTableDirtied(tableNumber);
        }

        public static void SetTableCheckPaid(int tableNumber, int checkNumber)
        {
            GuestSystemFactory.Instance.GetTableManagement().SetTableCheckPaid(tableNumber, checkNumber);
        }

        public static void SetTableCleared(int tableNumber)
        {
            GuestSystemFactory.Instance.GetTableManagement().SetTableCleared(tableNumber);
        }

        public static void StartTableEventListener()
        {
            var settingValue = SystemSettings.Instance.GetSetting(SettingCategory.Table, SettingName.TableManagementEngine);

            string guestMgmt;

            if (settingValue == null)
            {
                Log.Error("System Setting is missing: " + SettingName.TableManagementEngine + ", If this is a new installation, restart the order entry service after the first deploy.");
                // A missing setting is treated as "Simulator", so the check below leaves the
                // listener off instead of throwing as the factory would.
                guestMgmt = "Simulator";
            }
            else
            {
                guestMgmt = settingValue.Value;
            }
            
            // The match is case-sensitive; for example "QSR" starts the listener, while an empty
            // value, "Simulator" or "GuestManagementSimulator" leave it off.
            if (!string.IsNullOrEmpty(guestMgmt) && !guestMgmt.Contains("Simulator"))
            {
                ITableEventListener listener = GuestSystemFactory.Instance.GetTableEventListener();
                // The handler is attached before Start so that no seated event raised during
                // start-up goes unhandled.
                listener.OnTableSeated += OnTableSeatedHandler;
                listener.Start();
            }

        }

        public static void StopTableEventListener()
        {
            ITableEventListener listener = GuestSystemFactory.Instance.GetTableEventListener();

            listener.Stop();
            // Stop runs first so the listener stops raising events before the handler is detached.
            listener.OnTableSeated -= OnTableSeatedHandler;
        }

        private static void OnTableSeatedHandler(object sender, TableSeatedEventArg e)
        {
            Log.InfoFormat("OnTableSeatedHandler: Table = {0}", e.TableNumber);

            var locationDal = new LocationDal();
            
            // The external system's table number is matched against a location's ExternalCode;
            // without a match nothing is published.
            var location = locationDal.SelectRecordByExternalCode(e.TableNumber);

            if (location != null)
            {
                // The system user id becomes both the DeviceId attribute and the message SourceId.
                RenrotecMessage renrotecMsg = CreateSeatTableMessage(
                    SystemSettings.RenrotecSystemUserId,
                    location.LocationId,
                    e.GuestCount);

                PublishMessage(RenrotecTopic.LocationTransactionMgmt, renrotecMsg);
            }
            else
            {
                Log.WarnFormat("Table #{0} is unknown.  ExternalCode map value might be missing.", e.TableNumber);
            }
        }

        


        private static void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                // Subject.OnNext calls subscribers synchronously, so an exception thrown by any
                // observer surfaces here and is only logged, leaving the seated-event handler
                // running.
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private static RenrotecMessage CreateSeatTableMessage(Guid deviceId, Guid locationId, int numberInParty)
        {
            // Builds a single NumberInParty entry whose attributes carry DeviceId and, when known,
            // LocationId; for example, 4 guests gives Value "4".
            IList<MessageInfo> messages = new List<MessageInfo>();

            var seatTableMsg = new MessageInfo()
            {
                Name = "NumberInParty",
                Value = numberInParty.ToString(),
            };

            // device id
            var msgInfo = new MessageInfoAttrib()
            {
                Name = "DeviceId",
                Value = deviceId.ToString(),
            };

            seatTableMsg.MessageAttrbutes.Add(msgInfo);

            // LocationId
            if (!locationId.IsEmpty())
            {
                msgInfo = new MessageInfoAttrib()
                {
                    Name = "LocationId",
                    Value = locationId.ToString(),
                };

                seatTableMsg.MessageAttrbutes.Add(msgInfo);
            }

            messages.Add(seatTableMsg);

            // The prepared data is marked High priority while the outer message is created as
            // Normal.
            var messageData = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.LocationTransactionMgmt, RenrotecEvent.TableSeated, MessagePriorityType.High, messages);
            var renrotecMsg = new RenrotecMessage(MessagePriorityType.Normal, messageData);

            renrotecMsg.Event = RenrotecEvent.TableSeated;
            renrotecMsg.SourceId = deviceId;
            renrotecMsg.LocationId = locationId;

            return renrotecMsg;
        }
    }
}
