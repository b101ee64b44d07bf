/*
 * Builds and sends change notifications through an ISessionManager when order items in a user
 * session change. The two adjustment methods look up the affected items separately on the order
 * side and the check side of the session. They wrap each set in an OrderItemEventDetail and pass
 * it to SendOrderOrderItemChangedMessages or SendCheckOrderItemChangedMessages, which log the
 * event and pick a SendOn…ChangedMessage overload. Gratuity changes go only through
 * SendGratuityUpdatedMessage, because the check sender drops that event type. No state is shared
 * apart from the logger.
 */
using System.Linq;
using System.Reflection;
using Renrotec.Common.Events;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.OrderManagement.Data;
using Renrotec.SessionManagement;
using log4net;

namespace Renrotec.OrderManagement {
  public static class SocketMessageHandler {
    /// <summary>
    /// Logger named after the declaring type, so every entry written by these methods carries this
    /// class's name.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private const string ObsoleteReason = "This breaks dependency injection; use extensions in ISessionManagerExtensions instead";

    [System.Obsolete(ObsoleteReason)]
    public static void SendOrderItemAdjustmentAddedMessages(ISessionManager sessionManager, UserSession session, System.Guid deviceId, System.Collections.Generic.IEnumerable<System.Guid> affectedOrderItemIds, System.Collections.Generic.List<OrderAdjustment> adjustments, System.Guid checkId) {
      // The order side and the check side are looked up separately from the same ids, and each
      // side then gets an adjusted message carrying the adjustments, followed by an ordered
      // message carrying checkId.
      var affectedOrderItemsOrderIds = session.GetOrderItemsFromSessionOrderByIds(affectedOrderItemIds);
      SendOrderOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<OrderChangedEventType>(session, deviceId, OrderChangedEventType.OrderItemAdjusted, affectedOrderItemsOrderIds, adjustments));
      SendOrderOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<OrderChangedEventType>(session, deviceId, OrderChangedEventType.ProductsOrdered, affectedOrderItemsOrderIds, checkId));

