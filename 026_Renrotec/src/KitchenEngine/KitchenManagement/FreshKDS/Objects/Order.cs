/*
 * Plain data shapes for an order sent to FreshKDS and the reply that comes back. An Order holds
 * header fields and a list of Item lines, and an OrderResponse carries the order id with a
 * DeliveryStatus for each reported device. No JSON attributes are applied, so a Json.NET
 * serializer writes these lowercase property names unchanged.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Renrotec.KitchenEngine.KitchenManagement.FreshKDS.Objects
{
    public class Item
    {
        public Item()
        {
            // mods starts empty, so callers can add modifiers without a null check.
            mods = new List<string>();
        }
        public string name { get; set; }
        public int qty { get; set; }
        public string price { get; set; }
        public List<string> mods { get; set; }
        public string specialInstructions { get; set; }
    }
    public class Order
    {
        public Order()
        {
            // items starts empty, but OrderResponse leaves deliveryStatuses null until something
            // assigns it.
            items = new List<Item>();
        }

        public string id { get; set; }
        public string name { get; set; }
        public DateTime time { get; set; }
        public DateTime? pickupTime { get; set; }
        public string phoneNumber { get; set; }
        public string deliveryAddress { get; set; }
        public string mode { get; set; }
        public string server { get; set; }
        public string source { get; set; }
        public List<Item> items { get; set; }
        public string terminal { get; set; }
        public string specialInstructions { get; set; }
        public string customerArrivedUrl { get; set; }
        public string vehicleModel { get; set; }
        public string vehicleColor { get; set; }
    }

    public class OrderResponse
    {
        public string orderId { get; set; }
        public List<DeliveryStatus> deliveryStatuses { get; set; }

        public OrderResponse()
        {
        }

    }
    public class DeliveryStatus
    {
        public string device { get; set; }
        public string status { get; set; }
        public DeliveryStatus()
        {
        }
    }
}
