// Stand-in for Plugin.Connectivity (CrossConnectivity): connected when the machine has a working network interface.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityDevice Current { get; } = new ConnectivityDevice();
    }

    public class ConnectivityDevice
    {
        /// <summary>True when an interface other than loopback or a tunnel is up.</summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                        n.OperationalStatus == OperationalStatus.Up
                        && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
                }
                catch (NetworkInformationException)
                {
                    return false;
                }
            }
        }
    }
}
