// Part of the stand-in app server: the service behind IKNmNoeajWCF, one instance per session.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using KNmNoeajBD.ServiceReference;

namespace AppServer
{
    /// <summary>
    /// Answers each call from what it receives. Every call but ProgramLogin needs a session that
    /// has logged in. The providers' data packets are shared by all sessions while it runs.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.PerSession)]
    public class AppServerService : IKNmNoeajWCF
    {
        private static readonly Dictionary<string, object> packets = new Dictionary<string, object>();
        private string user;
        private object company;

        private void CheckLogin()
        {
            if (user == null)
            {
                throw new FaultException("La sesión no ha ingresado con ProgramLogin");
            }
        }

        private static object Packet(string ProviderName)
        {
            lock (packets)
            {
                object packet;
                if (!packets.TryGetValue(ProviderName ?? "", out packet))
                {
                    throw new FaultException("Proveedor desconocido: " + ProviderName);
                }
                return packet;
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string password = ((AppServerHost)OperationContext.Current.Host).Password;
            string login = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (login != "" && pDataIN.Length > 1 && Convert.ToString(pDataIN[1]) == password)
            {
                user = login;
                pDataOUT = new object[] { user };
                pStError = "";
                return 0;
            }
            pDataOUT = null;
            pStError = "Usuario o clave no válidos";
            return 1;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin();
            lock (packets)
            {
                packets[ProviderName ?? ""] = Delta;
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin();
            object packet = Packet(ProviderName);
            RecsOut = 1;
            return packet;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            return string.Join(",", Data);
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            lock (packets)
            {
                return string.Join(",", packets.Keys);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin();
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            return Packet(ProviderName);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin();
            Packet(ProviderName);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            Console.WriteLine("ActualizarSalidas: " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            company = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = null;
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}
