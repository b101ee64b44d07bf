namespace Renrotec.OnlineOrderManagement.OrderServices {
    using System.Diagnostics;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough()]
    public class OrderServiceClient : System.ServiceModel.ClientBase<IOrderService>, IOrderService {
        
        public OrderServiceClient() {
        }
        
        public OrderServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OrderServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrderServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OrderServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public global::Renrotec.OnlineOrderManagement.OrderServices.RemoveOrderItemAdjustmentResponse[] RemoveOrderItemAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustments) {
            return base.Channel.RemoveOrderItemAdjustments(sessionId, deviceId, adjustments);
        }
        
        public bool AddCheckAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment) {
            return base.Channel.AddCheckAdjustments(sessionId, deviceId, adjustment);
        }
        
        public bool RemoveCheckAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment) {
            return base.Channel.RemoveCheckAdjustment(sessionId, deviceId, adjustment);
        }
        
        public void SubmitScheduledOrderToKitchen(System.Guid sessionId) {
            base.Channel.SubmitScheduledOrderToKitchen(sessionId);
        }
        
        public bool CheckOrderTimeAvailability(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime) {
            return base.Channel.CheckOrderTimeAvailability(sessionId, deviceId, newPickUpTime);
        }
        
        public void SetSuspenseListOrderTransactionType(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderTransactionType type) {
            base.Channel.SetSuspenseListOrderTransactionType(sessionId, deviceId, type);
        }
        
        public System.Guid FinalizeAdvanceOrder(System.Guid sessionId, System.Guid deviceId, string guestName) {
            return base.Channel.FinalizeAdvanceOrder(sessionId, deviceId, guestName);
        }
        
        public global::Renrotec.DAL.DTO.OrderItems.ScheduledOrderDetail[] GetAdvanceOrderDetails(System.Guid deviceId, System.DateTime businessStartDate, System.DateTime businessEndDate) {
            return base.Channel.GetAdvanceOrderDetails(deviceId, businessStartDate, businessEndDate);
        }
        
        public System.Guid RetrieveAdvanceOrderByTransactionId(System.Guid deviceId, int transactionId) {
            return base.Channel.RetrieveAdvanceOrderByTransactionId(deviceId, transactionId);
        }
        
        public System.Guid RetrieveAdvanceOrderBySessionId(System.Guid deviceId, System.Guid sessionId) {
            return base.Channel.RetrieveAdvanceOrderBySessionId(deviceId, sessionId);
        }
        
        public bool RequestItemLock(System.Guid sessionId, System.Guid deviceId, System.Guid[] orderItemIds) {
            return base.Channel.RequestItemLock(sessionId, deviceId, orderItemIds);
        }
        
        public bool RescindItemLock(System.Guid sessionId, System.Guid deviceId, System.Guid[] orderItemIds) {
            return base.Channel.RescindItemLock(sessionId, deviceId, orderItemIds);
        }
        
        public bool RequestOrderLock(System.Guid sessionId, System.Guid deviceId, System.Guid orderId) {
            return base.Channel.RequestOrderLock(sessionId, deviceId, orderId);
        }
        
        public bool RescindOrderLock(System.Guid sessionId, System.Guid deviceId, System.Guid orderId) {
            return base.Channel.RescindOrderLock(sessionId, deviceId, orderId);
        }
        
        public global::Renrotec.DAL.DTO.OrderItems.ScheduledOrderDetail[] GetScheduledOrderDetails(System.Guid deviceId) {
            return base.Channel.GetScheduledOrderDetails(deviceId);
        }
        
        public bool SubmitTakeOutSessionToSchedule(System.Guid sessionId, System.DateTime pickupTime) {
            return base.Channel.SubmitTakeOutSessionToSchedule(sessionId, pickupTime);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.PickupResponse SetScheduledOrderTime(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime) {
            return base.Channel.SetScheduledOrderTime(sessionId, deviceId, newPickUpTime);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.PickupResponse UpdateScheduledOrderTime(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime) {
            return base.Channel.UpdateScheduledOrderTime(sessionId, deviceId, newPickUpTime);
        }
        
        public bool PauseScheduledOrder(System.Guid sessionId, System.Guid deviceId) {
            return base.Channel.PauseScheduledOrder(sessionId, deviceId);
        }
        
        public bool ResumeScheduledOrder(System.Guid sessionId, System.Guid deviceId) {
            return base.Channel.ResumeScheduledOrder(sessionId, deviceId);
        }
        
        public bool CancelScheduledOrder(System.Guid sessionId, System.Guid deviceId) {
            return base.Channel.CancelScheduledOrder(sessionId, deviceId);
        }
        
        public int GetLocalTransactionNumber_Online(System.Guid remoteSessionId, System.Guid remoteSiteId) {
            return base.Channel.GetLocalTransactionNumber_Online(remoteSessionId, remoteSiteId);
        }
        
        public global::Renrotec.OnlineOrderManagement.StatusTypes SubmitPreOrder_Online(System.Guid sessionId, System.Guid siteId) {
            return base.Channel.SubmitPreOrder_Online(sessionId, siteId);
        }
        
        public global::Renrotec.OnlineOrderManagement.StatusTypes SubmitTakeOutOrder_Online(System.Guid sessionId, System.Guid siteId, System.DateTime pickupTime) {
            return base.Channel.SubmitTakeOutOrder_Online(sessionId, siteId, pickupTime);
        }
        
        public bool AddItems_Online(System.Guid sessionId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] orderItems) {
            return base.Channel.AddItems_Online(sessionId, orderItems);
        }
        
        public bool UpdateOrderItems_Online(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] orderItems) {
            return base.Channel.UpdateOrderItems_Online(sessionId, deviceId, orderItems);
        }
        
        public global::Renrotec.DAL.DTO.OrderItems.OrderItem GetOrderItem_Online(System.Guid sessionId, System.Guid deviceId, System.Guid orderItemId) {
            return base.Channel.GetOrderItem_Online(sessionId, deviceId, orderItemId);
        }
        
        public global::Renrotec.DAL.DTO.Payments.Check RemoveItems_Online(System.Guid sessionId, System.Guid[] orderItems) {
            return base.Channel.RemoveItems_Online(sessionId, orderItems);
        }
        
        public bool AssociateCustomerToSession_Online(System.Guid sessionId, System.Guid customerId) {
            return base.Channel.AssociateCustomerToSession_Online(sessionId, customerId);
        }
        
        public bool DisassociateCustomerFromSession_Online(System.Guid sessionId, System.Guid customerId) {
            return base.Channel.DisassociateCustomerFromSession_Online(sessionId, customerId);
        }

        public global::Renrotec.OnlineOrderManagement.StatusTypes ReceiveOrder_Online(global::Renrotec.OnlineOrderManagement.Messages.OnlineOrderMessage msg) {
            return base.Channel.ReceiveOrder_Online(msg);
        }
        
        public bool AddCheck(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.Payments.Check check) {
            return base.Channel.AddCheck(sessionId, deviceId, check);
        }
        
        public bool CreateCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId) {
            return base.Channel.CreateCheck(sessionId, deviceId, checkId);
        }
        
        public bool CreateCheckEx(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderType type) {
            return base.Channel.CreateCheckEx(sessionId, deviceId, checkId, type);
        }
        
        public global::Renrotec.DAL.DTO.Payments.Check GetCheck(int transactionId, System.DateTime businessDate) {
            return base.Channel.GetCheck(transactionId, businessDate);
        }
        
        public global::Renrotec.DAL.DTO.Payments.Check[] GetChecksByBusinessDate(System.DateTime businessDate) {
            return base.Channel.GetChecksByBusinessDate(businessDate);
        }
        
        public global::Renrotec.DAL.DTO.Payments.Check[] GetOpenChecks() {
            return base.Channel.GetOpenChecks();
        }
        
        public bool DeleteCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId) {
            return base.Channel.DeleteCheck(sessionId, deviceId, checkId);
        }
        
        public global::Renrotec.DAL.DTO.OrderItems.OrderItem[] SplitCheckItem(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid purchasedItemId, float leftQuantity, float rightQuantity, System.Nullable<System.Guid> userId) {
            return base.Channel.SplitCheckItem(sessionId, deviceId, checkId, purchasedItemId, leftQuantity, rightQuantity, userId);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddCheckOrderItemResponse[] AddItemsToCheckAndSubmit(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] purchasedItemIds, global::Renrotec.DAL.DTO.OrderType type, string guestName, System.Nullable<System.Guid> userId, bool submitToKitchen) {
            return base.Channel.AddItemsToCheckAndSubmit(sessionId, deviceId, checkId, purchasedItemIds, type, guestName, userId, submitToKitchen);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddCheckOrderItemResponse[] AddItemsToCheckAndSubmit2(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] purchasedItemIds, global::Renrotec.DAL.DTO.OrderType type, global::Renrotec.DAL.DTO.OrderItems.KitchenPriority priority, string guestName, System.Nullable<System.Guid> userId, bool submitToKitchen) {
            return base.Channel.AddItemsToCheckAndSubmit2(sessionId, deviceId, checkId, purchasedItemIds, type, priority, guestName, userId, submitToKitchen);
        }
        
        public global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse[] AddGiftCardItemsToCheckAndActivate(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] items, System.Nullable<System.Guid> userId) {
            return base.Channel.AddGiftCardItemsToCheckAndActivate(sessionId, deviceId, checkId, items, userId);
        }
        
        public global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse AddGiftCardItemToCheckAndReload(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId) {
            return base.Channel.AddGiftCardItemToCheckAndReload(sessionId, deviceId, checkId, item, userId);
        }
        
        public global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse AddGiftCardItemToCheckAndCashout(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId) {
            return base.Channel.AddGiftCardItemToCheckAndCashout(sessionId, deviceId, checkId, item, userId);
        }
        
        public bool AddDepositItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId) {
            return base.Channel.AddDepositItemToCheck(sessionId, deviceId, checkId, item, userId);
        }
        
        public bool AddDepositRefundItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId) {
            return base.Channel.AddDepositRefundItemToCheck(sessionId, deviceId, checkId, item, userId);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddRefundItemsToCheckResponse AddRefundItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId) {
            return base.Channel.AddRefundItemToCheck(sessionId, deviceId, checkId, item, userId);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddRefundItemsToCheckResponse[] AddRefundItemsToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] items, System.Nullable<System.Guid> userId) {
            return base.Channel.AddRefundItemsToCheck(sessionId, deviceId, checkId, items, userId);
        }
        
        public bool UpdateCheckGuestName(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, string guestName) {
            return base.Channel.UpdateCheckGuestName(sessionId, deviceId, checkId, guestName);
        }
        
        public bool UpdateSplitPaymentMethod(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.Payments.PaymentSplitType splitType) {
            return base.Channel.UpdateSplitPaymentMethod(sessionId, deviceId, checkId, splitType);
        }
        
        public bool SubmitCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId) {
            return base.Channel.SubmitCheck(sessionId, deviceId, checkId);
        }
        
        public System.Guid ParkSession(System.Guid sessionId, System.Guid deviceId) {
            return base.Channel.ParkSession(sessionId, deviceId);
        }
        
        public bool UnparkSession(System.Guid sessionId, System.Guid deviceId, System.Guid locationId) {
            return base.Channel.UnparkSession(sessionId, deviceId, locationId);
        }
        
        public global::Renrotec.DAL.DTO.OrderItems.ExpediteReason[] GetExpediteReasonList() {
            return base.Channel.GetExpediteReasonList();
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.ExpediteOrderItemResponse[] UnExpediteOrderItem(System.Guid sessionId, System.Guid deviceId, System.Guid[] expeditedItems) {
            return base.Channel.UnExpediteOrderItem(sessionId, deviceId, expeditedItems);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.ExpediteOrderItemResponse[] ExpediteOrderItem(System.Guid sessionId, System.Guid deviceId, System.Guid[] expeditedItems, System.Guid userId, System.Guid expediteReasonId) {
            return base.Channel.ExpediteOrderItem(sessionId, deviceId, expeditedItems, userId, expediteReasonId);
        }
        
        public bool CancelOrder(System.Guid sessionId, System.Guid deviceId) {
            return base.Channel.CancelOrder(sessionId, deviceId);
        }
        
        public bool SubmitOrder(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderType type, string guestName) {
            return base.Channel.SubmitOrder(sessionId, deviceId, type, guestName);
        }
        
        public global::Renrotec.DAL.DTO.PreOrder.PreOrder SubmitPreOrder(System.Guid sessionId, System.Guid deviceId, string customerName) {
            return base.Channel.SubmitPreOrder(sessionId, deviceId, customerName);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemResponse[] AddItems(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] addItems1) {
            return base.Channel.AddItems(sessionId, deviceId, addItems1);
        }
        
        public bool RemoveItems(System.Guid sessionId, System.Guid deviceId, System.Guid[] removeItems1) {
            return base.Channel.RemoveItems(sessionId, deviceId, removeItems1);
        }
        
        public bool UpdateOrder(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.Order order) {
            return base.Channel.UpdateOrder(sessionId, deviceId, order);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateOrderItems(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] order, bool lockItems) {
            return base.Channel.UpdateOrderItems(sessionId, deviceId, order, lockItems);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateOrderItemProperties(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] order, bool lockItems) {
            return base.Channel.UpdateOrderItemProperties(sessionId, deviceId, order, lockItems);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateCheckItemOrderType(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] items, global::Renrotec.DAL.DTO.OrderType type) {
            return base.Channel.UpdateCheckItemOrderType(sessionId, deviceId, checkId, items, type);
        }
        
        public global::Renrotec.DAL.DTO.PreOrder.PreOrder[] GetPreOrderByName(System.Guid sessionId, System.Guid deviceId, string customerName) {
            return base.Channel.GetPreOrderByName(sessionId, deviceId, customerName);
        }
        
        public global::Renrotec.DAL.DTO.PreOrder.PreOrder GetPreOrderById(System.Guid sessionId, System.Guid deviceId, int id) {
            return base.Channel.GetPreOrderById(sessionId, deviceId, id);
        }
        
        public bool PrintPreOrderById(System.Guid sessionId, System.Guid deviceId, int id) {
            return base.Channel.PrintPreOrderById(sessionId, deviceId, id);
        }
        
        public bool MovePreOrderToLocation(System.Guid deviceId, System.Guid sessionId, System.Guid destinationLocationId) {
            return base.Channel.MovePreOrderToLocation(deviceId, sessionId, destinationLocationId);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse AddOrderItemAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment) {
            return base.Channel.AddOrderItemAdjustment(sessionId, deviceId, adjustment);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse[] AddOrderItemAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustment) {
            return base.Channel.AddOrderItemAdjustments(sessionId, deviceId, adjustment);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse[] AddCompCardAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCard cardInfo, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustments) {
            return base.Channel.AddCompCardAdjustments(sessionId, deviceId, cardInfo, adjustments);
        }
        
        public global::Renrotec.OnlineOrderManagement.OrderServices.RemoveOrderItemAdjustmentResponse RemoveOrderItemAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment) {
            return base.Channel.RemoveOrderItemAdjustment(sessionId, deviceId, adjustment);
        }
    }
}
