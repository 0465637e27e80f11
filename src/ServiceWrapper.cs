using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Builds a session channel for the contract T to the app server, which listens at
    /// net.tcp://host:port/ followed by the contract's name. Each wrapper has its own factory,
    /// because aborting a channel disposes the factory that made it.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + host + ":" + port + "/" + typeof(T).Name);
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            Channel = factory.CreateChannel();
        }
    }
}
