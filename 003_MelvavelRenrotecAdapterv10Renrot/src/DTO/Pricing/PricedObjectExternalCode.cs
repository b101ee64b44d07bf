/*
 * Wraps a single integer ExternalCode as a plain data object with no logic.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    public class PricedObjectExternalCode
    {
        public PricedObjectExternalCode() { }

        public int ExternalCode { get; set; }
    }
}
