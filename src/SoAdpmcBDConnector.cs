using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KSoAdpmcBD.ServiceReference;

namespace KSoAdpmcBD
{
    [Guid("612ECDF6-0183-4790-88E6-AC15DEC525B1")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KSoAdpmcBD.KSoAdpmc")]
    public class KSoAdpmc : IKSoAdpmc, IAppServer, IDisposable
    {

        private  IKSoAdpmcWCF com;
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_valueA;
        private string g_valueB;
        string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        public KSoAdpmc()
        {
           
        }

        private void InicializaServer()
        {
            Set_Appserver(g_valueA, g_valueB);

            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new COMException(g_Txterror);
            }
        }

        public void Set_Appserver(string valueA, string valueB)
        {

             g_valueA = valueA;
             g_valueB = valueB;
             if (com != null)
             {
                 ((IClientChannel)com).Abort();
             }
             com = new KactusDiscovery.ServiceWrapper<IKSoAdpmcWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {

            try
            {
                object com_data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (com_data == null) ? DBNull.Value : com_data;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                object com_data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (com_data == null) ? DBNull.Value : com_data;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)  CommandText = String.Empty;

            if (Params is System.DBNull) Params = String.Empty;
            object[] oParams;
            if (Params is object[] && !(Params is System.DBNull))
            {
                oParams = (object[])Params;
            }
            else
            {
                oParams = new object[] {Params};
            }

            try
            {
                object com_data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref oParams, ref OwnerData);
                Params = String.Empty;
                return com_data;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                object com_data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref oParams, ref OwnerData);
                Params = String.Empty;
                return com_data;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object com_data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref oParams, ref OwnerData);
                Params = String.Empty;
                return com_data;
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {

            object[] oData;
            if (!(Data is System.DBNull))
            {
                oData = (object[])Data;
            }
            else
            {
                oData = new object[] {""};
            }

            try
            {
                return com.AS_DataRequest(ProviderName, oData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, oData);
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public object AS_GetProviderNames()
        {

            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {

            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] pDataOUT;
                int retValue = com.ProgramLogin((object[])p_data_in, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return retValue;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                p_data_out = 0;
                p_txtError = ce.Message;
                return 1;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
               
            object[] oDataIN;
            if (pDataIN is System.DBNull)
            {
               oDataIN = new object[]{ "" };
            }
            else
            {
                oDataIN = (object[])pDataIN;
            }

            try
            {
                object[] retData;
                int retValue = com.Generic(oDataIN, out retData);
                pDataOUT = retData;
                return retValue;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}{MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}{MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}{ex.Message}"));
            }
        }
        public DateTime BuscarFechaServidor()
        {
  
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}  {MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}  {ex.Message}"));
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {

            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}  {MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}  {ex.Message}"));
            }
        }
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {

            try
            {
                object[] retData;
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out retData);
                pDataOUT = retData;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}  {MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}  {ex.Message}"));
            }
        }
        public int GenerarRMT(object pDataIN)
        {
  
            try
            {
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}  {MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}  {ex.Message}"));
            }
        }
        public void AsignaEmpresa(object pDataIN)
        {
              
            try
            {
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException($"{ce.GetType().FullName}  {MensajeInactividad}");
            }
            catch (TimeoutException te)
            {
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException(($"{ex.GetType().FullName}  {ex.Message}"));
            }
        }
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {

            try
            {
                object[] retpDataOUT;
                int retValue = com.EjecutarSQL((object[])pDataIN, out retpDataOUT, out pStError);
                pDataOUT = retpDataOUT;
                return retValue;
            }
            catch (FaultException fe)
            {
                throw new COMException(fe.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                            
                object[] retpDataOUT;
                int retValue = com.EjecutarSQL((object[])pDataIN, out retpDataOUT, out pStError);
                pDataOUT = retpDataOUT;
                return retValue;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                throw new COMException($"{te.GetType().FullName}  {MensajeInactividad}");
            }
            catch (Exception ex)
            {
                throw new COMException($"{ex.GetType().FullName}  {ex.Message}");
            }
        }
        #region Miembros de IDisposable

        public void Dispose()
        {
            if (com != null)
            {
                IClientChannel channel = (IClientChannel)com;
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }

        #endregion

    }

    [Guid("15AC4557-1248-4769-A0A8-38D3B43490CA")]
    [ComVisible(true)]
    public interface IKSoAdpmc
    {
        void Set_Appserver(string valueA, string valueB);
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


namespace KSoAdpmcBD.ServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKSoAdpmcWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKSoAdpmcWCF {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_GetRecords", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_DataRequest", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_GetParams", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);

        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_RowRequest", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AS_Execute", ReplyAction="http://kactus/IKSoAdpmcWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/ProgramLogin", ReplyAction="http://kactus/IKSoAdpmcWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/Generic", ReplyAction="http://kactus/IKSoAdpmcWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKSoAdpmcWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/ActualizarSalidas", ReplyAction="http://kactus/IKSoAdpmcWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKSoAdpmcWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/GenerarRMT", ReplyAction="http://kactus/IKSoAdpmcWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/AsignaEmpresa", ReplyAction="http://kactus/IKSoAdpmcWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKSoAdpmcWCF/EjecutarSQL", ReplyAction="http://kactus/IKSoAdpmcWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
