/*
 * Gives the machine's IPv4 addresses as text, gathered from every interface that is up or is
 * loopback, with repeated addresses removed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SyncScreenV3.Utils
{
    public class MachineInfoUtils
    {
        /// <summary>
        /// The IPv4 addresses of this machine's working network interfaces, loopback included.
        /// </summary>
        public static List<string> GetLocalIP()
        {
            // A loopback interface passes the filter even when it is not reported as up. The
            // InterNetwork check drops IPv6 addresses, so an interface with only IPv6 adds
            // nothing.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(address => address.Address.ToString())
                .Distinct()
                .ToList();
        }
    }
}
