/*
 * Checks two payment rules: the PPI helper's transaction code for each card entry type, and that
 * an approved credit-card pre-authorization added to a user session can be found both by its
 * payment id and in the session's list of approved card authorizations.
 */
using System;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentProcessor.Adapter.PPI;
using Xunit;

namespace Backend.Tests
{
    public class EnumsTests
    {
        [Fact]
        public void PpiConditionCodeFollowsTheEntryMethodTheTerminalSends()
        {
            // The expected codes are 5 for a swiped card and 6 for a manually keyed one.
            Assert.Equal(5, Helper.GetTransactionCode(EntryType.Swipe));
            Assert.Equal(6, Helper.GetTransactionCode(EntryType.Manual));
        }

        [Fact]
        public void CardPreAuthorizationIsAmongTheSessionsApprovedAuthorizations()
        {
            var session = UserSession.Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 1);
            var preAuth = new Payment
            {
                PaymentId = Guid.NewGuid(), PaymentType = PaymentType.CreditCard, Amount = 20m,
                TransactionType = TransactionType.PreAuthorization, PaymentStatus = AuthorizationStatus.Approved
            };

            Assert.True(session.AddAuthorization(preAuth));

            // Assert.Same requires the lookup to hand back the very object that was added, not an
            // equal one.
            Assert.Same(preAuth, session.GetApprovedPreAuthorization(preAuth.PaymentId));
            Assert.Contains(preAuth, session.GetApprovedCreditCardAuthorizationList());
        }
    }
}
