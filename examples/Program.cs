// Does the desktop client's part: creates KNmPcota, logs in, assigns the company, asks for the
// server's date, sends two rows to a provider and reads them back.
// Usage: dotnet run --project examples -- server:port service user password company
using System;
using KNmPcotaBD;

IKNmPcota client = new KNmPcota();
Midas.IAppServer provider = (Midas.IAppServer)client;
client.Set_Appserver(args[0], args[1]);
if (client.ProgramLogin(new object[] { args[2], args[3] }, out _, out string error) == 1) {
	Console.WriteLine(error);
	return 1;
}
client.AsignaEmpresa(new object[] { args[4] });
Console.WriteLine("Server date: " + client.BuscarFechaServidor());

object ownerData = null;
object delta = new object[] { new object[] { "1", args[4], "first" }, new object[] { "2", args[4], "second" } };
provider.AS_ApplyUpdates("Example", delta, -1, out int errors, ref ownerData);
Console.WriteLine("Rows sent: 2, errors: " + errors);

object parameters = "";
object[] records = (object[])provider.AS_GetRecords("Example", -1, out int count, 0, "", ref parameters, ref ownerData);
Console.WriteLine("Records: " + count);
foreach (object[] record in records) {
	Console.WriteLine("  " + string.Join(" | ", record));
}
((IDisposable)client).Dispose();
return 0;
