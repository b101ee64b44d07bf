/*
 * Bridges the Renrotec event stream and table management in both directions. Incoming events from
 * the observable handed to the constructor are filtered down to external-system seating and passed
 * to whichever TableManager the supplied function returns at that moment. Outgoing messages pushed
 * through PublishMessage reach observers of PublishedMessages. Disposing ends only the incoming
 * subscription.
 */
using System;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Topic;
using log4net;
using System.Reflection;

namespace Renrotec.TableManagement
{
    public class TableNotificationSubscription : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly Func<TableManager> _getCurrentTableManager;
        private readonly IDisposable _subscription;

        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }

        public TableNotificationSubscription(Func<TableManager> getCurrentTableManager, IObservable<RenrotecEventArgs> sentEvents)
        {
            _getCurrentTableManager = getCurrentTableManager;
            _subscription = sentEvents.Subscribe(OnReceivedRenrotecMessage);
            // Observers see outgoing messages through a Synchronize() wrapper, so they get
            // notifications one at a time even when PublishMessage runs on several threads.
            this.PublishedMessages = _publishedMessages.Synchronize();
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        // publishes Messages to RenrotecClients
        public bool PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                // Subject.OnNext calls observers synchronously, so an observer that throws makes
                // this return false instead of propagating.
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                return false;
            }
        }

        private void OnReceivedRenrotecMessage(RenrotecEventArgs e)
        {
            try
            {
                RenrotecTopic topic = e.Topic;
                if (topic == RenrotecTopic.Seating && e.Message.Event == RenrotecEvent.TableSeatedViaExternalSystem)
                {
                    Log.Debug("Received Renrotec.Topic.Seating + Renrotec.Event.TableSeatedViaExternalSystem");
                    // The factory is called per event so the manager current at that moment is
                    // used; a null manager makes the event a no-op.
                    _getCurrentTableManager()?.SeatTableEx(e);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

    }
}
