using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.WinApi.Clients;
using Xunit;

namespace Backend.Tests
{
    public class InspectorTests
    {
        [Fact]
        public void TimeClockClient_ReadsTheTimeCardsOfASnapShotFile()
        {
            var cards = new List<TimeCard>
            {
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Bea" },
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Al" }
            };
            var path = Path.GetTempFileName();
            try
            {
                using (var stream = File.Create(path))
                {
                    new DataContractSerializer(typeof(List<TimeCard>)).WriteObject(stream, cards);
                }

                var client = new TimeClockClient { DataSource = BaseClient.ClientDataSource.SnapShotFile, SnapShotFilePath = path };
                var read = client.GetAllTimeCards();

                Assert.Equal(cards.Select(c => c.UserId), read.Select(c => c.UserId));
                Assert.Equal(new[] { "Bea", "Al" }, read.Select(c => c.UserName));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
