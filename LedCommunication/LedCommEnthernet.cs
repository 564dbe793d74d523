using System.Net.Sockets;
using System.Net;

namespace LedCommunication
{
    public class LedCommEnthernet
    {
        public LedCommEnthernet(string pIP, LedProtocol pLP)
        {
            IPEndPoint ipep = new IPEndPoint(IPAddress.Any, 58258);
            Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        }

        private LedProtocol lp;
        private int minPort = 58258;
        private int maxPort = 60000;
        private int nowPort = 58258;
    }
}
