/*
 * Exposes a WCF session service to COM callers by forwarding each call over one client channel
 * held in `service` and turning WCF errors into COMException. Set_Appserver builds that channel
 * and keeps host and port, and ProgramLogin keeps its input, so InicializaServer can later rebuild
 * the channel and log in again from saved state. Each method first converts COM variants such as
 * DBNull or a single value into the object[] shapes the contract expects, then calls the channel.
 * After a lost connection some methods reconnect and retry the call once, while others only report
 * it. Dispose closes or aborts the channel.
 */
using System;
using KactusDiscovery;
using KNmNoeajBD.ServiceReference;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace KNmNoeajBD
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("2BA79FCE-A5D9-4A75-9978-C41D2B5624B7")]
    [ProgId("KNmNoeajBD.KNmNoeaj")]

    public class KNmNoeaj : IAppServerBridge, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Null until Set_Appserver runs, so a call made before that fails with a
        /// NullReferenceException inside the try, and the general catch turns it into a
        /// COMException.
        /// </summary>
        IKNmNoeajWCF service;
        /// <summary>
        /// Login input saved by ProgramLogin and replayed by InicializaServer; before any login it
        /// is null, and the cast to object[] passes that null on to the service.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        /// <summary>
        /// Filled by the replayed login and used as the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        private string g_host;
        private string g_port;
        /// <summary>
        /// Sent after the exception type name in place of the WCF message when a call times out or
        /// loses its connection.
        /// </summary>
        string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmNoeaj() { }

        /// <summary>
        /// The order is required: the channel must be rebuilt first, because ProgramLogin sends the
        /// saved input over `service`. Any login result other than 1 lets the caller go on to
        /// retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // A return value of 1 is treated as a failed login and raised as a COM error. This
            // includes a login that loses its connection or times out.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public void Set_Appserver(string host, string port)
        {
            // Host and port are stored before the channel is built, so they are kept for later
            // reconnects even if building the new channel throws.
            g_host = host;
            g_port = port;
            // The channel held before is aborted, not left open: after a lost connection Close
            // could throw or wait for its time-out.
            if (service != null)
            {
                ((IClientChannel)service).Abort();
            }
            // The channel comes from a ServiceWrapper built for this host and port, and it
            // replaces the one held before.
            service = new ServiceWrapper<IKNmNoeajWCF>(host, port).Channel;
        }

        #region IAppServer
        //method is used to insert, update and delete
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object objAS = service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is returned as DBNull.Value, which reaches COM as a null variant
                // rather than an empty one.
                if (objAS == null)
                    return DBNull.Value;
                else
                    return objAS;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }

            catch (CommunicationException)
            {
                // The channel is rebuilt, the login is replayed and the delta is sent once more.
                // An exception from this retry leaves the method as it is, because the sibling
                // catch blocks do not handle it.
                InicializaServer();
                object objAS = service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (objAS == null)
                    return DBNull.Value;
                else
                    return objAS;
            }
            catch (TimeoutException ex)
            {
                // The server may already have applied the delta, so it is not sent again.
                InicializaServer();
                // The type name and message are joined with no separator, so the text reads like
                // "System.TimeoutException" followed directly by the WCF message.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        //method is used to execute Select command
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
            {
                // The contract gets an empty string instead of a null command text.
                CommandText = "";
            }

            if (Params is System.DBNull)
            {
                // A DBNull Params becomes "", and the next step wraps it, so it is sent as {""}.
                Params = "";
            }

            object[] pParams;
            // An object[] is sent unchanged, and any other value is wrapped into a one-element
            // array; for example, 5 is sent as {5}.
            if ((Params is object[]) && !(Params is System.DBNull))
            {
                pParams = (object[])Params;
            }
            else
            {
                pParams = new object[1];
                pParams[0] = Params;
            }

            try
            {
                object objAS = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                // pParams is passed by ref, but the array that comes back is not copied into
                // Params. After each call the caller always gets "" in Params.
                Params = "";
                return objAS;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }

            catch (CommunicationException)
            {
                InicializaServer();
                object objAS = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return objAS;
            }
            catch (TimeoutException)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and repeats the read.
                InicializaServer();
                object objAS = service.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pParams, ref OwnerData);
                Params = "";
                return objAS;
            }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }

        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] pData;
            // Any value other than DBNull is cast to object[]. A non-array value throws
            // InvalidCastException here, outside the try, so the handlers below do not wrap it.
            if (!(Data is DBNull))
            {
                pData = (object[])Data;
            }
            else
            {
                pData = new object[1];
                // DBNull is sent as {""}.
                pData[0] = "";
            }
            try
            {
                return service.AS_DataRequest(ProviderName, pData);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }

            catch (CommunicationException)
            {
                InicializaServer();
                // One retry after reconnecting; a timeout is reported with the inactivity message
                // and is not retried.
                return service.AS_DataRequest(ProviderName, pData);
            }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        /// <summary>
        /// The same pattern holds here and in AS_GetParams and AS_RowRequest: one reconnect and
        /// retry after a lost connection, and the inactivity message on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return service.AS_GetProviderNames();
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                InicializaServer();
                return service.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                // OwnerData goes out and comes back by ref, so the caller sees any value the
                // service writes into it.
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                InicializaServer();
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                InicializaServer();
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        /// <summary>
        /// No reconnect happens here: a lost connection becomes a COMException that carries only
        /// the WCF message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                service.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.Message); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        #endregion


        #region IKNmNoeajWCF Miembros

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the cast, so it is kept even when the cast fails. A
                // non-array input then reaches the general catch as a COMException.
                g_data_in = p_data_in;
                object[] pDataIN = (object[])p_data_in;
                object[] pDataOUT = null;
                // The server's result code is returned as it is; only 1 is read as a failure by
                // InicializaServer.
                int resultado = service.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);

                p_data_out = pDataOUT;
                return resultado;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            {
                // Connection failures are returned as a failed login, 1, with the message in the
                // error text rather than thrown.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (TimeoutException ex)
            {
                // On a timeout, p_data_out is the boxed integer 0, not an array, so callers that
                // read it must allow for both shapes.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex)
            { throw new COMException(ex.Message); }

        }

        public int Generic(object pDataIN, out object pDataOUT)
        {

            object[] pIN;

            // DBNull is sent as {""}; any other value is cast outside the try, like
            // AS_DataRequest.
            if ((pDataIN is DBNull))
            {
                pIN = new object[1];
                pIN[0] = "";
            }
            else
            {
                pIN = (object[])pDataIN;
            }
            try
            {
                object[] pOUT;
                // No reconnect happens here: a lost connection and a timeout both give the type
                // name followed by the inactivity message.
                int resultado = service.Generic(pIN, out pOUT);

                pDataOUT = pOUT;

                return resultado;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// This method and the four after it never reconnect. They join the type name and the
        /// message with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return service.BuscarFechaServidor();
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                service.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // Only the program array is cast; the three strings are passed on as they are.
                object[] pPrograma = (object[])pArrPrograma;
                object[] Salida;

                service.BuscarPathProgramaArreglo(pPrograma, pStParams, pStTipUsua, pStCodUsua, out Salida);
                pDataOUT = Salida;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] parIN = (object[])pDataIN;
                // The server's integer result is passed back to the caller unchanged.
                return service.GenerarRMT(parIN);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // A non-array input throws InvalidCastException inside the try, so it reaches COM
                // as a COMException with the type name.
                object[] parIN = (object[])pDataIN;
                service.AsignaEmpresa(parIN);
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (TimeoutException ex)
            { throw new COMException(ex.GetType().FullName + "  " + InactivityMessage); }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }

        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] parIN = (object[])pDataIN;
                object[] parOUT;

                // The error text is set by the service, so the caller gets it along with the
                // returned code.
                int Salida = service.EjecutarSQL(parIN, out parOUT, out pStError);
                pDataOUT = parOUT;
                return Salida;
            }
            catch (FaultException ex)
            { throw new COMException(ex.Message); }
            catch (CommunicationException)
            {
                // After a lost connection the statement is run once more on a new, logged-in
                // channel.
                InicializaServer();
                // The cast is repeated because parIN from the try block is out of scope in the
                // catch.
                object[] parIN = (object[])pDataIN;
                object[] parOUT;
                int Salida = service.EjecutarSQL(parIN, out parOUT, out pStError);
                pDataOUT = parOUT;
                return Salida;
            }
            catch (TimeoutException ex)
            {
                // The server may already have run the statement, so it is not sent again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
            catch (Exception ex)
            { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }
        #endregion

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A faulted channel is aborted, because Close on a faulted WCF channel throws; any other
        /// channel is closed. The field still refers to that channel after Dispose.
        /// </summary>
        public void Dispose()
        {
            if (service != null)
            {
                if (((IClientChannel)service).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((IClientChannel)service).Abort();
                }
                else
                {
                    ((IClientChannel)service).Close();
                }
            }
        }
    }
}
