/*
 * Maps data-layer paid-out payments into reporting PaidOut objects one to one, in input order. The
 * two date fields go through ToDateTimeOffsetSafely, and the payment and paid-out type codes are
 * cast to reporting enums.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Payments;

namespace Renrotec.Reporting.Mapping
{
    public static class Paidout
    {
        public static List<PaidOut> MapPaidOuts(List<Renrotec.DAL.DTO.Payments.PaidOut> paidOuts)
        {
            var mappedPaidOuts = new List<PaidOut>();

            foreach (var paidOut in paidOuts)
            {
                // The enum casts keep the numeric value, so the source and reporting enums must
                // stay numbered alike. A code with no matching member is carried through unchanged
                // rather than rejected.
                var mappedPaidOut = new PaidOut
                {
                    Amount = paidOut.Amount,
                    BusinessDate = paidOut.BusinessDate.ToDateTimeOffsetSafely(),
                    DeviceId = paidOut.DeviceId,
                    Notes = paidOut.Notes,
                    PaidOutReasonId = paidOut.PaidOutReasonId,
                    PaymentId = paidOut.PaymentId,
                    PaymentNumber = paidOut.PaymentNumber,
                    PaymentType = (PaymentType)paidOut.PaymentType,
                    TransactionTimestamp = paidOut.TransactionTimestamp.ToDateTimeOffsetSafely(),
                    UserId = paidOut.UserId,
                    DrawerId = paidOut.DrawerId,
                    PaidType = (PaidOutType)paidOut.PaidType,
                    EntireHouse = paidOut.EntireHouse
                };

                mappedPaidOuts.Add(mappedPaidOut);
            }

            return mappedPaidOuts;
        }
    }
}
