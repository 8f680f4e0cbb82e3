using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Opens a channel of T to the service valueB on the application server valueA
	/// (host or host:port), over net.tcp.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel;

		public ServiceWrapper(string valueA, string valueB) {
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
			Channel = factory.CreateChannel();
		}
	}
}
