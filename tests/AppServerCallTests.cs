using System;
using Xunit;

namespace KNmNoeajBD.Tests
{
    /// <summary>
    /// The app server's own calls.
    /// </summary>
    public class AppServerCallTests : IClassFixture<StandIn>
    {
        private readonly StandIn standIn;

        public AppServerCallTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        [Fact]
        public void CallsGiveWhatTheServerAnswers()
        {
            KNmNoeaj server = standIn.LogIn();
            object dataOut;
            string error;

            // DBNull is expected to reach the server as a one-element array holding "", so Generic
            // answers 1.
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
            // A minute either side allows for clock drift and call time.
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            server.ActualizarSalidas("P001");
            server.BuscarPathProgramaArreglo(new object[] { "P001", "P002" }, "", "A", StandIn.User, out dataOut);
            Assert.Equal(new object[] { "P001", "P002" }, (object[])dataOut);
            Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
            server.AsignaEmpresa(new object[] { "01" });
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, (object[])dataOut);
            server.Dispose();
        }

        [Fact]
        public void EjecutarSQLOfAnEmptyStatementAnswersOneWithTheReason()
        {
            KNmNoeaj server = standIn.LogIn();
            object dataOut;
            string error;

            Assert.Equal(1, server.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("La sentencia SQL está vacía", error);
            server.Dispose();
        }
    }
}
