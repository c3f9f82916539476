// Replacement for the maker's channel library, which can't be had here. ServiceWrapper<T> opens a real
// WCF channel over net.tcp: valueA is the application server as host:port, valueB the service's path.
using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress($"net.tcp://{valueA}/{valueB}"));
            Channel = factory.CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
