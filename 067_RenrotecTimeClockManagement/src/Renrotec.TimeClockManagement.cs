/*
 * Relays messages passed to PublishMessage onto a subject that callers observe through a
 * synchronized view, and separately listens to an incoming event stream, logging only break
 * punches on the time clock topic. The constructor subscribes to the incoming stream at once, and
 * Dispose stops only that subscription. Errors on either path are logged instead of thrown.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using log4net;

namespace Renrotec.TimeClockManagement
{
    /// <summary>
    /// Observes renrotec messages and logs the relevant time clock events.
    /// Messages handed to PublishMessage are exposed through the synchronized PublishedMessages stream.
    /// Dispose it to stop observing the incoming events.
    /// </summary>
    public class TimeCardNotificationSubscription : IDisposable
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public IObservable<Tuple<Renrotec.Common.Topic.RenrotecTopic, Common.Messages.RenrotecMessage>> PublishedMessages { get; }
        private readonly Subject<Tuple<Renrotec.Common.Topic.RenrotecTopic, Common.Messages.RenrotecMessage>> _publishedMessages = new Subject<Tuple<Renrotec.Common.Topic.RenrotecTopic, Common.Messages.RenrotecMessage>>();

        private readonly Func<TimeCardManager> _getCurrentTimeCardManager;
        private readonly IDisposable _subscription;

        public TimeCardNotificationSubscription(Func<TimeCardManager> getCurrentTimeCardManager, IObservable<Renrotec.Common.Events.RenrotecEventArgs> sentEvents)
        {
            _getCurrentTimeCardManager = getCurrentTimeCardManager;
            _subscription = sentEvents.Subscribe(OnReceivedRenrotecMessage);
            // Synchronize serializes notifications, so observers see one OnNext at a time even
            // when PublishMessage is called from several threads.
            PublishedMessages = _publishedMessages.Synchronize();
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }

        public bool PublishMessage(Renrotec.Common.Topic.RenrotecTopic t, Renrotec.Common.Messages.RenrotecMessage renrotecMsg)
        {
            try
            {
                // OnNext runs subscribers synchronously, so an exception thrown by an observer of
                // PublishedMessages lands in the catch below and becomes a false return.
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
                return true;
            }
            catch (Exception e)
            {
                Log.Error(e);
                return false;
            }
        }

        private void OnReceivedRenrotecMessage(Renrotec.Common.Events.RenrotecEventArgs e)
        {
            try
            {
                var topicOfEvent = e.Topic;

                switch (topicOfEvent)
                {
                    case Renrotec.Common.Topic.RenrotecTopic.TimeClock:

                        // Only BreakPunchReceived under the TimeClock topic produces a log entry;
                        // every other event or topic falls through without effect.
                        switch (e.Message.Event)
                        {
                            case Renrotec.Common.Events.RenrotecEvent.BreakPunchReceived:
                                Log.Debug("Received Renrotec.Topic.Seating + Renrotec.Event.BreakPunchReceived");
                                break;

                            default:
                                break;
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catching here stops a bad event, such as one whose Message is null, from
                // throwing back into the source stream's OnNext.
                Log.Error(ex);
            }
        }
    }
}
