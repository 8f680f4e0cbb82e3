/*
 * Exposes a remote session-based WCF service to COM callers. Each member forwards its arguments to
 * the matching operation on the channel held in com and turns failures into COMException.
 * Set_Appserver must run first, because it stores the two endpoint values and builds that channel;
 * ProgramLogin then records its input so the session can be rebuilt. On a CommunicationException
 * or TimeoutException, some members call InicializaServer to recreate the channel, replay the
 * saved login and retry the call once. COM variants arrive as object and are cast to, or wrapped
 * in, the object[] the contract expects, with DBNull replaced by placeholder values.
 */
using System;

using KactusDiscovery;
using KNmPcotaBD.ServiceReference;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Runtime.InteropServices;

namespace KNmPcotaBD
{
	/// <summary>
	/// Descrição resumida de KNmPcota.
	/// Este componente deve ser configurado para interface
	/// DUAL na modelagem.
	/// Exemplo do arquivo de registro VisualBasic
	/// Exemplo
	/// Begin Object KNmPcota.KNmPcota
	///  <" ProgID = "KNmPcotaBD.KNmPcota" ClassID = "{9DA14D81-7EED-4682-8E5C-82045C5A5205}"
	/// End Object
	/// </summary>

	[Guid("87809361-A8B2-40AD-AA22-E19D1F7AFA2E")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IKNmPcota	{
	
		/// <summary>
		/// Must be called before any other member: it creates the channel they all use, and until
		/// then com is null.
		/// </summary>
		void Set_Appserver(string valueA, string valueB);

		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
		int Generic(object pDataIN, out object pDataOUT);
		DateTime BuscarFechaServidor();
		void ActualizarSalidas( string pStCodProg );
		void BuscarPathProgramaArreglo( object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
		int  GenerarRMT(object pDataIN);
		void AsignaEmpresa( object pDataIN );
		int EjecutarSQL( object pDataIN, out object pDataOUT, out string pStError );
	}
	/// <summary>
	/// The AS_ members implement Midas.IAppServer and are not part of IKNmPcota.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("9DA14D81-7EED-4682-8E5C-82045C5A5205"), ProgId("KNmPcotaBD.KNmPcota")]
	public class KNmPcota : IKNmPcota,IDisposable,Midas.IAppServer
	{
		
		//Propriedades
		IKNmPcotaWCF com;

		/// <summary>
		/// Login input saved by ProgramLogin and replayed by InicializaServer; g_data_out and
		/// g_Txterror receive the outputs of that replayed login.
		/// </summary>
		object g_data_in;
		object g_data_out;
		string g_Txterror;
		/// <summary>
		/// Endpoint arguments kept by Set_Appserver so InicializaServer can build a new channel
		/// from the same values.
		/// </summary>
		string g_appServer;
		string g_serviceName;

		/// <summary>
		/// Text appended to the exception type name when a call is not retried, for example
		/// "System.TimeoutException" followed directly by this sentence.
		/// </summary>
		private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		
		//Construtor
				public KNmPcota() {
					
				}



		#region "MetodosServer"
		/// <summary>
		/// Retries once after both communication failures and timeouts.
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
			object result = null;

			try{
				result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null) {
					// A null result is returned as DBNull.Value, which COM interop passes as a
					// null variant instead of an empty one.
					return DBNull.Value;
				}
				return result;
			}catch (FaultException FE){				
				// FaultException derives from CommunicationException, so it is caught first:
				// faults reported by the service are passed on without reconnecting.
				throw new COMException(FE.Message);
			}catch (CommunicationException CE)	{	 
				// The retry sits outside the try, so a second failure reaches the caller as its
				// own exception type, not as a COMException.
				InicializaServer();
				result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null) {
					return DBNull.Value;
				}
				return result;
			}catch (TimeoutException TE)	{
				InicializaServer();
				result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (result == null){
					return DBNull.Value;
				}
				return result;
			}catch(Exception E)	{	
				throw new COMException(E.GetType().FullName + E.Message);
	         }
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
			object result = null;
			object[] x;

			// A null CommandText becomes "" and a DBNull Params becomes "", so DBNull reaches the
			// wrapping below as a one-element array [""].
			if (CommandText == null) {
				CommandText = "";
			}
			if (Params is DBNull) {
				Params = "";
			}
			// An array is passed through unchanged; any other value, for example 5, is wrapped as
			// [5] to fit the object[] parameter.
			if (Params is object[] && !(Params is System.DBNull )) {
				x = (object[])Params;
			}else {
				x = new object[1];
				x[0] = Params;
			}
	    	try{
				result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData);
				// The caller's Params is reset to ""; any values the service wrote back into x are
				// not returned.
				Params = "";
	        	return result;
	        }catch (FaultException FE){
				throw new COMException(FE.Message);
	        }catch (CommunicationException CE){	 
				InicializaServer();
				result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData);
				Params = "";
				return result;
			  }catch (TimeoutException TE){
				InicializaServer();
				result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref x, ref OwnerData);
				Params = "";
				return result;
			}catch(Exception E)	{	
				throw new COMException(E.GetType().FullName + E.Message);
             }
        }

        
		public object AS_DataRequest(string ProviderName, object Data){
			object[] x;

			// Any non-DBNull Data must already be an object[]. Otherwise the cast throws
			// InvalidCastException, which the last catch reports with its type name.
			if (!(Data is DBNull)) {
				x = (object[])Data;
			}else {
				x = new object[1];
				x[0] = "";
			}

			try{
				return com.AS_DataRequest(ProviderName, x);
			}catch (FaultException FE)	{	
				throw new COMException(FE.Message);
			}catch (CommunicationException CE)	{
				InicializaServer();
				return com.AS_DataRequest(ProviderName, x);
			}catch (TimeoutException TE)	{
				// Timeouts are not retried here, only communication failures.
				throw new COMException(TE.GetType().FullName + Message);
			}catch(Exception E)	{
				throw new COMException(E.GetType().FullName + E.Message);
			}
		}
	
		 
		public object AS_GetProviderNames(){
			try{
				return com.AS_GetProviderNames();
			}catch (FaultException FE)	{
				throw new COMException(FE.Message);
			}catch (CommunicationException CE){	 
				InicializaServer();
				return com.AS_GetProviderNames();
			}catch (TimeoutException TE)	{
				throw new COMException(TE.GetType().FullName + Message);
			}catch(Exception E)	{
				throw new COMException(E.GetType().FullName + E.Message);
			}
		}
		 
		
		public object AS_GetParams(string ProviderName, ref object OwnerData) {
			try{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}catch (FaultException FE)	{
				throw new COMException(FE.Message);
			}catch (CommunicationException CE)	{	 
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}catch (TimeoutException TE){
				throw new COMException(TE.GetType().FullName + Message);
			}catch(Exception E)	{
				throw new COMException(E.GetType().FullName + E.Message);
			}
		}
		 
		
		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData){
			try{

			return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);

			}catch (FaultException FE)	{
				throw new COMException(FE.Message);
			}catch (CommunicationException CE)	{	 
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}catch (TimeoutException TE)	{
				throw new COMException(TE.GetType().FullName + Message);
			}catch(Exception E)	{
				throw new COMException(E.GetType().FullName + E.Message);
			}
		}
		 
		
		/// <summary>
		/// Unlike the other AS_ members, this one never retries: communication failures are
		/// reported at once as COMException.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData){

			try{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);

			}catch (FaultException FE)	{
				throw new COMException(FE.Message);
			}catch (CommunicationException CE)	{
				throw new COMException(CE.Message);
			}catch (TimeoutException TE)	{
				throw new COMException(TE.GetType().FullName + Message);
			}catch(Exception E)	{
				throw new COMException(E.GetType().FullName + E.Message);
			}
		}

		 
		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
			try{
				 
				// Saved before the call so InicializaServer can replay this login later, even when
				// this attempt fails.
				g_data_in = p_data_in;
				object[] x;
				int a = com.ProgramLogin((object[])p_data_in, out x, out p_txtError);
				p_data_out = x;
				return a;
			} catch (FaultException FE) {
				throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				// Communication failures and timeouts return 0, with the exception text in
				// p_txtError, instead of throwing. p_data_out then holds a boxed 0 rather than an
				// array.
				p_data_out = 0;
				p_txtError = CE.Message;
				return 0;
			} catch (TimeoutException TE) {
				p_data_out = 0;
				p_txtError = TE.Message;
				return 0;
			} catch (Exception E) {
				throw new COMException(E.Message);
			}
			
		}
		 
		
		public int Generic(object pDataIN, out object pDataOUT) {
			object[] y;

			// A DBNull input is sent as [""]; any other value must be an object[] or the cast
			// fails into the last catch.
			if (pDataIN is DBNull) {
				y = new object[1];
				y[0] = "";
			} else {
				y = (object[])pDataIN;
			}
		 
			try{
				object[] x;
				int a = com.Generic(y, out x);
				pDataOUT = x;
				return a;
			} catch (FaultException FE) {
	           	throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				// Generic never retries; both kinds of connection failure end the call with the
				// session-expired text.
				throw new COMException(CE.GetType().FullName + Message);
			} catch (TimeoutException TE) {
				throw new COMException(TE.GetType().FullName + Message);
			} catch (Exception E) {
				throw new COMException(E.GetType().FullName + E.Message);
			}
			
		}
		
		 
		public DateTime BuscarFechaServidor() {
			try{
				return com.BuscarFechaServidor();
			} catch (FaultException FE) {
	           	throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				throw new COMException(CE.GetType().FullName + "  " + Message);
			} catch (TimeoutException TE) {
				throw new COMException(TE.GetType().FullName + "  " + Message);
			} catch (Exception E) {
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
	    }

		 
		public void ActualizarSalidas(string pStCodProg) {
			try{
				com.ActualizarSalidas(pStCodProg);
			} catch (FaultException FE) {
				throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				throw new COMException(CE.GetType().FullName + "  " + Message);
			} catch (TimeoutException TE) {
				throw new COMException(TE.GetType().FullName + "  " + Message);
			} catch (Exception E) {
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
	    }
		 
		
		/// <summary>
		/// pArrPrograma must be an object[]; the array the service returns is handed back through
		/// pDataOUT.
		/// </summary>
		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
			
			try{

				object[] x;
				com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out x);
				pDataOUT = x;
			} catch (FaultException FE) {
	          	throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				throw new COMException(CE.GetType().FullName + "  " + Message);
			} catch (TimeoutException TE) {	
				throw new COMException(TE.GetType().FullName + "  " + Message);
			} catch (Exception E) {	
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
		}

		 
		/// <summary>
		/// GenerarRMT and AsignaEmpresa send their input unchanged as an object[] and do not
		/// reconnect.
		/// </summary>
		public int  GenerarRMT(object pDataIN){
			try{
				return com.GenerarRMT((object[])pDataIN);
			} catch (FaultException FE) {
				throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				throw new COMException(CE.GetType().FullName + "  " + Message);
			} catch (TimeoutException TE) {
				throw new COMException(TE.GetType().FullName + "  " + Message);
			} catch (Exception E) {	
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
		}

		
		public void AsignaEmpresa( object pDataIN ) {
			try{
				com.AsignaEmpresa((object[])pDataIN);
			} catch (FaultException FE) {
				throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				throw new COMException(CE.GetType().FullName + "  " + Message);
			} catch (TimeoutException TE) {
				throw new COMException(TE.GetType().FullName + "  " + Message);
			} catch (Exception E) {	
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
		}
		 
		
		/// <summary>
		/// Retries once after communication failures and timeouts, sending the same input on the
		/// new channel.
		/// </summary>
		public int EjecutarSQL( object pDataIN, out object pDataOUT, out string pStError ) {
			try{
				object[] x;
				int a = com.EjecutarSQL((object[])pDataIN, out x, out pStError);
				pDataOUT = x;
				return a;
			} catch (FaultException FE) {
				throw new COMException(FE.Message);
			} catch (CommunicationException CE) {
				InicializaServer();
				object[] x;
				int a = com.EjecutarSQL((object[])pDataIN, out x, out pStError);
				pDataOUT = x;
				return a;
			} catch (TimeoutException TE) {
				InicializaServer();
				object[] x;
				int a = com.EjecutarSQL((object[])pDataIN, out x, out pStError);
				pDataOUT = x;
				return a;
			} catch (Exception E) {	
				throw new COMException(E.GetType().FullName + "  " + E.Message);
			}
			
		}
		#endregion

		//utilitarios
		private void InicializaServer() {
			// Rebuilds the channel from the stored endpoint values; Set_Appserver disposes the old
			// channel first.
			Set_Appserver(g_appServer, g_serviceName);
			int i;

			// Replays the last login on the new session. If ProgramLogin was never called,
			// g_data_in is null, and the service receives a null array.
			i = ProgramLogin(g_data_in, out g_data_out, out g_Txterror);
			// Only a result of 1 is treated as a failed login. A communication failure or timeout
			// during the replay makes ProgramLogin return 0, so no exception is thrown here and
			// the caller's retry goes ahead.
			if (i == 1) {
				throw new COMException(g_Txterror);
			}

		}
		public void Set_Appserver(String valueA, String valueB) 
		{
		         // Stored before the channel is replaced so that later reconnects use the same
		         // endpoint.
		         g_appServer = valueA;
		         g_serviceName = valueB;
		         // Each call replaces the channel. The previous channel is closed, or aborted, first.
		         Dispose();
		         // Dispose casts this channel to IClientChannel, so it must support that
		         // interface.
		         com = 		new ServiceWrapper<IKNmPcotaWCF>(valueA, valueB).Channel; 
		}
		private void OnChannelFaulted(object sender, EventArgs e)
		{
			 
		}
		public void Dispose()
		    {
		         // com stays null until Set_Appserver runs. It is not cleared here, so a call made
		         // after Dispose alone still uses the closed channel.
		         if (com != null)
		         {
					IClientChannel channel = (IClientChannel)com;

					// Close throws on a faulted channel, and on one whose connection was dropped
					// while it still shows Opened, so Abort is used for those. Close is used
					// otherwise so pending work can finish.
					if (channel.State == CommunicationState.Faulted) {
						channel.Abort();
					} else {
						try {
							channel.Close();
						} catch (CommunicationException) {
							channel.Abort();
						}
					}
		         }
		}

    }
}
