namespace Renrotec.DAL.DTO.Payments
{
    /// <summary>
    /// Has no DataContract, so it is not part of the serialized contract.
    /// </summary>
    public enum PaymentOptionInterface
    {
        None =0,
        PMS =1
    }
}
