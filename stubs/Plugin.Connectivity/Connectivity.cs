// Stand-in for Plugin.Connectivity, which is not served: the device's network state. The app's web
// API answers on this machine, so the device starts connected; setting IsConnected to false takes
// the device off the network, as airplane mode would, and the app's offline branches run.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public class CrossConnectivity : IConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected { get; set; } = true;
    }
}
