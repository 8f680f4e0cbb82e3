using System.ServiceModel;

namespace KactusDiscovery
{
	/// <summary>
	/// Opens a channel of T to the service serviceName on the application server appServer
	/// (host or host:port), over net.tcp.
	/// </summary>
	public class ServiceWrapper<T>
	{
		public T Channel;

		public ServiceWrapper(string appServer, string serviceName) {
			ChannelFactory<T> factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None),
				new EndpointAddress("net.tcp://" + appServer + "/" + serviceName));
			Channel = factory.CreateChannel();
		}
	}
}
