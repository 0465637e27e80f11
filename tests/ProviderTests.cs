using System;
using System.Text;
using Xunit;

namespace KNmNoeajBD.Tests
{
    /// <summary>
    /// Reading and writing through the Midas provider calls.
    /// </summary>
    public class ProviderTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public ProviderTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void WriteAppliesThePacket_AndExecuteRuns()
        {
            KNmNoeaj server = standIn.LogIn();
            byte[] packet = Encoding.UTF8.GetBytes("escritura");
            int errorCount;
            int recsOut;
            object ownerData = null;
            object param = DBNull.Value;

            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("Escritura", packet, 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.Equal(packet, server.AS_GetRecords("Escritura", -1, out recsOut, 0, null, ref param, ref ownerData));
            server.AS_Execute("Escritura", "UPDATE", ref param, ref ownerData);
            server.Dispose();
        }

        [Fact]
        public void ReadGivesWhatTheServerAnswers()
        {
            KNmNoeaj server = standIn.LogIn();
            byte[] packet = Encoding.UTF8.GetBytes("lectura");
            int errorCount;
            int recsOut;
            object ownerData = null;
            server.AS_ApplyUpdates("Lectura", packet, 0, out errorCount, ref ownerData);

            object param = DBNull.Value;
            Assert.Equal(packet, server.AS_GetRecords("Lectura", -1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal(1, recsOut);
            // Params goes in as DBNull.Value here and as the array {5, "a"} below, and both times
            // the test expects it to come back as an empty string.
            Assert.Equal("", param);
            param = new object[] { 5, "a" };
            Assert.Equal(packet, server.AS_GetRecords("Lectura", -1, out recsOut, 0, "SELECT", ref param, ref ownerData));
            Assert.Equal("", param);

            Assert.Contains("Lectura", ((string)server.AS_GetProviderNames()).Split(','));
            object owner = "dueño";
            Assert.Equal("dueño", server.AS_GetParams("Lectura", ref owner));
            Assert.Equal("", server.AS_DataRequest("Lectura", DBNull.Value));
            Assert.Equal("1,b", server.AS_DataRequest("Lectura", new object[] { 1, "b" }));
            Assert.Equal(packet, server.AS_RowRequest("Lectura", null, 0, ref ownerData));
            server.Dispose();
        }
    }
}
