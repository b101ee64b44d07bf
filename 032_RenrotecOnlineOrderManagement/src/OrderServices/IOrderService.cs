namespace Renrotec.OnlineOrderManagement.OrderServices {
    
    
    // The contract of a remote site's OrderService as OrderServiceClient declares it (the
    // site's own Renrotec.WebServices.IOrderService, default service namespace).
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="OrderServices.IOrderService")]
    public interface IOrderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RemoveOrderItemAdjustments", ReplyAction="http://tempuri.org/IOrderService/RemoveOrderItemAdjustmentsResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.RemoveOrderItemAdjustmentResponse[] RemoveOrderItemAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddCheckAdjustments", ReplyAction="http://tempuri.org/IOrderService/AddCheckAdjustmentsResponse")]
        bool AddCheckAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RemoveCheckAdjustment", ReplyAction="http://tempuri.org/IOrderService/RemoveCheckAdjustmentResponse")]
        bool RemoveCheckAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitScheduledOrderToKitchen", ReplyAction="http://tempuri.org/IOrderService/SubmitScheduledOrderToKitchenResponse")]
        void SubmitScheduledOrderToKitchen(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CheckOrderTimeAvailability", ReplyAction="http://tempuri.org/IOrderService/CheckOrderTimeAvailabilityResponse")]
        bool CheckOrderTimeAvailability(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SetSuspenseListOrderTransactionType", ReplyAction="http://tempuri.org/IOrderService/SetSuspenseListOrderTransactionTypeResponse")]
        void SetSuspenseListOrderTransactionType(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderTransactionType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/FinalizeAdvanceOrder", ReplyAction="http://tempuri.org/IOrderService/FinalizeAdvanceOrderResponse")]
        System.Guid FinalizeAdvanceOrder(System.Guid sessionId, System.Guid deviceId, string guestName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetAdvanceOrderDetails", ReplyAction="http://tempuri.org/IOrderService/GetAdvanceOrderDetailsResponse")]
        global::Renrotec.DAL.DTO.OrderItems.ScheduledOrderDetail[] GetAdvanceOrderDetails(System.Guid deviceId, System.DateTime businessStartDate, System.DateTime businessEndDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RetrieveAdvanceOrderByTransactionId", ReplyAction="http://tempuri.org/IOrderService/RetrieveAdvanceOrderByTransactionIdResponse")]
        System.Guid RetrieveAdvanceOrderByTransactionId(System.Guid deviceId, int transactionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RetrieveAdvanceOrderBySessionId", ReplyAction="http://tempuri.org/IOrderService/RetrieveAdvanceOrderBySessionIdResponse")]
        System.Guid RetrieveAdvanceOrderBySessionId(System.Guid deviceId, System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RequestItemLock", ReplyAction="http://tempuri.org/IOrderService/RequestItemLockResponse")]
        bool RequestItemLock(System.Guid sessionId, System.Guid deviceId, System.Guid[] orderItemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RescindItemLock", ReplyAction="http://tempuri.org/IOrderService/RescindItemLockResponse")]
        bool RescindItemLock(System.Guid sessionId, System.Guid deviceId, System.Guid[] orderItemIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RequestOrderLock", ReplyAction="http://tempuri.org/IOrderService/RequestOrderLockResponse")]
        bool RequestOrderLock(System.Guid sessionId, System.Guid deviceId, System.Guid orderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RescindOrderLock", ReplyAction="http://tempuri.org/IOrderService/RescindOrderLockResponse")]
        bool RescindOrderLock(System.Guid sessionId, System.Guid deviceId, System.Guid orderId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetScheduledOrderDetails", ReplyAction="http://tempuri.org/IOrderService/GetScheduledOrderDetailsResponse")]
        global::Renrotec.DAL.DTO.OrderItems.ScheduledOrderDetail[] GetScheduledOrderDetails(System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitTakeOutSessionToSchedule", ReplyAction="http://tempuri.org/IOrderService/SubmitTakeOutSessionToScheduleResponse")]
        bool SubmitTakeOutSessionToSchedule(System.Guid sessionId, System.DateTime pickupTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SetScheduledOrderTime", ReplyAction="http://tempuri.org/IOrderService/SetScheduledOrderTimeResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.PickupResponse SetScheduledOrderTime(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateScheduledOrderTime", ReplyAction="http://tempuri.org/IOrderService/UpdateScheduledOrderTimeResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.PickupResponse UpdateScheduledOrderTime(System.Guid sessionId, System.Guid deviceId, System.DateTime newPickUpTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/PauseScheduledOrder", ReplyAction="http://tempuri.org/IOrderService/PauseScheduledOrderResponse")]
        bool PauseScheduledOrder(System.Guid sessionId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/ResumeScheduledOrder", ReplyAction="http://tempuri.org/IOrderService/ResumeScheduledOrderResponse")]
        bool ResumeScheduledOrder(System.Guid sessionId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CancelScheduledOrder", ReplyAction="http://tempuri.org/IOrderService/CancelScheduledOrderResponse")]
        bool CancelScheduledOrder(System.Guid sessionId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetLocalTransactionNumber_Online", ReplyAction="http://tempuri.org/IOrderService/GetLocalTransactionNumber_OnlineResponse")]
        int GetLocalTransactionNumber_Online(System.Guid remoteSessionId, System.Guid remoteSiteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitPreOrder_Online", ReplyAction="http://tempuri.org/IOrderService/SubmitPreOrder_OnlineResponse")]
        global::Renrotec.OnlineOrderManagement.StatusTypes SubmitPreOrder_Online(System.Guid sessionId, System.Guid siteId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitTakeOutOrder_Online", ReplyAction="http://tempuri.org/IOrderService/SubmitTakeOutOrder_OnlineResponse")]
        global::Renrotec.OnlineOrderManagement.StatusTypes SubmitTakeOutOrder_Online(System.Guid sessionId, System.Guid siteId, System.DateTime pickupTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddItems_Online", ReplyAction="http://tempuri.org/IOrderService/AddItems_OnlineResponse")]
        bool AddItems_Online(System.Guid sessionId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] orderItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateOrderItems_Online", ReplyAction="http://tempuri.org/IOrderService/UpdateOrderItems_OnlineResponse")]
        bool UpdateOrderItems_Online(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] orderItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetOrderItem_Online", ReplyAction="http://tempuri.org/IOrderService/GetOrderItem_OnlineResponse")]
        global::Renrotec.DAL.DTO.OrderItems.OrderItem GetOrderItem_Online(System.Guid sessionId, System.Guid deviceId, System.Guid orderItemId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RemoveItems_Online", ReplyAction="http://tempuri.org/IOrderService/RemoveItems_OnlineResponse")]
        global::Renrotec.DAL.DTO.Payments.Check RemoveItems_Online(System.Guid sessionId, System.Guid[] orderItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AssociateCustomerToSession_Online", ReplyAction="http://tempuri.org/IOrderService/AssociateCustomerToSession_OnlineResponse")]
        bool AssociateCustomerToSession_Online(System.Guid sessionId, System.Guid customerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/DisassociateCustomerFromSession_Online", ReplyAction="http://tempuri.org/IOrderService/DisassociateCustomerFromSession_OnlineResponse")]
        bool DisassociateCustomerFromSession_Online(System.Guid sessionId, System.Guid customerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/ReceiveOrder_Online", ReplyAction="http://tempuri.org/IOrderService/ReceiveOrder_OnlineResponse")]
        global::Renrotec.OnlineOrderManagement.StatusTypes ReceiveOrder_Online(global::Renrotec.OnlineOrderManagement.Messages.OnlineOrderMessage msg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddCheck", ReplyAction="http://tempuri.org/IOrderService/AddCheckResponse")]
        bool AddCheck(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.Payments.Check check);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CreateCheck", ReplyAction="http://tempuri.org/IOrderService/CreateCheckResponse")]
        bool CreateCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CreateCheckEx", ReplyAction="http://tempuri.org/IOrderService/CreateCheckExResponse")]
        bool CreateCheckEx(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetCheck", ReplyAction="http://tempuri.org/IOrderService/GetCheckResponse")]
        global::Renrotec.DAL.DTO.Payments.Check GetCheck(int transactionId, System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetChecksByBusinessDate", ReplyAction="http://tempuri.org/IOrderService/GetChecksByBusinessDateResponse")]
        global::Renrotec.DAL.DTO.Payments.Check[] GetChecksByBusinessDate(System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetOpenChecks", ReplyAction="http://tempuri.org/IOrderService/GetOpenChecksResponse")]
        global::Renrotec.DAL.DTO.Payments.Check[] GetOpenChecks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/DeleteCheck", ReplyAction="http://tempuri.org/IOrderService/DeleteCheckResponse")]
        bool DeleteCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SplitCheckItem", ReplyAction="http://tempuri.org/IOrderService/SplitCheckItemResponse")]
        global::Renrotec.DAL.DTO.OrderItems.OrderItem[] SplitCheckItem(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid purchasedItemId, float leftQuantity, float rightQuantity, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddItemsToCheckAndSubmit", ReplyAction="http://tempuri.org/IOrderService/AddItemsToCheckAndSubmitResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddCheckOrderItemResponse[] AddItemsToCheckAndSubmit(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] purchasedItemIds, global::Renrotec.DAL.DTO.OrderType type, string guestName, System.Nullable<System.Guid> userId, bool submitToKitchen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddItemsToCheckAndSubmit2", ReplyAction="http://tempuri.org/IOrderService/AddItemsToCheckAndSubmit2Response")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddCheckOrderItemResponse[] AddItemsToCheckAndSubmit2(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] purchasedItemIds, global::Renrotec.DAL.DTO.OrderType type, global::Renrotec.DAL.DTO.OrderItems.KitchenPriority priority, string guestName, System.Nullable<System.Guid> userId, bool submitToKitchen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddGiftCardItemsToCheckAndActivate", ReplyAction="http://tempuri.org/IOrderService/AddGiftCardItemsToCheckAndActivateResponse")]
        global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse[] AddGiftCardItemsToCheckAndActivate(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] items, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddGiftCardItemToCheckAndReload", ReplyAction="http://tempuri.org/IOrderService/AddGiftCardItemToCheckAndReloadResponse")]
        global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse AddGiftCardItemToCheckAndReload(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddGiftCardItemToCheckAndCashout", ReplyAction="http://tempuri.org/IOrderService/AddGiftCardItemToCheckAndCashoutResponse")]
        global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCardTransactionResponse AddGiftCardItemToCheckAndCashout(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddDepositItemToCheck", ReplyAction="http://tempuri.org/IOrderService/AddDepositItemToCheckResponse")]
        bool AddDepositItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddDepositRefundItemToCheck", ReplyAction="http://tempuri.org/IOrderService/AddDepositRefundItemToCheckResponse")]
        bool AddDepositRefundItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddRefundItemToCheck", ReplyAction="http://tempuri.org/IOrderService/AddRefundItemToCheckResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddRefundItemsToCheckResponse AddRefundItemToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem item, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddRefundItemsToCheck", ReplyAction="http://tempuri.org/IOrderService/AddRefundItemsToCheckResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddRefundItemsToCheckResponse[] AddRefundItemsToCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] items, System.Nullable<System.Guid> userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateCheckGuestName", ReplyAction="http://tempuri.org/IOrderService/UpdateCheckGuestNameResponse")]
        bool UpdateCheckGuestName(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, string guestName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateSplitPaymentMethod", ReplyAction="http://tempuri.org/IOrderService/UpdateSplitPaymentMethodResponse")]
        bool UpdateSplitPaymentMethod(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, global::Renrotec.DAL.DTO.Payments.PaymentSplitType splitType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitCheck", ReplyAction="http://tempuri.org/IOrderService/SubmitCheckResponse")]
        bool SubmitCheck(System.Guid sessionId, System.Guid deviceId, System.Guid checkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/ParkSession", ReplyAction="http://tempuri.org/IOrderService/ParkSessionResponse")]
        System.Guid ParkSession(System.Guid sessionId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UnparkSession", ReplyAction="http://tempuri.org/IOrderService/UnparkSessionResponse")]
        bool UnparkSession(System.Guid sessionId, System.Guid deviceId, System.Guid locationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetExpediteReasonList", ReplyAction="http://tempuri.org/IOrderService/GetExpediteReasonListResponse")]
        global::Renrotec.DAL.DTO.OrderItems.ExpediteReason[] GetExpediteReasonList();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UnExpediteOrderItem", ReplyAction="http://tempuri.org/IOrderService/UnExpediteOrderItemResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.ExpediteOrderItemResponse[] UnExpediteOrderItem(System.Guid sessionId, System.Guid deviceId, System.Guid[] expeditedItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/ExpediteOrderItem", ReplyAction="http://tempuri.org/IOrderService/ExpediteOrderItemResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.ExpediteOrderItemResponse[] ExpediteOrderItem(System.Guid sessionId, System.Guid deviceId, System.Guid[] expeditedItems, System.Guid userId, System.Guid expediteReasonId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/CancelOrder", ReplyAction="http://tempuri.org/IOrderService/CancelOrderResponse")]
        bool CancelOrder(System.Guid sessionId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitOrder", ReplyAction="http://tempuri.org/IOrderService/SubmitOrderResponse")]
        bool SubmitOrder(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderType type, string guestName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/SubmitPreOrder", ReplyAction="http://tempuri.org/IOrderService/SubmitPreOrderResponse")]
        global::Renrotec.DAL.DTO.PreOrder.PreOrder SubmitPreOrder(System.Guid sessionId, System.Guid deviceId, string customerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddItems", ReplyAction="http://tempuri.org/IOrderService/AddItemsResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemResponse[] AddItems(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] addItems1);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RemoveItems", ReplyAction="http://tempuri.org/IOrderService/RemoveItemsResponse")]
        bool RemoveItems(System.Guid sessionId, System.Guid deviceId, System.Guid[] removeItems1);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateOrder", ReplyAction="http://tempuri.org/IOrderService/UpdateOrderResponse")]
        bool UpdateOrder(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.Order order);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateOrderItems", ReplyAction="http://tempuri.org/IOrderService/UpdateOrderItemsResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateOrderItems(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] order, bool lockItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateOrderItemProperties", ReplyAction="http://tempuri.org/IOrderService/UpdateOrderItemPropertiesResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateOrderItemProperties(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderItems.OrderItem[] order, bool lockItems);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/UpdateCheckItemOrderType", ReplyAction="http://tempuri.org/IOrderService/UpdateCheckItemOrderTypeResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.UpdateOrderItemResponse[] UpdateCheckItemOrderType(System.Guid sessionId, System.Guid deviceId, System.Guid checkId, System.Guid[] items, global::Renrotec.DAL.DTO.OrderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetPreOrderByName", ReplyAction="http://tempuri.org/IOrderService/GetPreOrderByNameResponse")]
        global::Renrotec.DAL.DTO.PreOrder.PreOrder[] GetPreOrderByName(System.Guid sessionId, System.Guid deviceId, string customerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/GetPreOrderById", ReplyAction="http://tempuri.org/IOrderService/GetPreOrderByIdResponse")]
        global::Renrotec.DAL.DTO.PreOrder.PreOrder GetPreOrderById(System.Guid sessionId, System.Guid deviceId, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/PrintPreOrderById", ReplyAction="http://tempuri.org/IOrderService/PrintPreOrderByIdResponse")]
        bool PrintPreOrderById(System.Guid sessionId, System.Guid deviceId, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/MovePreOrderToLocation", ReplyAction="http://tempuri.org/IOrderService/MovePreOrderToLocationResponse")]
        bool MovePreOrderToLocation(System.Guid deviceId, System.Guid sessionId, System.Guid destinationLocationId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddOrderItemAdjustment", ReplyAction="http://tempuri.org/IOrderService/AddOrderItemAdjustmentResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse AddOrderItemAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddOrderItemAdjustments", ReplyAction="http://tempuri.org/IOrderService/AddOrderItemAdjustmentsResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse[] AddOrderItemAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustment);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/AddCompCardAdjustments", ReplyAction="http://tempuri.org/IOrderService/AddCompCardAdjustmentsResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.AddOrderItemAdjustmentResponse[] AddCompCardAdjustments(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.DataCards.GiftCards.GiftCard cardInfo, global::Renrotec.DAL.DTO.OrderAdjustment[] adjustments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOrderService/RemoveOrderItemAdjustment", ReplyAction="http://tempuri.org/IOrderService/RemoveOrderItemAdjustmentResponse")]
        global::Renrotec.OnlineOrderManagement.OrderServices.RemoveOrderItemAdjustmentResponse RemoveOrderItemAdjustment(System.Guid sessionId, System.Guid deviceId, global::Renrotec.DAL.DTO.OrderAdjustment adjustment);
    }
}
