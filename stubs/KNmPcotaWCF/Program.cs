// Stand-in for the application server that KNmPcota calls: it hosts the session contract
// IKNmPcotaWCF on Mono over net.tcp and computes every answer from the call's input.
// It keeps provider rows in memory for the life of the process and never throws.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using KNmPcotaBD.ServiceReference;

namespace KNmPcotaWCF
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
	public class KNmPcotaWCF : IKNmPcotaWCF
	{
		static readonly Dictionary<string, List<object>> providers = new Dictionary<string, List<object>>();

		string user;
		object company;

		void Log(string operation, string detail = "") {
			Console.WriteLine(string.Join(" ", new[] { operation, user, detail }.Where(part => !string.IsNullOrEmpty(part))));
		}

		static object[] Items(object value) {
			return value as object[] ?? new object[0];
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
			pDataIN = Items(pDataIN);
			if (pDataIN.Length < 2 || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string)) {
				pDataOUT = new object[0];
				pStError = "Usuario o clave vacios";
				Log("ProgramLogin", "refused");
				return 1;
			}
			user = (string)pDataIN[0];
			pDataOUT = new object[] { user };
			pStError = "";
			Log("ProgramLogin");
			return 0;
		}

		public void AsignaEmpresa(object[] pDataIN) {
			company = Items(pDataIN).FirstOrDefault();
			Log("AsignaEmpresa");
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT) {
			pDataOUT = new object[] { user, company }.Concat(Items(pDataIN)).ToArray();
			Log("Generic");
			return Items(pDataIN).Length;
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
			pDataOUT = Items(pDataIN).ToArray();
			pStError = "";
			Log("EjecutarSQL");
			return 0;
		}

		public DateTime BuscarFechaServidor() {
			Log("BuscarFechaServidor");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg) {
			Log("ActualizarSalidas", pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
			pDataOUT = Items(pArrPrograma).Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
			Log("BuscarPathProgramaArreglo");
		}

		public int GenerarRMT(object[] pDataIN) {
			Log("GenerarRMT");
			return Items(pDataIN).Length;
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
			string key = ProviderName ?? "";
			lock (providers) {
				if (!providers.ContainsKey(key)) {
					providers[key] = new List<object>();
				}
				providers[key].AddRange(Items(Delta).OfType<object[]>());
			}
			ErrorCount = 0;
			Log("AS_ApplyUpdates", ProviderName);
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
			object[] filter = Items(Params);
			List<object> rows;
			object[] result;
			lock (providers) {
				providers.TryGetValue(ProviderName ?? "", out rows);
				result = (rows ?? new List<object>()).Where(row => filter.Length == 0 || "".Equals(filter[0]) || Equals(Items(row).FirstOrDefault(), filter[0])).ToArray();
			}
			if (Count >= 0) {
				result = result.Take(Count).ToArray();
			}
			RecsOut = result.Length;
			Log("AS_GetRecords", ProviderName);
			return result;
		}

		public object AS_GetProviderNames() {
			Log("AS_GetProviderNames");
			lock (providers) {
				return string.Join(",", providers.Where(p => p.Value.Count > 0).Select(p => p.Key));
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData) {
			Log("AS_GetParams", ProviderName);
			return new object[] { ProviderName, OwnerData };
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
			Log("AS_RowRequest", ProviderName);
			return new object[] { ProviderName, Row, RequestType, OwnerData };
		}

		public object AS_DataRequest(string ProviderName, object[] Data) {
			Log("AS_DataRequest", ProviderName);
			return new object[] { ProviderName, Data };
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
			Params = new object[] { ProviderName, CommandText, Params };
			Log("AS_Execute", ProviderName);
		}
	}

	/// <summary>
	/// Mono's formatter ignores ServiceKnownType; this behaviour gives each operation's
	/// serializer object[] as a known type, so arrays inside object values travel.
	/// </summary>
	class KnownTypesBehavior : DataContractSerializerOperationBehavior
	{
		public KnownTypesBehavior(OperationDescription operation) : base(operation) { }

		public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes) {
			List<Type> types = new List<Type>(knownTypes ?? new Type[0]);
			types.Add(typeof(object[]));
			return base.CreateSerializer(type, name, ns, types);
		}
	}

	static class Program
	{
		static void Main(string[] args) {
			string address = args.Length > 0 ? args[0] : "net.tcp://localhost:8523/KNmPcotaWCF";
			ServiceHost host = new ServiceHost(typeof(KNmPcotaWCF));
			ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKNmPcotaWCF), new NetTcpBinding(SecurityMode.None), address);
			foreach (OperationDescription operation in endpoint.Contract.Operations) {
				operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
				operation.Behaviors.Add(new KnownTypesBehavior(operation));
			}
			host.Open();
			Console.WriteLine("Listening on " + address);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
