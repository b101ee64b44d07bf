/*
 * Gives typed shapes to the replies of the remote OrderService operations declared in
 * IOrderService. AddItemsToCheckAndSubmit returns AddCheckOrderItemResponse arrays, and the
 * adjustment operations return AddOrderItemAdjustmentResponse or
 * RemoveOrderItemAdjustmentResponse. The item update operations return UpdateOrderItemResponse,
 * AddItems returns AddOrderItemResponse, and the refund operations return
 * AddRefundItemsToCheckResponse. Expedite and un-expedite return ExpediteOrderItemResponse, and
 * the scheduled-time operations return PickupResponse. The classes hold no logic, and each
 * contract name and namespace pair has to equal what the site writes for its replies to be read.
 */
namespace Renrotec.OnlineOrderManagement.OrderServices {
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Renrotec.DAL.DTO.OrderItems;

    // The response data contracts of the remote OrderService, as the site sends them (the data
    // contract names and namespaces of 033's, 070's and 058's response classes).

    [DataContract(Name="AddCheckOrderItemResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.OrderManagement.Data")]
    public class AddCheckOrderItemResponse {
        /// <summary>
        /// The serializer orders members alphabetically whatever the declaration order, so
        /// reordering these lines leaves the wire format as it is.
        /// </summary>
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        /// <summary>
        /// OrderItemTax resolves through the Renrotec.DAL.DTO.OrderItems using directive. The list
        /// stays null when the reply omits it.
        /// </summary>
        [DataMember] public List<OrderItemTax> OrderItemTaxes { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
        /// <summary>
        /// Nullable, so an unset time stays null instead of becoming DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime? SentForPrepOn { get; set; }
    }

    /// <summary>
    /// Shares its item and pricing fields with RemoveOrderItemAdjustmentResponse. TaxExempt and
    /// CompCardTransactionId are the members only this class has.
    /// </summary>
    [DataContract(Name="AddOrderItemAdjustmentResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.OrderManagement.Data")]
    public class AddOrderItemAdjustmentResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        [DataMember] public List<OrderItemTax> OrderItemTaxes { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
        [DataMember] public bool TaxExempt { get; set; }
        [DataMember] public decimal BasePrice { get; set; }
        [DataMember] public decimal Price { get; set; }
        [DataMember] public decimal AdjustedPrice { get; set; }
        [DataMember] public decimal TaxablePrice { get; set; }
        [DataMember] public decimal ExtendedPrice { get; set; }
        [DataMember] public List<Renrotec.DAL.DTO.OrderAdjustment> Adjustments { get; set; }
        /// <summary>
        /// Guid.Empty when the reply carries no value.
        /// </summary>
        [DataMember] public Guid CompCardTransactionId { get; set; }
    }

    [DataContract(Name="UpdateOrderItemResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.OrderManagement.Data")]
    public class UpdateOrderItemResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
    }

    /// <summary>
    /// This class and the next three use the WebServices.Data namespace. Although
    /// AddOrderItemResponse has the same members as UpdateOrderItemResponse, they are separate
    /// contracts because their namespaces differ.
    /// </summary>
    [DataContract(Name="AddOrderItemResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.WebServices.Data")]
    public class AddOrderItemResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
    }

    [DataContract(Name="AddRefundItemsToCheckResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.WebServices.Data")]
    public class AddRefundItemsToCheckResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
    }

    [DataContract(Name="ExpediteOrderItemResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.WebServices.Data")]
    public class ExpediteOrderItemResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid UserId { get; set; }
        [DataMember] public ExpediteReason ExpediteReason { get; set; }
        /// <summary>
        /// A plain DateTime, so an absent element reads as DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime RequestedOn { get; set; }
    }

    [DataContract(Name="RemoveOrderItemAdjustmentResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.WebServices.Data")]
    public class RemoveOrderItemAdjustmentResponse {
        [DataMember] public Guid OrderItemId { get; set; }
        [DataMember] public Guid MenuItemId { get; set; }
        [DataMember] public decimal Tax { get; set; }
        [DataMember] public List<OrderItemTax> OrderItemTaxes { get; set; }
        [DataMember] public bool IsTaxable { get; set; }
        [DataMember] public decimal BasePrice { get; set; }
        [DataMember] public decimal Price { get; set; }
        [DataMember] public decimal AdjustedPrice { get; set; }
        [DataMember] public decimal TaxablePrice { get; set; }
        [DataMember] public decimal ExtendedPrice { get; set; }
        [DataMember] public List<Renrotec.DAL.DTO.OrderAdjustment> Adjustments { get; set; }
    }

    /// <summary>
    /// Lives in its own ScheduleManagement namespace. Its non-nullable BestPickupTime reads as
    /// DateTime.MinValue when the reply leaves it out.
    /// </summary>
    [DataContract(Name="PickupResponse", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.ScheduleManagement")]
    public class PickupResponse {
        [DataMember] public bool IsScheduled { get; set; }
        [DataMember] public DateTime BestPickupTime { get; set; }
    }
}
