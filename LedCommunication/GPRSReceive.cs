/*
 * Collects datagrams that arrive on a GPRS hole-punching UDP client. Get is the asynchronous
 * receive callback: it completes one receive and at once starts the next on the same client. It
 * keeps a datagram whose byte 10 is 'y' or below 0x06, storing it with the sender endpoint and
 * arrival time in the static ReciveData list that all instances share.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace LedCommunication
{
    internal class GPRSReceiveData
    {
        public IPEndPoint IPE;
        public byte[] Data;
        public DateTime Date;
    }
    internal class GPRSReceive
    {
        public static IList<GPRSReceiveData> ReciveData = new List<GPRSReceiveData>();

        public static UdpClient P_UdpClient;
        IPAddress targetIPAddress;
        /// <summary>
        /// Returns a new array with pIPData appended after pMain; neither input is changed.
        /// </summary>
        private static byte[] AddIPAddress(byte[] pMain, byte[] pIPData)
        {
            byte[] ret = new byte[pMain.Length + pIPData.Length];
            pMain.CopyTo(ret, 0);
            pIPData.CopyTo(ret, pMain.Length);
            return ret;
        }

        public void Get(IAsyncResult ia)
        {

            try
            {
                UdpClient uc = ia.AsyncState as UdpClient;
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                byte[] buffer = uc.EndReceive(ia, ref ep);
                // The next receive starts before the datagram is inspected, so the client keeps
                // listening even if the checks below throw.
                uc.BeginReceive(new AsyncCallback(this.Get), uc);
                // A datagram shorter than 11 bytes throws here, and the empty catch drops it; the
                // next receive has already been started.
                if (buffer[10] == 'y' || buffer[10] < 0x06)
                {
                    GPRSReceiveData newData = new GPRSReceiveData();
                    newData.IPE = ep;
                    newData.Data = buffer;
                    newData.Date = DateTime.Now;
                    ReciveData.Add(newData);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
