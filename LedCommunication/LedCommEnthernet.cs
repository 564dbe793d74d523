/*
 * Holds a protocol reference and a local port range whose current value starts at minPort. The
 * constructor builds a UDP endpoint on the listen port and a datagram socket, both as locals.
 */
using System.Net.Sockets;
using System.Net;
using LedModel.Const;

namespace LedCommunication
{
    public class LedCommEnthernet
    {
        public LedCommEnthernet(string pIP, LedProtocol pLP)
        {
            IPEndPoint ipep = new IPEndPoint(IPAddress.Any, LedCommunicationConst.UDPListenPort);
            Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        }

        private LedProtocol lp;
        private int minPort = 58258;
        private int maxPort = 60000;
        private int nowPort = 58258;
    }
}
