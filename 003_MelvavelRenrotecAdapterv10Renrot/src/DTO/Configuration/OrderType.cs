namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    /// <summary>
    /// Kind of order (dine in, take out...) a location allows.
    /// </summary>
    public class OrderType
    {
        public Guid OrderTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
