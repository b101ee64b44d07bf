/*
 * Talks to the running program over HTTP through the shared fixture. Each call posts a JSON body
 * to a service operation and returns the status and the raw body, which the tests search for
 * expected fragments. Calls made for the till first register it, and each seating test uses a
 * table of its own.
 */
using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// A till of the configured site on the running program: it registers itself, a server signs in with a key
    /// code and clocks in, and tables are seated, each through the services' JSON endpoints (simple
    /// arguments in the query string, which webHttp's default URI template binds).
    /// </summary>
    [Collection("RunningProgram")]
    public class RunningProgramSignInTests
    {
        /// <summary>
        /// Query fragment naming the till, appended to the calls made on its behalf.
        /// </summary>
        private static readonly string Till = "deviceId=" + ConfiguredSite.TillId;
        private readonly RunningWebServices _program;

        /// <summary>
        /// The collection fixture is shared, so all of these tests use one running program and its
        /// data.
        /// </summary>
        public RunningProgramSignInTests(RunningWebServices program)
        {
            _program = program;
        }

        /// <summary>The till registers itself as it does at start.</summary>
        private (int Status, string Body) RegisterTill()
        {
            return _program.Post("ConfigurationService", "RegisterDeviceById2?registrationId=" + ConfiguredSite.TillRegistrationId, "{\"diagnostics\":null}");
        }

        /// <summary>The signed-in server seats a party at the table from the registered till; the table's session id.</summary>
        private string SeatTable(Guid table, int guests)
        {
            RegisterTill();
            // The table and party size go in the query, and the seating user goes in the JSON
            // body.
            var (status, body) = _program.Post("LocationService", "SeatTable?sessionId=" + Guid.Empty + "&" + Till + "&locationId=" + table + "&numberInParty=" + guests, "{\"userId\":\"" + ConfiguredSite.ServerUserId + "\"}");
            Assert.True(status == 200, body);
            // Splitting on quotes turns a body of the form {"key":"value",...} into the pieces
            // '{', key, ':' and value, so index 3 is the first string value, which is taken as the
            // session id.
            return body.Split('"')[3];
        }

        [Fact]
        public void TheTillRegistersWithItsRegistrationId_AndThenGetsItsConfiguration()
        {
            // The whole reply is compared, so an extra field or a different field order fails the
            // test.
            Assert.Equal((200, "{\"DeviceId\":\"" + ConfiguredSite.TillId + "\",\"Status\":0}"), RegisterTill());
            Assert.Equal((200, "{\"IsKnownDeviceResult\":true}"), _program.Post("DeviceService", "IsKnownDevice", "{\"deviceId\":\"" + ConfiguredSite.TillId + "\"}"));

            var (status, body) = _program.Post("ConfigurationService", "GetConfiguration?" + Till, "{}");

            Assert.Equal(200, status);
            Assert.Contains("\"DeviceId\":\"" + ConfiguredSite.TillId + "\"", body);
            Assert.Contains("\"Name\":\"POS\"", body);
            Assert.Contains("\"Name\":\"Tablet\"", body);
        }

        [Fact]
        public void TheServerSignsInWithHisKeyCode_AndAWrongCodeIsRefused()
        {
            var (status, body) = _program.Post("AdminService", "AuthenticateUserWithKeyCode?keycode=" + ConfiguredSite.ServerKeyCode, "{}");

            Assert.Equal(200, status);
            Assert.Contains("\"UserId\":\"" + ConfiguredSite.ServerUserId + "\"", body);
            // Under Mono a fault on a JSON endpoint comes back as an empty body.
            Assert.DoesNotContain("UserId", _program.Post("AdminService", "AuthenticateUserWithKeyCode?keycode=0000", "{}").Body);
        }

        [Fact]
        public void TheServerClocksIn_ThePunchIsOnHisTimeCard_AndASecondClockInIsRefused()
        {
            RegisterTill();
            // The request is built once so the second clock-in below repeats exactly the same
            // request.
            var clockIn = "ClockIn2?userId=" + ConfiguredSite.ServerUserId + "&jobId=" + ConfiguredSite.ServerJobId + "&requestedByUserId=" + ConfiguredSite.ServerUserId + "&" + Till + "&overrideSchedule=false&overrideScheduleByUserId=" + Guid.Empty + "&breakId=0";

            var (status, body) = _program.Post("TimeClockService", clockIn, "{}");

            Assert.Equal(200, status);
            Assert.Contains("\"Error\":false", body);
            // The punch id is read from the nested result so the time card can be searched for
            // that exact punch.
            var punch = (string)JObject.Parse(body)["ClockIn2Result"]["Punch"]["PunchId"];
            Assert.Contains("\"PunchId\":\"" + punch + "\"", _program.Post("TimeClockService", "GetTimeCard?userId=" + ConfiguredSite.ServerUserId + "&requestedByUserId=" + ConfiguredSite.ServerUserId, "{}").Body);
            // The repeated clock-in is refused with status 500.
            Assert.Equal(500, _program.Post("TimeClockService", clockIn, "{}").Status);
        }

        [Fact]
        public void LocationService_SeatsATable_AndListsItSeated()
        {
            var session = SeatTable(ConfiguredSite.Table1Id, 4);

            var (status, body) = _program.Post("LocationService", "GetSeatedLocations?" + Till, "{}");

            Assert.Equal(200, status);
            // The fragment fixes field order and adjacency from LocationId through SessionId, with
            // the party of four and the session returned by seating.
            Assert.Contains("\"LocationId\":\"" + ConfiguredSite.Table1Id + "\",\"NumberInParty\":4,\"SessionHandling\":0,\"SessionId\":\"" + session + "\"", body);
        }

        [Fact]
        public void TableService_GivesTheSeatedPartysSize()
        {
            var session = SeatTable(ConfiguredSite.Table2Id, 3);

            var (status, body) = _program.Post("TableService", "GetPartyInfo?sessionId=" + session + "&" + Till, "{}");

            Assert.Equal(200, status);
            // This reply is searched as XML with the a: prefix rather than as JSON.
            Assert.Contains("<a:NumberInParty>3</a:NumberInParty>", body);
        }

        [Fact]
        public void SessionService_MakesTheServerOwnerOfTheTable_AndListsHimWithAnActiveSession()
        {
            var session = SeatTable(ConfiguredSite.Table3Id, 2);

            // The owners go in the body as a JSON array of user ids.
            Assert.Equal(200, _program.Post("SessionService", "SetSessionOwners?sessionId=" + session + "&" + Till, "{\"users\":[\"" + ConfiguredSite.ServerUserId + "\"]}").Status);
            var (status, body) = _program.Post("SessionService", "GetUsersWithActiveSessions", "{}");

            Assert.Equal(200, status);
            Assert.Contains("<a:UserId>" + ConfiguredSite.ServerUserId + "</a:UserId>", body);
        }
    }
}
