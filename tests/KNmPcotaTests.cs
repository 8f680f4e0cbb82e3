using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmPcotaBD.Tests
{
	/// <summary>
	/// Each job runs as the desktop client runs it: new KNmPcota(), Set_Appserver, ProgramLogin,
	/// then the call, against the stand-in application server.
	/// </summary>
	public class KNmPcotaTests : IClassFixture<StandIn>
	{
		readonly StandIn server;

		public KNmPcotaTests(StandIn server) {
			this.server = server;
		}

		/// <summary>
		/// The login must return 0 or the calling test fails at once, so every later assert
		/// concerns only the call under test.
		/// </summary>
		KNmPcota Connect(string user = "ana") {
			KNmPcota client = new KNmPcota();
			client.Set_Appserver(server.Server, "KNmPcotaWCF");
			Assert.Equal(0, client.ProgramLogin(new object[] { user, "secret" }, out _, out _));
			return client;
		}

		static object[] Rows(params string[] firstFields) {
			return firstFields.Select(f => (object)new object[] { f, "x" }).ToArray();
		}

		[Fact]
		public void LogsIn() {
			IKNmPcota client = new KNmPcota();
			client.Set_Appserver(server.Server, "KNmPcotaWCF");
			Assert.Equal(0, client.ProgramLogin(new object[] { "login", "secret" }, out object data, out string error));
			Assert.Equal(new object[] { "login" }, data);
			Assert.Equal("", error);
			Assert.True(server.WaitFor("ProgramLogin login"));
		}

		[Fact]
		public void RefusedLoginReturnsOneWithItsText() {
			IKNmPcota client = new KNmPcota();
			client.Set_Appserver(server.Server, "KNmPcotaWCF");
			Assert.Equal(1, client.ProgramLogin(new object[] { "ana", "" }, out _, out string error));
			Assert.Equal("Usuario o clave vacios", error);
		}

		[Fact]
		public void LoginWithNoServerListeningReturnsZeroWithTheMessage() {
			IKNmPcota client = new KNmPcota();
			client.Set_Appserver("localhost:1", "KNmPcotaWCF");
			// The client answers a failed connection with 0, the same code as a granted login, so
			// only the non-empty error text tells the two apart.
			Assert.Equal(0, client.ProgramLogin(new object[] { "ana", "secret" }, out _, out string error));
			Assert.False(string.IsNullOrEmpty(error));
		}

		[Fact]
		public void GetsRecords() {
			Midas.IAppServer client = Connect();
			object owner = null;
			client.AS_ApplyUpdates("Records", Rows("a", "b", "c"), -1, out _, ref owner);
			object parameters = "";
			// Count 2 keeps the first two of the three stored rows, and parameters "" filters
			// nothing, so the result is rows a and b.
			object result = client.AS_GetRecords("Records", 2, out int count, 0, "select", ref parameters, ref owner);
			Assert.Equal(2, count);
			Assert.Equal(Rows("a", "b"), result);
		}

		[Fact]
		public void AppliesUpdates() {
			Midas.IAppServer client = Connect();
			object owner = null;
			Assert.Equal(DBNull.Value, client.AS_ApplyUpdates("Updates", Rows("a", "b"), -1, out int errors, ref owner));
			Assert.Equal(0, errors);
			object parameters = "";
			Assert.Equal(Rows("a", "b"), client.AS_GetRecords("Updates", -1, out _, 0, "", ref parameters, ref owner));
		}

		[Fact]
		public void AnswersProviderRequests() {
			Midas.IAppServer client = Connect();
			object owner = "owner";
			Assert.Equal(new object[] { "P", new object[] { 1, "y" } }, client.AS_DataRequest("P", new object[] { 1, "y" }));
			Assert.Equal(new object[] { "P", "row", 3, "owner" }, client.AS_RowRequest("P", "row", 3, ref owner));
		}

		[Fact]
		public void GivesProviderNamesAndParams() {
			Midas.IAppServer client = Connect();
			object owner = "owner";
			client.AS_ApplyUpdates("Names", Rows("a"), -1, out _, ref owner);
			// Contains rather than Equal, because other tests in the same server run may have
			// stored rows under other provider names.
			Assert.Contains("Names", ((string)client.AS_GetProviderNames()).Split(','));
			Assert.Equal(new object[] { "Names", "owner" }, client.AS_GetParams("Names", ref owner));
		}

		[Fact]
		public void ExecutesAProviderCommand() {
			Midas.IAppServer client = Connect();
			object parameters = new object[] { 7 };
			object owner = null;
			client.AS_Execute("P", "update", ref parameters, ref owner);
			Assert.Equal(new object[] { "P", "update", new object[] { 7 } }, parameters);
		}

		[Fact]
		public void MakesAGenericCall() {
			IKNmPcota client = Connect("gen");
			Assert.Equal(2, client.Generic(new object[] { "a", 1 }, out object data));
			// Returns the item count, 2; no company was assigned in this session, hence the null
			// after the user name.
			Assert.Equal(new object[] { "gen", null, "a", 1 }, data);
		}

		[Fact]
		public void GivesTheServerDate() {
			IKNmPcota client = Connect();
			// Both processes read the same machine clock, so a minute either way leaves a wide
			// margin.
			Assert.InRange(client.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void RecordsAProgramExit() {
			IKNmPcota client = Connect("exit");
			client.ActualizarSalidas("PRG01");
			// ActualizarSalidas returns nothing, so the printed line is the only sign that the
			// call arrived.
			Assert.True(server.WaitFor("ActualizarSalidas exit PRG01"));
		}

		[Fact]
		public void GivesProgramPaths() {
			IKNmPcota client = Connect();
			client.BuscarPathProgramaArreglo(new object[] { "p1", "p2" }, "params", "A", "ana", out object data);
			Assert.Equal(new object[] { "p1", "p2", "params", "A", "ana" }, data);
		}

		[Fact]
		public void GeneratesRMT() {
			IKNmPcota client = Connect();
			Assert.Equal(3, client.GenerarRMT(new object[] { 1, 2, 3 }));
		}

		[Fact]
		public void AssignsTheCompany() {
			IKNmPcota client = Connect("company");
			client.AsignaEmpresa(new object[] { "ACME" });
			client.Generic(new object[0], out object data);
			Assert.Equal(new object[] { "company", "ACME" }, data);
		}

		[Fact]
		public void RunsSQL() {
			IKNmPcota client = Connect();
			Assert.Equal(0, client.EjecutarSQL(new object[] { "select 1" }, out object data, out string error));
			Assert.Equal(new object[] { "select 1" }, data);
			Assert.Equal("", error);
		}

		[Fact]
		public void ReconnectsAndReplaysTheLogin() {
			IKNmPcota client = Connect("again");
			client.EjecutarSQL(new object[] { 1 }, out _, out _);
			server.Restart();
			Assert.Equal(0, client.EjecutarSQL(new object[] { 2 }, out object data, out _));
			Assert.Equal(new object[] { 2 }, data);
			Assert.True(server.WaitFor("EjecutarSQL again"));
			// The restart cleared Lines, whose first entry is then the Listening on line, hence
			// Skip(1); the exact sequence shows the client logged in again on the new session
			// before repeating the SQL call.
			Assert.Equal(new[] { "ProgramLogin again", "EjecutarSQL again" }, server.Lines.Skip(1));
		}

		[Fact]
		public void ReleasesTheConnection() {
			KNmPcota client = Connect();
			client.Dispose();
			// After Dispose, further calls fail with COMException.
			Assert.Throws<COMException>(() => client.BuscarFechaServidor());
		}

		[Fact]
		public void GenericDoesNotRetryAndDisposeAfterTheDroppedConnectionDoesNotThrow() {
			KNmPcota client = Connect();
			client.Generic(new object[0], out _);
			server.Restart();
			// Unlike EjecutarSQL, Generic is not repeated on a new session after the restart, so
			// the dropped connection surfaces as COMException; the Dispose that follows must not
			// throw.
			Assert.Throws<COMException>(() => client.Generic(new object[0], out _));
			client.Dispose();
		}

		[Fact]
		public void SendsInputsAsTheServiceTakesThem() {
			KNmPcota client = Connect("rules");
			object owner = null;
			client.AS_ApplyUpdates("Rules", Rows("a", "b", "a"), -1, out _, ref owner);
			object parameters = "a";
			// The plain string "a" arrives as the filter's first item, so only rows whose first
			// field is "a" come back; afterwards the caller's parameters read "".
			Assert.Equal(Rows("a", "a"), client.AS_GetRecords("Rules", -1, out _, 0, null, ref parameters, ref owner));
			Assert.Equal("", parameters);
			parameters = DBNull.Value;
			// DBNull.Value arrives as a one-item array holding "", as the DataRequest and Generic
			// echoes below show, and an empty first item filters nothing, so all three rows come
			// back.
			Assert.Equal(Rows("a", "b", "a"), client.AS_GetRecords("Rules", -1, out _, 0, null, ref parameters, ref owner));
			Assert.Equal(new object[] { "P", new object[] { "" } }, client.AS_DataRequest("P", DBNull.Value));
			Assert.Equal(1, client.Generic(DBNull.Value, out object data));
			// The user rules, no company, then the single "" that DBNull.Value became; the return
			// value 1 is that item count.
			Assert.Equal(new object[] { "rules", null, "" }, data);
		}
	}
}
