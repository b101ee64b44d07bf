using System.Text;
using CyvoFen.OrderEntry.ScaleManagement;
using Xunit;

namespace Backend.Tests
{
    public class PrintingTests
    {
        [Fact]
        public void Scale_ReadsTheWeightAndStatusOfAWeighTronixReply()
        {
            var protocol = new WeighTronixScaleProtocol();
            var reply = Encoding.ASCII.GetBytes("\n   1.25lb\r\nS00\r\x03");

            var response = protocol.ParseWeighCommandResponse(reply, 0, reply.Length);

            Assert.Equal(1.25m, response.Weight);
            Assert.False(response.Status.ScaleInMotion);
            Assert.False(response.Status.OverCapacity);
        }

        [Fact]
        public void Scale_ReportsMotionAndOverCapacityFromTheStatusBits()
        {
            var protocol = new WeighTronixScaleProtocol();
            var reply = Encoding.ASCII.GetBytes("\n   0.00lb\r\nS12\r\x03");

            var response = protocol.ParseWeighCommandResponse(reply, 0, reply.Length);

            Assert.True(response.Status.ScaleInMotion);
            Assert.True(response.Status.OverCapacity);
        }
    }
}
