using System;
using System.Runtime.InteropServices;

namespace KNmNoeajBD
{
    /// <summary>
    /// Custom COM interface exposed alongside the Midas app server members.
    /// </summary>
    [ComVisible(true)]
    [Guid("A794532D-87C0-44A3-8ED2-0BDE31A6EB39")]
    public interface IAppServerBridge
    {
        /// <summary>
        /// Must be called before any other member. It takes the app server's host and port,
        /// builds the service channel and keeps them for reconnecting.
        /// </summary>
        void Set_Appserver(string host, string port);
        /// <summary>
        /// A return value of 1 means the login failed, and the error text holds the reason.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);

        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
