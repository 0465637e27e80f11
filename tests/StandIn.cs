using System;
using System.Net;
using System.Net.Sockets;
using AppServer;
using KNmNoeajBD;
using Xunit;

namespace KNmNoeajBD.Tests
{
    /// <summary>
    /// The stand-in app server, opened in the test's process on a free loopback port.
    /// </summary>
    public class StandIn : IDisposable
    {
        public const string User = "ana";
        public const string Password = "secreto";

        public int Port { get; private set; }
        public AppServerHost Host { get; private set; }

        public StandIn()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host = AppServerHost.Open(Port, Password);
        }

        /// <summary>
        /// Closes the host and opens it again on the same port, as a restarted app server.
        /// </summary>
        public void Restart(string password)
        {
            Host.Close();
            Host = AppServerHost.Open(Port, password);
        }

        /// <summary>
        /// Connects a new client, as a COM client does, without logging in.
        /// </summary>
        public KNmNoeaj Connect()
        {
            KNmNoeaj server = new KNmNoeaj();
            server.Set_Appserver("localhost", Port.ToString());
            return server;
        }

        public KNmNoeaj LogIn()
        {
            KNmNoeaj server = Connect();
            object dataOut;
            string error;
            Assert.Equal(0, server.ProgramLogin(new object[] { User, Password }, out dataOut, out error));
            return server;
        }

        public void Dispose()
        {
            Host.Close();
        }
    }
}
