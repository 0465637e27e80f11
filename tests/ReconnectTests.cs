using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace KNmNoeajBD.Tests
{
    /// <summary>
    /// After the app server restarts, a read reconnects, logs in again and is retried once;
    /// AS_Execute is never retried, and a write that timed out is not sent again. Each case runs
    /// right after its own restart, since only the first call on a dropped channel reports the
    /// time-out that sets off the reconnect.
    /// </summary>
    public class ReconnectTests
    {
        [Fact]
        public void ReadsAreRetriedOnANewLoggedInSession_ButWritesAreNotSentAgain()
        {
            using (StandIn standIn = new StandIn())
            {
                KNmNoeaj server = standIn.LogIn();
                byte[] packet = Encoding.UTF8.GetBytes("reconexión");
                int errorCount;
                int recsOut;
                object ownerData = null;
                object param = DBNull.Value;
                server.AS_ApplyUpdates("Reconexion", packet, 0, out errorCount, ref ownerData);

                // The packet table is static and the host runs in this process, so the packet
                // written before the restart is still there when the retried read asks for it on
                // the new session.
                standIn.Restart(StandIn.Password);
                Assert.Equal(packet, server.AS_GetRecords("Reconexion", -1, out recsOut, 0, null, ref param, ref ownerData));

                standIn.Restart(StandIn.Password);
                object dataOut;
                string error;
                // EjecutarSQL is not retried. The first call after the restart is expected to
                // throw and the next to succeed, which needs a logged-in session on the new host,
                // since CheckLogin faults otherwise.
                Assert.Throws<COMException>(() => server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
                Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));

                standIn.Restart(StandIn.Password);
                Assert.Throws<COMException>(() => server.AS_ApplyUpdates("Reconexion", packet, 0, out errorCount, ref ownerData));
                Assert.Equal(packet, server.AS_GetRecords("Reconexion", -1, out recsOut, 0, null, ref param, ref ownerData));

                standIn.Restart(StandIn.Password);
                Assert.Throws<COMException>(() => server.AS_Execute("Reconexion", "UPDATE", ref param, ref ownerData));
                server.Dispose();
            }
        }

        [Fact]
        public void AFailedLoginOnReconnectReachesTheClient()
        {
            using (StandIn standIn = new StandIn())
            {
                KNmNoeaj server = standIn.LogIn();
                int recsOut;
                object ownerData = null;
                object param = DBNull.Value;

                standIn.Restart("otra");
                // The new host accepts only "otra", so the login made for the retry is refused,
                // and the test expects that refusal's reason as the COMException message.
                COMException ex = Assert.Throws<COMException>(() => server.AS_GetRecords("Reconexion", -1, out recsOut, 0, null, ref param, ref ownerData));
                Assert.Equal("Usuario o clave no válidos", ex.Message);
                server.Dispose();

                standIn.Restart(StandIn.Password);
                server = standIn.LogIn();
                standIn.Restart(StandIn.Password);
                object dataOut;
                string error;
                // Here the call that meets the restart is ProgramLogin itself. Unlike EjecutarSQL
                // above, it is expected to answer 1 with a non-empty error instead of throwing.
                Assert.Equal(1, server.ProgramLogin(new object[] { StandIn.User, StandIn.Password }, out dataOut, out error));
                Assert.NotEqual("", error);
                server.Dispose();
            }
        }
    }
}
