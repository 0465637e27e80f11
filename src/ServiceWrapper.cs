using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds a session channel to the app server for the contract T. The first value is the
    /// server's host and the second its port; the service listens at
    /// net.tcp://host:port/ followed by the contract's name. Each wrapper has its own factory,
    /// because aborting a channel disposes the factory that made it.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name);
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            Channel = factory.CreateChannel();
        }
    }
}
