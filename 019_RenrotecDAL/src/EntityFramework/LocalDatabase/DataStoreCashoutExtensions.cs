using Renrotec.Common.Utilities;
using Renrotec.DAL.DTO.MoneyManagement;
using System;

namespace Renrotec.DAL.EntityFramework.LocalDatabase
{
    /// <summary>
    /// Converts cashout DTOs to stored rows and back. CashoutData is written with the binary
    /// formatter, so the CashoutData type must stay binary-compatible with the bytes already
    /// stored.
    /// </summary>
    public static class DataStoreCashoutExtensions
    {
        #region Conversion To DAL

        /// <summary>
        ///     Creates a data store cashout from a DTO cashout.
        /// </summary>
        /// <param name="cashout">The DTO cashout to create the data store cashout from.</param>
        /// <param name="siteId">The unique identifier for the site the data store cashout is being recorded at.</param>
        /// <param name="siteServerId">The server identifier which this cashout should be managed by.</param>
        /// <returns>The data store cashout equivilent.</returns>
        public static Cashout ToDataStoreCashout(this Renrotec.DAL.DTO.MoneyManagement.Cashout cashout, Guid siteId,
            Guid siteServerId)
        {
            // SiteId and SiteServerId come from the caller rather than the DTO.
            // LastModifiedDateTime is set to local time at conversion. DsrData and ResetTotals are
            // not filled here and keep their defaults.
            return new Cashout
            {
                CashoutId = cashout.CashoutId,
                BusinessDate = cashout.BusinessDate,
                PunchInId = cashout.ClockInPunchId,
                PunchOutId = cashout.ClockOutPunchId,
                SiteServerId = siteServerId,
                UserId = cashout.UserId,
                SiteId = siteId,
                LastModifiedDateTime = DateTime.Now,
                CashoutData = SerializeCashoutData(cashout),
                DrawerId = (cashout.DrawerId == null) ? Guid.Empty : (Guid) cashout.DrawerId,
                CashoutType = cashout.CashoutType
            };
        }

        #endregion

        #region Serialization

        /// <summary>
        ///     Serializes the data of a cashout.
        /// </summary>
        /// <returns>A byte array of the current state of the cashout data to be serialized.</returns>
        public static byte[] SerializeCashoutData(this Renrotec.DAL.DTO.MoneyManagement.Cashout cashout)
        {
            // The DTO is wrapped in a CashoutData object before binary serialization.
            // DeserializeCashoutData expects this same wrapper.
            return ObjUtils.Serialize(new CashoutData(cashout), FormatterType.Binary);
        }

        /// <summary>
        ///     Deserializes a byte array into a cashout.
        /// </summary>
        /// <param name="cashoutDataBytes">The bytes to deserialize into the cashout data.</param>
        /// <returns>A cashout object with the data from the byte array.</returns>
        public static Renrotec.DAL.DTO.MoneyManagement.Cashout DeserializeCashoutData(this byte[] cashoutDataBytes)
        {
            // The cast throws InvalidCastException if the bytes do not deserialize to a
            // CashoutData wrapper.
            return ((CashoutData) ObjUtils.Deserialize(cashoutDataBytes, FormatterType.Binary)).Cashout;
        }

        #endregion
    }
}
