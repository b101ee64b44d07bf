using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.Audit;
using Renrotec.FileUpdateQueue;
using Renrotec.TransactionManagement;
using Xunit;

namespace Backend.Tests
{
    public class ManagersTests
    {
        [Fact]
        public void NumberGenerator_GoesOnAfterRestart_AndWrapsAtItsMaximum()
        {
            var first = NumberGeneratorService.GetNextNumber(NumberSequenceRange.KitchenOrderNumber);
            // A new repository reads only what was stored, as after a restart.
            var stored = new NumberSequenceRepository().Retrieve(NumberSequenceRange.KitchenOrderNumber);
            Assert.Equal(first + 1, stored.GetNext());

            new NumberSequenceRepository().Save(NumberSequenceRange.PayerId, new NumberSequence("PayerId", 1, 99999, 1) { Current = 99999 });
            Assert.Equal(99999, NumberGeneratorService.GetNextNumber(NumberSequenceRange.PayerId));
            Assert.Equal(1, NumberGeneratorService.GetNextNumber(NumberSequenceRange.PayerId));
        }

        [Fact]
        public void AuditLogQueue_StoresAQueuedSessionInItsFileAndReadsItBack()
        {
            var eventId = Guid.NewGuid();
            var sessionId = Guid.NewGuid();
            AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession
            {
                EventId = eventId,
                AuditLogSessionHeaders = new List<AuditLogSessionHeader>
                {
                    new AuditLogSessionHeader
                    {
                        SessionId = sessionId,
                        CheckNumber = 42,
                        AuditLogSessionDetails = new List<AuditLogSessionDetail> { new AuditLogSessionDetail { Action = "Payment Applied", Amount = 12.5m } }
                    }
                }
            });

            var header = AuditLogSessionQueue.Instance.GetItems().Single(s => s.EventId == eventId).AuditLogSessionHeaders.Single();
            Assert.Equal(sessionId, header.SessionId);
            Assert.Equal(42, header.CheckNumber);
            Assert.Equal("Payment Applied", header.AuditLogSessionDetails.Single().Action);
            Assert.Equal(12.5m, header.AuditLogSessionDetails.Single().Amount);
        }
    }
}
