namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Configuration
{
    using System;

    /// <summary>
    /// Kind of promotion; EnumValue is the number the terminals switch on.
    /// </summary>
    public class PromoType
    {
        public Guid PromoTypeId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string EnumName { get; set; }

        public int EnumValue { get; set; }
    }
}
