using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmNoeajBD.Tests
{
    /// <summary>
    /// Connecting, logging in, closing, and server errors as COM errors.
    /// </summary>
    public class ConnectionTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public ConnectionTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void LoginAnswersTheServer_AndDisposeClosesTheChannel()
        {
            KNmNoeaj server = standIn.Connect();
            object dataOut;
            string error;

            Assert.Equal(0, server.ProgramLogin(new object[] { StandIn.User, StandIn.Password }, out dataOut, out error));
            Assert.Equal(new object[] { StandIn.User }, (object[])dataOut);

            server.Dispose();
            // Once the client is disposed, a further call on it is expected to throw COMException.
            Assert.Throws<COMException>(() => server.BuscarFechaServidor());
        }

        [Fact]
        public void WrongPasswordAnswersOneWithTheReason()
        {
            KNmNoeaj server = standIn.Connect();
            object dataOut;
            string error;

            Assert.Equal(1, server.ProgramLogin(new object[] { StandIn.User, "otra" }, out dataOut, out error));
            Assert.Equal("Usuario o clave no válidos", error);
            server.Dispose();
        }

        [Fact]
        public void FaultsReachTheClientWithTheirOwnMessage()
        {
            KNmNoeaj server = standIn.Connect();
            COMException notLoggedIn = Assert.Throws<COMException>(() => server.AS_GetProviderNames());
            Assert.Equal("La sesión no ha ingresado con ProgramLogin", notLoggedIn.Message);
            server.Dispose();

            server = standIn.LogIn();
            int recsOut;
            object param = DBNull.Value;
            object ownerData = null;
            COMException unknown = Assert.Throws<COMException>(() => server.AS_GetRecords("NoExiste", -1, out recsOut, 0, null, ref param, ref ownerData));
            Assert.Equal("Proveedor desconocido: NoExiste", unknown.Message);
            server.Dispose();
        }
    }
}
