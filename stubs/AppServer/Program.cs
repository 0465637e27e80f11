// Stand-in for the app server that KNmNoeajBD calls, which can't be had here. It hosts the
// IKNmNoeajWCF session contract on net.tcp and answers each call plainly from what it receives.
using System;
using System.ServiceModel;
using System.Threading;
using KNmNoeajBD.ServiceReference;

namespace AppServer
{
    /// <summary>
    /// The host of the stand-in. It keeps the password that ProgramLogin accepts.
    /// </summary>
    public class AppServerHost : ServiceHost
    {
        public string Password { get; private set; }

        private AppServerHost(string password) : base(typeof(AppServerService))
        {
            Password = password;
        }

        /// <summary>
        /// Opens the contract at net.tcp://localhost:port/IKNmNoeajWCF; Close stops it.
        /// </summary>
        public static AppServerHost Open(int port, string password)
        {
            AppServerHost host = new AppServerHost(password);
            host.AddServiceEndpoint(typeof(IKNmNoeajWCF), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:" + port + "/" + typeof(IKNmNoeajWCF).Name);
            host.Open();
            return host;
        }
    }

    public static class Program
    {
        /// <summary>
        /// AppServer.exe port password: listens until it is killed.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: AppServer.exe <port> <password>");
                return 2;
            }
            AppServerHost host = AppServerHost.Open(int.Parse(args[0]), args[1]);
            Console.WriteLine("AppServer listening at " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