      // The check-side lookup is independent of the order side, so an item can produce order
      // messages, check messages or both. If this lookup finds nothing, the check messages are
      // only logged as warnings and dropped.
      var affectedOrderItemsCheckIds = session.GetOrderItemsFromSessionChecksByIds(affectedOrderItemIds);
      SendCheckOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<CheckChangedEventType>(session, deviceId, CheckChangedEventType.OrderItemAdjusted, affectedOrderItemsCheckIds, adjustments));
      SendCheckOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<CheckChangedEventType>(session, deviceId, CheckChangedEventType.ChecksOrdered, affectedOrderItemsCheckIds, checkId));
    }

    [System.Obsolete(ObsoleteReason)]
    public static void SendOrderItemAdjustmentsRemovedMessages(ISessionManager sessionManager, UserSession originalSessionState, UserSession session, System.Guid deviceId, System.Guid affectedOrderItemId, System.Guid adjustmentId, System.Collections.Generic.List<OrderItem> outputOrderItems, System.Guid checkId) {
      // Existence is checked in originalSessionState rather than session; when the id is not on
      // the order side there, both order-side messages are skipped.
      var toOrderOrderItem = originalSessionState.GetOrderItemsFromSessionOrderByIds(new[] { affectedOrderItemId }).FirstOrDefault();

      if (toOrderOrderItem != null) {
        // The removed message lists the output items as found in originalSessionState, while the
        // ordered message below lists them as found in session.
        SendOrderOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<OrderChangedEventType>(
          session,
          deviceId,
          OrderChangedEventType.OrderItemAdjustmentsRemoved,
          originalSessionState.GetOrderItemsFromSessionOrder(outputOrderItems),
          checkId));

        SendOrderOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<OrderChangedEventType>(
          session,
          deviceId,
          OrderChangedEventType.ProductsOrdered,
          session.GetOrderItemsFromSessionOrder(outputOrderItems),
          checkId));
      }

      var checkOrderItem = originalSessionState.GetOrderItemsFromSessionChecksByIds(new[] { affectedOrderItemId }).FirstOrDefault();

      if (checkOrderItem != null) {
        // The adjustment is taken from the item in originalSessionState by adjustmentId, so the
        // removed message can name it in its adjustments list.
        var correctAdjustment = checkOrderItem.OrderItemAdjustments.FirstOrDefault(a => a.AdjustmentId == adjustmentId);

        //...send "Removed" message to the original check and "Ordered" message to the new one
        SendCheckOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<CheckChangedEventType>(
          session,
          deviceId,
          CheckChangedEventType.OrderItemAdjustmentsRemoved,
          originalSessionState.GetOrderItemsFromSessionChecks(outputOrderItems),
          new System.Collections.Generic.List<OrderAdjustment> { correctAdjustment }));

        SendCheckOrderItemChangedMessages(sessionManager, new OrderItemEventDetail<CheckChangedEventType>(
          session,
          deviceId,
          CheckChangedEventType.ChecksOrdered,
          session.GetOrderItemsFromSessionChecks(outputOrderItems),
          checkId));
      }
    }

    [System.Obsolete(ObsoleteReason)]
    public static void SendCheckOrderItemChangedMessages(ISessionManager sessionManager, OrderItemEventDetail<CheckChangedEventType> changeEventDetail) {
      Log.InfoFormat("SendOnCheckOrderItemChanged event fired {0}:{1}:{2}", changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType);
      // GratuityUpdated is refused here, and null or empty item lists are only logged. Non-empty
      // adjustments select the adjustments overload; otherwise checkId is sent. For example, two
      // items with an empty adjustments list go out with checkId.
      if (changeEventDetail.EventType != CheckChangedEventType.GratuityUpdated && !changeEventDetail.OrderItems.IsNullOrEmpty()) {
        if ((changeEventDetail.OrderItemAdjustments != null) && changeEventDetail.OrderItemAdjustments.Any()) {
          sessionManager.SendOnCheckChangedMessage(changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType, changeEventDetail.OrderItems, changeEventDetail.OrderItemAdjustments);
        } else {
          sessionManager.SendOnCheckChangedMessage(changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType, changeEventDetail.OrderItems, changeEventDetail.CheckId);
        }
      } else {
        Log.WarnFormat("SendOnCheckOrderItemChanged not sent - either GratuityUpdated or empty OrderItems. {0}:{1}:{2}", changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType);
      }
    }

    [System.Obsolete(ObsoleteReason)]
    public static void SendGratuityUpdatedMessage(ISessionManager sessionManager, OrderItemEventDetail<CheckChangedEventType> changeEventDetail) {
      // The event type is fixed to GratuityUpdated whatever changeEventDetail.EventType holds.
      // Only Session and DeviceId are read from the detail, and the event-args overload is used
      // instead of one taking items.
      var changedEventArgs = new CheckChangedEventArgs(changeEventDetail.Session, changeEventDetail.DeviceId, CheckChangedEventType.GratuityUpdated);
      sessionManager.SendOnCheckChangedMessage(changeEventDetail.Session, changeEventDetail.DeviceId, changedEventArgs);
    }

    [System.Obsolete(ObsoleteReason)]
    public static void SendOrderOrderItemChangedMessages(ISessionManager sessionManager, OrderItemEventDetail<OrderChangedEventType> changeEventDetail) {
      Log.InfoFormat("SendOnOrderOrderItemChanged event fired {0}:{1}:{2}", changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType);

      // Only null is tested here, unlike the check sender. An empty adjustments list still selects
      // the overload that passes adjustments, and empty item lists are still sent.
      if (changeEventDetail.OrderItemAdjustments == null) {
        sessionManager.SendOnOrderChangedMessage(changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType, changeEventDetail.OrderItems);
      } else {
        sessionManager.SendOnOrderChangedMessage(changeEventDetail.Session, changeEventDetail.DeviceId, changeEventDetail.EventType, changeEventDetail.OrderItems, changeEventDetail.OrderItemAdjustments);
      }
    }
  }
}
