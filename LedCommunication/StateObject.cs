/*
 * Holds the state objects passed through .NET asynchronous socket calls, plus the receive callback
 * used by LedCommUDP.StartReceive. UDPReceive.Get completes one receive, starts the next on the
 * same client with a new UDPReceive, and queues only datagrams with 'y' at byte 10. The queue is
 * the static ReciveData, which Get locks just as LedCommUDP.checkData does when draining it. In
 * find mode the queued entry has the local and sender IPv4 addresses appended. Otherwise the
 * status bytes go to LedCommUDP.ReadStatus and the panel before the unchanged datagram is queued.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace LedCommunication
{

    public class StateObject
    {
        // Size of receive buffer.  
        public const int BUFFER_SIZE = 1024;

        // Client socket.
        public Socket workSocket = null;

        // Receive buffer.
        public byte[] buffer = new byte[BUFFER_SIZE];

        // Received data string.
        public System.Text.StringBuilder sb = new System.Text.StringBuilder();
    }

   

    public class UdpState
    {
        public const int BufferSize = 1024;

        public UdpClient udpClient;
        public IPEndPoint ipEndPoint;
        public int counter;
        public byte[] buffer = new byte[BufferSize];
    }

    internal class UDPReceive
    {

        public static UdpClient P_UdpClient;
        IPAddress targetIPAddress;

        public static IList<byte[]> ReciveData = new List<byte[]>();

        private static byte[] AddIPAddress(byte[] pMain, byte[] pIPData)
        {
            byte[] ret = new byte[pMain.Length + pIPData.Length];
            pMain.CopyTo(ret, 0);
            pIPData.CopyTo(ret, pMain.Length);
            return ret;
        }

        public void Get(IAsyncResult ia)
        {
            UdpClient uc = ia.AsyncState as UdpClient;
            try
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                byte[] buffer = uc.EndReceive(ia, ref ep);

                uc.BeginReceive(new AsyncCallback(new UDPReceive().Get), uc);
                // Datagrams shorter than 11 bytes throw IndexOutOfRangeException here, and the
                // final catch drops them.
                if (buffer[10] == 'y')
                {
                    if (LedCommUDP.isFindDevice)
                    {

                        // Parses the receiving socket's IPv4 address from its "a.b.c.d:port" text
                        // into four bytes. The queued entry is the datagram, then those 4 bytes,
                        // then the sender's address bytes.
                        string ipAddr = uc.Client.LocalEndPoint.ToString().Split(':')[0];
                        string[] t = ipAddr.Split('.');
                        byte[] iplocal = new byte[4];
                        iplocal[0] = (byte)int.Parse(t[0]);
                        iplocal[1] = (byte)int.Parse(t[1]);
                        iplocal[2] = (byte)int.Parse(t[2]);
                        iplocal[3] = (byte)int.Parse(t[3]);
                        iplocal = AddIPAddress(buffer, iplocal);
                        lock (ReciveData) ReciveData.Add(AddIPAddress(iplocal, ep.Address.GetAddressBytes()));
                    }
                    else
                    {
                        // The status is the sum of bytes 6 and 7, not a 16-bit value: 0x01 and
                        // 0x02 give 3.
                        int status = (buffer[6]);
                        status += (buffer[7]);
                        LedCommUDP.ReadStatus = status;

                        // If panel is null, the exception is swallowed and the datagram is not
                        // queued, although ReadStatus has already been set.
                        LedCommUDP.panel.Status = status;
                        lock (ReciveData) ReciveData.Add(buffer);
                    }
                    
                }
            }
            catch (SocketException)
            {
                // A SocketException from EndReceive happens before the next receive is started
                // above, so it is started here. Other exceptions go to the empty catch without
                // starting another receive.
                try { uc.BeginReceive(new AsyncCallback(new UDPReceive().Get), uc); } catch { }
            }
            catch (Exception)
            {
            }
        }
    }
}
