/*
 * Moves or copies the order items of a stored pre-order session into the user session attached to
 * a destination location, and lists pre-orders that came from other sites. Both copy entry points
 * go through one shared method. It checks that the destination session exists and that the
 * requesting device may edit it, then loads the pre-order. It adds cloned items with fresh ids and
 * then checks and decreases stock for only those new items. The move path adds the original items
 * unchanged and, when that succeeds, archives the pre-order and removes it from the pre-order
 * store.
 */
using Renrotec.DAL.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Renrotec.Common.Session;
using NodaTime;
using Renrotec.CacheManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.Common;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.PreOrder;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using PersistentData;
using Device = MELVAVEL.DTOAdapter.CALSAVOModels.Devices;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using System.IO;
using System.Reflection;
using Renrotec.FileUpdateQueue;
using Renrotec.TaxEngine.Management;
using OrderDTO = Renrotec.DAL.DTO.OrderItems.Order;
using log4net;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Sites;
using Unity;
using Renrotec.TransactionManagement;
using Newtonsoft.Json;
using CyvoFen.Toolbox.Scientist;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager, IDisposable, ISerializable
    {
        static readonly object _keySessionManager = new object();
        static readonly object _keySessionArchiving = new object();
        /// <summary>
        /// Process-wide cache; used below to read the current site id when filtering foreign
        /// pre-orders.
        /// </summary>
        static readonly CacheManager _cacheManager = CacheManager.Instance;
        /// <summary>
        /// Logger named after the declaring type, shared by every SessionManager instance.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns only the destination session id and drops any stock shortfall details, falling
        /// back to Guid.Empty if no response object comes back.
        /// </summary>
        public Guid CopyPreOrderToLocation(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId)
        {
            var response = CopyPreOrderToLocationShared(requestingDeviceId, preOrderSessionId, destinationLocationId);
            return response?.SessionId ?? Guid.Empty;
        }

        /// <summary>
        /// Same operation as CopyPreOrderToLocation, but the caller also receives the items found
        /// to have insufficient stock.
        /// </summary>
        public MoveOrCopyPreOrderToLocationResponse CopyPreOrderToLocation2(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId)
        {
            return CopyPreOrderToLocationShared(requestingDeviceId, preOrderSessionId, destinationLocationId);
        }

        /// <summary>
        /// The source pre-order is left untouched in the store. A missing destination session or
        /// pre-order, or a device that cannot edit the destination, ends the call with a
        /// FaultException before anything is added.
        /// </summary>
        private MoveOrCopyPreOrderToLocationResponse CopyPreOrderToLocationShared(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId)
        {
            var sess = GetUserSessionByLocationId(destinationLocationId);

            if (sess == null)
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(
                    String.Format(CommonResource.session_invalid_session, "NULL")), CommonResource.faultreason_InvalidSession);
            // validate query
            if (!IsSessionEditable(requestingDeviceId, sess.SessionId))
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(
                    String.Format(CommonResource.session_invalid_device_permissions, requestingDeviceId)), CommonResource.faultreason_SessionLocked);

            // Holds the retrieved pre-order session object; null means no pre-order exists under
            // the given id.
            var preorderSessionId = ObjectStore.RetrievePreOrderBySessionId(preOrderSessionId);

            if (preorderSessionId == null)
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(
                    String.Format(CommonResource.preordersession_invalid_session, preOrderSessionId)), CommonResource.faultreason_InvalidSession);

            // Only feeds the success or fail log line; a failed add does not stop the response or
            // the stock step.
            var movedItems = false;

            Log.DebugFormat("Initiated copy preorder to a location: PreOrderSessionId = {0}, DestinationSessionId = {1}, DestinationLocationId = {2}, RequestingDeviceId = {3}", preOrderSessionId, sess.SessionId, destinationLocationId, requestingDeviceId);

            // Id changes below are made on the items returned by Copy, which are the ones sent to
            // the destination.
            var items = new List<OrderItem>();
            foreach (var item in preorderSessionId.Order.GetOrderItemList())
            {
                items.Add(item.Copy());
            }
            foreach (var oi in items)
            {
                // Clone all the guid items.
                foreach (var component in oi.Components)
                {
                    // Each component and its serving options get new ids, so the copied rows
                    // cannot share keys with the pre-order's own rows.
                    component.OrderItemComponentId = Guid.NewGuid();
                    foreach (var servingOptionsComponent in component.MenuItemComponentServingOptions)
                    {
                        servingOptionsComponent.OrderItemServingOptionId = Guid.NewGuid();
                    }
                }

                foreach (var servingOption in oi.ServingOptions)
                {
                    // Item-level serving options are renumbered the same way as component-level
                    // ones.
                    servingOption.OrderItemServingOptionId = Guid.NewGuid();
                }

                // regenerate the Item Guid ID
                var newOrderItemId = Guid.NewGuid();
                // Maintain ParentOrderItemId references for menu item packages.
                items.Where(poi => poi.ParentOrderItemId.HasValue && poi.ParentOrderItemId.Value == oi.OrderItemId).Select(poi => { poi.ParentOrderItemId = newOrderItemId; return poi; }).ToList();
                // The parent re-pointing on the line above must run before this assignment,
                // because it matches children on the item's old id. ToList forces the lazy Select
                // to run. Example: package item A has id 1 and child B has ParentOrderItemId 1. A
                // is given new id 9, B's parent becomes 9, and only then does A's own id change to
                // 9.
                oi.OrderItemId = newOrderItemId;
            }

            // Items are added under the destination session on behalf of the requesting device;
            // the boolean result is only logged.
            movedItems = AddOrderItems(sess.SessionId, requestingDeviceId, items); // moving over the items

            Log.DebugFormat("{0} Add PreOrderItems {1} to Session {2} ", (movedItems? "Success" : "Fail"),preorderSessionId.SessionId,sess.SessionId);

            var response = new MoveOrCopyPreOrderToLocationResponse();
            response.SessionId = sess.SessionId;

            // The check covers only the items copied in by this call, so items already in the
            // destination session are not counted towards stock again.
            if (sess?.Order?.OrderItems?.Any() == true)
            {
                // The match works because the copies carry the freshly generated ids, so no
                // pre-existing destination item can collide with them.
                List<OrderItem> eligibleItems = sess.Order.OrderItems.GetItemsEligibleForStockLevelmaintenance()
                    .Where(i => items.Any(c => c.OrderItemId == i.OrderItemId)).ToList();
                if (eligibleItems.Any())
                {
                   
                    // Shortfalls are reported back to the caller, not enforced. The copied items
                    // stay in the session and stock levels are still decreased on the next step.
                    var outOfStockItems = SessionManager._sessionManager.GetItemsWithInsufficientStocks(eligibleItems);

                    response.SessionId = sess.SessionId;
                    response.ItemsWithInsufficientStocks = outOfStockItems;
                    //Move stock levels
                    SessionManager._sessionManager.DecreaseStockLevels(eligibleItems);
                }
            }

            // SessionId is always the destination session; ItemsWithInsufficientStocks stays unset
            // when the session has no items or none are eligible for stock tracking.
            return response;
        }

        /// <summary>
        /// This call should all us to move a preorder to a Location.
        /// </summary>
        public Guid MovePreOrderToLocation(Guid requestingDeviceId, Guid preOrderSessionId, Guid destinationLocationId)
        {
            // Validation matches the copy path. Unlike the copy, items are passed over with their
            // original ids and no stock check is made.
            var sess = GetUserSessionByLocationId(destinationLocationId);
            if(sess == null)
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(
                    String.Format(CommonResource.session_invalid_session, "NULL")), CommonResource.faultreason_InvalidSession);
            // validate query
            if (!IsSessionEditable(requestingDeviceId, sess.SessionId))
                throw new FaultException<RenrotecSessionLockedException>(new RenrotecSessionLockedException(
                    String.Format(CommonResource.session_invalid_device_permissions, requestingDeviceId)), CommonResource.faultreason_SessionLocked);

            var preorderSessionId = ObjectStore.RetrievePreOrderBySessionId(preOrderSessionId);

            if (preorderSessionId == null)
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(
                    String.Format(CommonResource.preordersession_invalid_session, preOrderSessionId)), CommonResource.faultreason_InvalidSession);

            Log.DebugFormat("Initiated move preorder to a location: PreOrderSessionId = {0}, DestinationSessionId = {1}, DestinationLocationId = {2}, RequestingDeviceId = {3}", preOrderSessionId, sess.SessionId, destinationLocationId, requestingDeviceId);

            // Archiving happens only when the add succeeds; otherwise the pre-order stays in the
            // store, but the destination session id is returned either way.
            if (AddOrderItems(sess.SessionId, requestingDeviceId, preorderSessionId.Order.GetOrderItemList())) // moving over the items
            {
                // add to archive
                MovePreOrderSessionToArchive(preorderSessionId);
            }
            return sess.SessionId;
        }

        /// <summary>
        /// Removal from the pre-order store depends on the archive call succeeding, so a failed
        /// archive leaves the pre-order in place and only logs an error. The method returns true in
        /// every case.
        /// </summary>
        public bool MovePreOrderSessionToArchive(UserSession preOrderSession)
        {
            if (ObjectStore.AddSessionToArchive(preOrderSession))
            {
                ObjectStore.RemovePreOrder(preOrderSession.SessionId);
            }
            else
            {
                Log.Error("Unable to Archive PreOrder Session For Some Unknown Reason...Probably NULL!");
            }
            return true;
        }

        public List<DAL.DTO.PreOrder.PreOrder> GetAllForeignPreOrders()
        {
            // May return null, in which case this method returns null rather than an empty list.
            var pos = ObjectStore.RetrievePreOrderItems(); // loads all the preorders objects

            List<DAL.DTO.PreOrder.PreOrder> preorders = null;
            if (pos != null)
            {
                preorders = new List<DAL.DTO.PreOrder.PreOrder>();
                // Keeps only pre-orders whose originating site differs from the current site,
                // which is why each result is marked IsLocal = false.
                foreach (var us in pos.Where(us => us.OriginatingSiteId != _cacheManager.CurrentSite.SiteId).ToList())
                {
                    // PreOrderId is taken from the session's TransactionId, and the order items
                    // come straight from the stored order.
                    preorders.Add(new DAL.DTO.PreOrder.PreOrder
                    {
                        CustomerName = us.CustomerName,
                        PreOrderId = us.TransactionId,
                        IsLocal = false,
                        SessionId = us.SessionId,
                        LastModifiedDate = us.ModifiedDate,
                        OrderItems = us.Order.GetOrderItemList()
                    });
                }
            }
            return preorders;
        }

        /// <summary>
        /// Singleton dictionary of sessions, exposed as a static field on the class.
        /// </summary>
        public static readonly SessionDictionary SessionDictionary = SessionDictionary.Instance;
        /// <summary>
        /// Built once when the type is initialised. The sessions folder setting is resolved against
        /// the directory of the executing assembly and normalised to a full path. Example: an
        /// assembly in "bin" with folder "Sessions" gives the full path of "bin/Sessions". The site
        /// server id and the maximum number of session versions are passed through from settings.
        /// </summary>
        private static PersistenceStrategy _persistence = new PersistenceStrategy(
                ApplicationSettings.SiteServerId,
                Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ApplicationSettings.SessionsFolder)),
                ApplicationSettings.MaxSessionVersions);

    }
}
