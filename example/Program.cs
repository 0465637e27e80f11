/*
 * Logs in to an app server named on the command line, writes a packet under the provider Example,
 * reads it back and prints the answers of a few other calls. The client is pointed at host and
 * port before any call, and the finally block disposes it whether the run ends normally or the
 * login is refused.
 */
using System;
using System.Text;
using KNmNoeajBD;

namespace Example
{
    /// <summary>
    /// Plays the legacy COM client: there is no COM here, so it creates KNmNoeaj directly, as a
    /// client would through the ProgId KNmNoeajBD.KNmNoeaj.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any argument count other than four prints the usage and exits with 2 before a client
            // is created.
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: Example.exe <host> <port> <user> <password>");
                return 2;
            }
            KNmNoeaj server = new KNmNoeaj();
            server.Set_Appserver(args[0], args[1]);
            try
            {
                object loginOut;
                string error;
                int login = server.ProgramLogin(new object[] { args[2], args[3] }, out loginOut, out error);
                Console.WriteLine("ProgramLogin: " + login);
                // A refused login answers 1 with the reason in error, and the run then exits with
                // 1.
                if (login == 1)
                {
                    Console.WriteLine("ProgramLogin error: " + error);
                    return 1;
                }

                int errorCount;
                int recsOut;
                object ownerData = null;
                object param = DBNull.Value;
                server.AS_ApplyUpdates("Example", Encoding.UTF8.GetBytes("Hola desde el ejemplo"), 0, out errorCount, ref ownerData);
                object packet = server.AS_GetRecords("Example", -1, out recsOut, 0, null, ref param, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])packet));
                Console.WriteLine("AS_GetProviderNames: " + server.AS_GetProviderNames());
                Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());

                object sqlOut;
                int sql = server.EjecutarSQL(new object[] { "SELECT 1" }, out sqlOut, out error);
                Console.WriteLine("EjecutarSQL: " + sql + " " + ((object[])sqlOut)[0] + error);
                return 0;
            }
            finally
            {
                server.Dispose();
            }
        }
    }
}
