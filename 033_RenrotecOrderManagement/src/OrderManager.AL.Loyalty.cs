/*
 * Redeems loyalty programs and reports coupon use through the _loyalty service, then writes the
 * result back onto the order adjustment as a quantity or amount plus a recorded transaction. Each
 * call passes the user's external code as the user number and checks the service response first.
 * Loyalty redemption failures throw; a coupon report that does not return "success" is only
 * logged, and the adjustment is updated just when the result says it succeeded. After a redemption
 * the customer's program enrollments are refreshed and linked to the cached program definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.WCF;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.DataCards.Loyalty;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Taxes;
using Renrotec.MemberManagement;
using Renrotec.SessionManagement;

namespace Renrotec.OrderManagement
{
    partial class OrderManager
    {
        /// <summary>
        /// Order matters: CheckForErrors throws before any customer or adjustment state is changed,
        /// so a failed redemption leaves both untouched.
        /// </summary>
        public List<ProgramEnrollment> RedeemProgramAdjustment(Guid transactionId, Guid deviceId, int checkNumber, Guid userId, Guid programId, ProgramValueType programValueType, Guid customerId, UserSession session, OrderAdjustment adjustment, decimal redemptionAmount, decimal grossSale)
        {
            var response = _loyalty.Redeem(transactionId, session.SessionId, deviceId, customerId, programId,
                                           checkNumber, GetUserNumber(userId), redemptionAmount, grossSale);
            CheckForErrors(response);
            UpdateCustomerEnrollments(_customerManager.GetCustomerByCustomerId(customerId, userId), response);
            UpdateAdjustmentAfterRedeem(programValueType, adjustment, response);
            return response.ProgramEnrollments;
        }

        public bool ReportCouponUsage(Guid transactionId, Guid deviceId, int checkNumber, Guid userId, Guid programId, ProgramValueType programValueType, int couponId, UserSession session, OrderAdjustment adjustment, decimal redemptionAmount)
        {
            // Uses the first session customer's card; with no customer or no loyalty account the
            // card number is null.
            var cardNumber = session.Customers.FirstOrDefault()?.LoyaltyAccount?.CardNumber;

            var coupontransactioninfo = new CouponTransaction
            {
                TransactionId = transactionId,
                SessionId = session.SessionId,
                DeviceId = deviceId,
                PrintedCardNumber = cardNumber,
                CouponId = couponId,
                ProgramId = programId,
                CheckNumber = checkNumber,
                UserNumber = GetUserNumber(userId),
                Amount = redemptionAmount
            };
            var result = _loyalty.ReportCouponUsage(coupontransactioninfo);
            // This overload only logs, so Succeeded below decides whether the adjustment is
            // updated and what is returned.
            CheckForErrors(result);
            if(adjustment != null && result.Succeeded)
            {
                UpdateAdjustmentAfterRedeem(programValueType, adjustment, result);
            }
            return result.Succeeded;
        }

        /// <summary>
        /// Quantity programs store the transaction amount as the adjustment quantity; all other
        /// value types store it as the adjustment amount. The mapped transaction is appended,
        /// creating the list when absent.
        /// </summary>
        private static void UpdateAdjustmentAfterRedeem(ProgramValueType programValueType, OrderAdjustment adjustment, LoyaltyTransactionResponse loyaltyTransactionResponse)
        {
            var loyaltyTransaction = Mapper.Map<LoyaltyTransactionResponse, LoyaltyTransaction>(loyaltyTransactionResponse);
            if(programValueType == ProgramValueType.Quantity)
                adjustment.Quantity = loyaltyTransaction.Amount;
            else
                adjustment.AdjustmentAmount = loyaltyTransaction.Amount;
            if(adjustment.LoyaltyTransactions == null)
                adjustment.LoyaltyTransactions = new List<LoyaltyTransaction>();
            adjustment.LoyaltyTransactions.Add(loyaltyTransaction);
        }

        private static void UpdateAdjustmentAfterRedeem(ProgramValueType programValueType, OrderAdjustment adjustment, CouponTransactionResponse couponTransactionResponse)
        {
            var loyaltyTransaction = Mapper.Map<CouponTransactionResponse, CouponTransaction>(couponTransactionResponse);
            // Stamps the local server date as text, e.g. 2024-03-05 in yyyy-MM-dd form.
            loyaltyTransaction.RedemptionDate=  System.DateTime.Now.ToString("yyyy-MM-dd");
            if(programValueType == ProgramValueType.Quantity)
                adjustment.Quantity = loyaltyTransaction.Amount;
            else
                adjustment.AdjustmentAmount = loyaltyTransaction.Amount;
            if(adjustment.CouponTransactions == null)
                adjustment.CouponTransactions = new List<CouponTransaction>();
            adjustment.CouponTransactions.Add(loyaltyTransaction);
        }

        private static void CheckForErrors(LoyaltyTransactionResponse response)
        {
            if(!response.Succeeded)
            {
                Log.DebugFormat("Redemption failed {0}", response.ErrorMessage);
                throw new RenrotecBaseException(string.Format(CommonResource.default_error_message, response.ErrorMessage)).Throw();
            }
        }

        private static void CheckForErrors(CouponTransactionResponse response)
        {
            if(response.Result != "success")
            {
                Log.DebugFormat("Redemption failed {0}", response.ErrorMessage);
            }
        }

        /// <summary>
        /// Throws when validation is not "success" or when the returned program id is Guid.Empty,
        /// meaning the program was not found.
        /// </summary>
        private static void CheckForErrors(CouponUsage response)
        {
            if(response.Result != "success")
            {
                Log.DebugFormat("Validation failed {0}", response.ErrorMessage);
                throw new RenrotecBaseException(string.Format(CommonResource.default_error_message, response.ErrorMessage)).Throw();
            }
            if(response.Program.ProgramId == Guid.Empty)
            {
                Log.DebugFormat("Validation failed, program not found.");
                throw new RenrotecBaseException(string.Format(CommonResource.default_error_message, "Validation failed, program not found.")).Throw();
            }
        }

        /// <summary>
        /// Enrollments are replaced only when the response belongs to this customer; either way
        /// each enrollment then gets its Program from the cache when one with that id exists, and
        /// is left unchanged otherwise.
        /// </summary>
        private static void UpdateCustomerEnrollments(Customer customer, LoyaltyTransactionResponse response)
        {
            if(customer.CustomerId == response.CustomerId)
            {
                customer.LoyaltyAccount.ProgramEnrollments = response.ProgramEnrollments;
            }
            foreach(var programEnrollment in customer.LoyaltyAccount.ProgramEnrollments)
            {
                var program = CacheManager.Instance.Programs.FirstOrDefault(o => o.ProgramId == programEnrollment.ProgramId);
                if(program != null)
                {
                    programEnrollment.Program = program;
                }
            }
        }

        /// <summary>
        /// Returns the user's ExternalCode, or 0 when no cached user has this id.
        /// </summary>
        private int GetUserNumber(Guid userId)
        {
            return _cacheManager.Users.Where(o => o.UserId == userId)
                .Select(o => o.ExternalCode).FirstOrDefault();
        }
    }
}
