using System;

namespace Renrotec.DAL.Mapper.Payment
{
    /// <summary>
    /// Interface to provide the Payment Option
    /// </summary>
    public interface IPaymentOptionDal
    {

        /// <summary>
        /// Method to Select Payment Option By payment type
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns>Payment Option</returns>
        PaymentOption SelectRecordByPaymentType(int type);
    }
}
