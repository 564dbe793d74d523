/*
 * UDP transport to an LED panel addressed by MAC. The addressed constructor resolves targetMAC and
 * binds the static udpSend to the panel's local interface on sendPort. SendByList then calls
 * StartReceive, which binds receivers on listenPort whose callback, UDPReceive.Get, queues
 * datagrams in UDPReceive.ReciveData. The checkData thread moves those datagrams into
 * reciveDataList and clears isWaittingResponse; the SendByList loop polls that flag before sending
 * the next packet, prefixed by AddMac. cancelSend, isFindDevice, StatusByte and the clients are
 * static, so all instances and UDPReceive share them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using LedControl;
using LedModel.Const;

namespace LedCommunication
{
    public class LedCommUDP : CommBase
    {
        /// <summary>
        /// Must be set before the addressed constructor runs, because the constructor reads its
        /// LocalIPAddress. UDPReceive also writes the reply status into it.
        /// </summary>
        public static LedPanel panel;
        public const int listenPort = LedCommunicationConst.UDPListenPort;
        public const int remotePort = LedCommunicationConst.UDPRemotePort;
        public const int sendPort = LedCommunicationConst.UDPLocalPort;
        IPEndPoint localEP;
        IPEndPoint remoteEP;
        public static IList<UdpClient> ReceiveUDPList = new List<UdpClient>();
        public static bool messageSent = false;
        private static UdpClient udpReceive = null;
        /// <summary>
        /// Static, so constructing another addressed instance replaces the client used by every
        /// instance.
        /// </summary>
        private static UdpClient udpSend = null;
        private static Thread tcheckData;
        private UdpState udpSendState;
        private UdpState udpReceiveState;
        private byte[] targetMAC;
        private int counter;
        private bool isWaittingResponse;
        private int waitReplyCount;
        private int nowDataIndex;
        private byte LastReceiveCommand;
        


        /// <summary>
        /// Left-pads with 'F' to 12 characters, keeps the first 12, and parses each pair as hex.
        /// Example: "1A2B3C" becomes "FFFFFF1A2B3C", giving FF FF FF 1A 2B 3C. A non-hex character
        /// makes Convert.ToByte throw FormatException.
        /// </summary>
        public static byte[] getmacBytes(string pMAC)
        {
            byte[] ret = new byte[6];
            pMAC = pMAC.PadLeft(12, 'F');
            if (pMAC.Length > 12)
            {
                pMAC = pMAC.Substring(0, 12); 
            }
            for (int i = 0; i < 6; i++)
            {
                ret[i] = Convert.ToByte(pMAC.Substring(i*2, 2), 16);
            }
            return ret;
        }

        private int WaitFrameNumber;

        public static string udpError = "";
       
        public static int ReadStatus = 0;
        public static IList<byte[]> TempReceiveList = new List<byte[]>();

		// ManualResetEvent instances signal completion.  

        private ManualResetEvent sendDone = new ManualResetEvent(false);
        private ManualResetEvent receiveDone = new ManualResetEvent(false);

        public static int StatusByte=0;
        

        public LedCommUDP(IPAddress pRemoteIP, string pMAC, bool pFind)
        {
            // i records the last step reached. On any exception it is appended to udpError after
            // the message; for example, a null panel ends with ",9".
            int i = 0;
            try
            {
                i = 1;
                // Closes the receive clients left by an earlier StartReceive, which frees
                // listenPort before new clients are bound.
                while (ReceiveUDPList.Count > 0)
                {
                    i = 2;
                    ReceiveUDPList[0].Close();
                    i = 3;
                    ReceiveUDPList.RemoveAt(0);

                }
                i = 4;
                cancelSend = false;
                i = 5;
                isFindDevice = pFind;
                i = 6;
                targetMAC = getmacBytes(pMAC);
                i = 7;
                localEP = new IPEndPoint(IPAddress.Any, listenPort);
                i = 8;
                remoteEP = new IPEndPoint(pRemoteIP, remotePort);
                i = 9;
                IPAddress LocalIPAddress = GetLocalIPByIP(panel.LocalIPAddress);
                i = 10;
                i = 11;

                IPEndPoint ipend;
                if (LocalIPAddress != null)
                {
                    i = 12;
                    ipend = new IPEndPoint(LocalIPAddress, sendPort);
                }
                else
                {
                    i = 13;
                    ipend = new IPEndPoint(IPAddress.Any, sendPort);
                }

                try
                {
                    i = 14;
                    udpSend = new UdpClient(ipend);
                }
                catch
                {
                    // If binding fails, the previous static udpSend is closed to release the port
                    // and the bind is tried again. If there is no previous client, the resulting
                    // exception goes to the outer catch.
                    i = 15;
                    udpSend.Close();
                    udpSend = new UdpClient(ipend);
                }
                
                i = 16;
                udpSendState = new UdpState();
                i = 17;
                udpSendState.ipEndPoint = remoteEP;
                i = 18;
                udpSendState.udpClient = udpSend;
                i = 19;
                udpReceiveState = new UdpState();
                i = 20;
                udpReceiveState.ipEndPoint = remoteEP;
                i = 21;
                // udpReceive may still be null here. ReceiveMessages creates it and updates this
                // state object.
                udpReceiveState.udpClient = udpReceive;
                i = 22;
                reciveDataList = new List<byte[]>();
                i = 23;
            }
            catch (Exception e)
            {
                udpError = e.Message + "," + i.ToString();
            }
        }

        public static IPAddress GetLocalIPByIP(IPAddress pIP)
        {
            byte[] pIPBytes = pIP.GetAddressBytes();
            if (pIPBytes[0] == 0 && pIPBytes[1] == 0 && pIPBytes[2] == 0 && pIPBytes[3] == 0)
            {
                return null;
            }
            IPAddress[] ipAds = Dns.GetHostAddresses(Dns.GetHostName());
            for (int i = 0; i < ipAds.Length; i++)
            {
                if (ipAds[i].Equals(pIP))
                {
                    return pIP; 
                }
            }
            for (int i = 0; i < ipAds.Length; i++)
            {
                 byte[] MyAddresses = ipAds[i].GetAddressBytes();
                 if (pIPBytes[0] == MyAddresses[0] && pIPBytes[1] == MyAddresses[1] && pIPBytes[2] == MyAddresses[2] && pIPBytes[3] == 0)
                 {
                     return ipAds[i];
                 }
            }
            return null;
        }
        public static bool cancelSend = false;
        public static bool isFindDevice = false;
        
    

        public LedCommUDP()
        {
            // Leaves remoteEP null and only closes the shared udpSend, swallowing errors such as a
            // null client; it does not create a new client.
            cancelSend = false;
            localEP = new IPEndPoint(IPAddress.Any, listenPort);
            
            try
            {
                udpSend.Close();
            }
            catch
            {
            }

            udpSendState = new UdpState();
            udpSendState.ipEndPoint = remoteEP;
            udpSendState.udpClient = udpSend;
            udpReceiveState = new UdpState();
            udpReceiveState.ipEndPoint = remoteEP;
            udpReceiveState.udpClient = udpReceive;
            reciveDataList = new List<byte[]>();
        }

        /// <summary>
        /// Reads a little-endian 32-bit frame number from bytes startIndex+5 to startIndex+8.
        /// Example: bytes 01 02 00 00 give 0x0201 = 513. Outgoing packets use offset 0, and replies
        /// use offset 10 to skip the header.
        /// </summary>
        private int GetWaitFrameNumber(byte[] pData,int startIndex)
        { 
            int ret = 0;
            ret=pData[5+startIndex];
            ret+=(int)pData[6+startIndex] << 8;
            ret+=(int)pData[7+startIndex] << 16;
            ret+=(int)pData[8+startIndex] << 24;
            return ret;
        }

        /// <summary>
        /// Prefixes a 10-byte header: target MAC in bytes 0–5, StatusByte high then low in bytes
        /// 6–7, and the CRC of those 8 bytes in bytes 8–9, low byte first.
        /// </summary>
        private byte[] AddMac(byte[] pBytes)
        {
            byte[] addMac = new byte[10];
            targetMAC.CopyTo(addMac, 0);
            addMac[6] = (byte)(StatusByte >> 8);
            addMac[7] = (byte)StatusByte;
            addMac = CRC(addMac);
            byte[] sendByte = new byte[pBytes.Length + 6 + 4];
            addMac.CopyTo(sendByte, 0);
            pBytes.CopyTo(sendByte, addMac.Length);
            return sendByte; 
        }

        /// <summary>
        /// Builds the same header from a given MAC instead of targetMAC.
        /// </summary>
        public static byte[] AddMac(byte[] pBytes,byte[] pTempMac)
        {
            byte[] addMac = new byte[10];
            pTempMac.CopyTo(addMac, 0);
            addMac[6] = (byte)(StatusByte >> 8);
            addMac[7] = (byte)StatusByte;
            addMac = CRC(addMac);
            byte[] sendByte = new byte[pBytes.Length + 10];
            addMac.CopyTo(sendByte, 0);
            pBytes.CopyTo(sendByte, addMac.Length);
            return sendByte;
        }


        int LastReceiveFrameNumber=-999;
        /// <summary>
        /// A stop-and-wait loop that returns false on every path, so callers read results from
        /// ReciveDataList. Outside find mode, each packet is sent after the previous reply arrives,
        /// and the loop ends once the index reaches the packet count.
        /// </summary>
        override public bool SendByList()
        {
            StartReceive();
            while (!cancelSend)
            {
                if (!isWaittingResponse)
                {
                    waitReplyCount = 0;
                    // All packets have been sent. Close sets cancelSend, which also stops
                    // checkData.
                    if (nowDataIndex == SendDataList.Count && !isFindDevice)
                    {
                        Close();
                        return false;
                    }
                    if (isFindDevice)
                    {
                        isWaittingResponse = false;
                    }
                    else
                    {
                        isWaittingResponse = true;
                    }
                    // In find mode the waiting flag stays clear and the index stays at 0, so
                    // packet 0 is sent again every 3 s until cancelSend is set.
                    if (isFindDevice)
                    {
                        nowDataIndex = 0;
                    }                       
                    // If the last reply fails the check, it is dropped and the index steps back,
                    // so the packet it answered is sent again.
                    if (!CheckDataLastCRC())
                    {
                        ReciveDataList.RemoveAt(ReciveDataList.Count - 1);
                        nowDataIndex--;
                    }
                    if (nowDataIndex < 0) nowDataIndex = 0;
                    byte[] sendByte = AddMac(SendDataList[nowDataIndex]);
                    WaitFrameNumber = GetWaitFrameNumber(SendDataList[nowDataIndex], 0);
                    udpSend.Send(sendByte, sendByte.Length, remoteEP);
                    nowDataIndex++;
                    if (isFindDevice)
                    {
                        System.Threading.Thread.Sleep(3000);
                    }
                }
                else
                {
                    waitReplyCount++;
                    System.Threading.Thread.Sleep(30);
                    // 100 polls of 30 ms give about 3 s per attempt; on timeout the index steps
                    // back to resend the packet. checkData clears resendTimes whenever it dequeues
                    // any datagram, so 10 timeouts in a row end the run with State set to Error.
                    if (waitReplyCount >= 100)
                    {
                        nowDataIndex--;
                        waitReplyCount = 0;
                        isWaittingResponse = false;
                        resendTimes++;
                        if (resendTimes >= 10)
                        {
                            State = CommState.Error;
                            cancelSend = true;
                            Close();                       
                            return false;
                        }
                    }
                }
            }
            Close();
            return false;
        }
        int resendTimes=0;
        private bool CheckDataLastCRC()
        { 
            // An empty list passes. Otherwise the CRC variant is computed on a clone, leaving the
            // stored reply untouched, and compared with the reply's bytes at Length-3 and
            // Length-2. The byte at Length-5 must also be even.
            if (ReciveDataList.Count == 0)
            {
                return true;
            }
            byte[] data = ReciveDataList[ReciveDataList.Count - 1];
            byte[] newCRC = CRC((byte[])data.Clone(), 0);
            if (newCRC[newCRC.Length - 2] == data[data.Length - 2]
                && newCRC[newCRC.Length - 3] == data[data.Length - 3]
                && (data[data.Length - 5] % 2 == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Computes the CRC-16 used by Modbus (initial value 0xFFFF, reflected polynomial 0xA001)
        /// over all bytes except the last two. It writes the result in place, low byte then high
        /// byte, and returns the same array. Arrays shorter than 2 bytes throw.
        /// </summary>
        public static byte[] CRC(byte[] message)
        {
            ushort TempCRC = 0xFFFF;

            for (int i = 0; i < message.Length - 2; i++)
            {
                TempCRC ^= (ushort)(message[i]);
                for (int j = 0; j < 8; j++)
                {
                    char a = (char)(TempCRC & 0x0001);
                    TempCRC >>= 1;
                    TempCRC &= 0x7FFF;
                    if (1 == a)
                        TempCRC ^= 0xa001;
                }
            }
            message[message.Length - 2] = (byte)(TempCRC & 0xff);
            message[message.Length - 1] = (byte)((TempCRC >> 8) & 0xff);
            return message;
        }

        /// <summary>
        /// Variant for replies. It covers bytes 10 through Length-4, skipping the 10-byte header,
        /// and writes the result at Length-3 (low) and Length-2 (high), leaving the last byte
        /// alone. The boo argument only selects this overload.
        /// </summary>
        public static byte[] CRC(byte[] message,int boo)
        {
            ushort TempCRC = 0xFFFF;

            for (int i = 0; i < message.Length-13; i++)
            {
                TempCRC ^= (ushort)(message[i + 10]);
                for (int j = 0; j < 8; j++)
                {
                    char a = (char)(TempCRC & 0x0001);
                    TempCRC >>= 1;
                    TempCRC &= 0x7FFF;
                    if (1 == a)
                        TempCRC ^= 0xa001;
                }
            }
            message[message.Length - 3] = (byte)(TempCRC & 0xff);
            message[message.Length - 2] = (byte)((TempCRC >> 8) & 0xff);
            return message;
        }

        private void checkData()
        { 
            // Runs on its own thread, moving the oldest datagram from UDPReceive.ReciveData every
            // 10 ms under the same lock that UDPReceive.Get uses. Any dequeued datagram resets
            // resendTimes. An accepted datagram clears isWaittingResponse so that SendByList sends
            // the next packet. Outside find mode, the thread aborts itself once there is a reply
            // for every packet.
            while(!cancelSend)
            {
                if (reciveDataList.Count == SendDataList.Count && !isFindDevice)
                {
                    tcheckData.Abort();
                    return;
                }
                lock (UDPReceive.ReciveData)
                {
                    if (UDPReceive.ReciveData != null && UDPReceive.ReciveData.Count > 0)
                    {
                        resendTimes = 0;
                        if (AddDataToReciveList(UDPReceive.ReciveData[0]))
                        {                        
                            isWaittingResponse = false;
                        }
                        UDPReceive.ReciveData.RemoveAt(0);
                    }
                }
                Thread.Sleep(10);
            }
        }

        private bool AddDataToReciveList(byte[] pData)
        {
            try
            {
                // Outside find mode, a reply that repeats the previous accepted frame number
                // (bytes 15–18) and command (byte 14) is dropped, and false keeps SendByList
                // waiting. For example, of two replies for frame 7 with the same command, only the
                // first is kept.
                if (isFindDevice)
                {
                    reciveDataList.Add(pData);
                    return true;
                }
                int frameNumber = GetWaitFrameNumber(pData, 10);
                byte currComm = pData[14];
                if (frameNumber == LastReceiveFrameNumber && LastReceiveCommand == currComm)
                {
                    return false;
                }
                LastReceiveFrameNumber = frameNumber;
                LastReceiveCommand = currComm;
                reciveDataList.Add(pData);
                return true;
            }
            catch
            {
                // A datagram too short to read throws above; it is still stored here but does not
                // clear the waiting flag.
                reciveDataList.Add(pData);
                return false;
            }
        }
		protected void Get(IAsyncResult ia)
		{
			// Stores each datagram unfiltered, clears the waiting flag and starts the next receive
			// on the same client.
			UdpClient uc = ia.AsyncState as UdpClient;
			IPEndPoint ep = new IPEndPoint(IPAddress.Any,0);
			Byte[] buffer = uc.EndReceive(ia,ref ep);
			ReciveDataList.Add(buffer);
			isWaittingResponse = false;
			uc.BeginReceive(new AsyncCallback(this.Get), uc); 
		}

        override public bool Send()
        {
            // Sends SendData alone by replacing SendDataList with a one-element list. Returns
            // false whatever the outcome.
            SendDataList=new List<byte[]>();
            SendDataList.Add(SendData);
            SendByList();
            return false;
        }

        public void StartReceive()
        {
            // Binds one client on listenPort for each host address except IPv6 link-local ones,
            // each feeding UDPReceive.Get, then starts the checkData thread. A bind failure throws
            // out of SendByList.
            while (ReceiveUDPList.Count > 0)
            {
                ReceiveUDPList[0].Close();
                ReceiveUDPList.RemoveAt(0);
            }
            IPAddress[] ipAds = Dns.GetHostAddresses(Dns.GetHostName());
            for (int i = 0; i < ipAds.Length; i++)
            {
                if (ipAds[i].IsIPv6LinkLocal)
                    continue;
                UdpClient newUDP = new UdpClient(new IPEndPoint(ipAds[i], listenPort));
                ReceiveUDPList.Add(newUDP);
                newUDP.BeginReceive(new AsyncCallback(new UDPReceive().Get), newUDP);
            }
            tcheckData = new Thread(new ThreadStart(checkData));
            tcheckData.Start();
        }

        public void Send(byte[] pData, string pMac)
        {
            byte[] mac = getmacBytes(pMac);
            byte[] newPackage=AddMac(pData,mac);
            // This BeginSend overload takes no endpoint, so it sends to the remote host set by
            // Connect, which Open sets on udpSend.
            udpSend.BeginSend(newPackage, newPackage.Length, new AsyncCallback(SendCallback), udpSendState);
        }
        

        override public bool Open()
        {
            udpSend.Connect(remoteEP);
            return false;
        }
        
        override public bool Close()
        {
            try
            {
                udpSend.Close();
            }
            catch
            {
            }
            try
            {
                // Setting cancelSend ends both the SendByList loop and checkData. Errors from a
                // null or closed client or thread are swallowed.
                cancelSend = true;
                tcheckData.Abort();
            }
            catch
            {
            }
            return false;
        }

        public void Dispose()
        {
           
        }
		public void SendCallback(IAsyncResult iar)
		{
			UdpState state = iar.AsyncState as UdpState;
			if(iar.IsCompleted)
			{
				state.udpClient.EndSend(iar);
				sendDone.Set();
			}
		}

		public void ReceiveMessages()
		{
				// Creates the static udpReceive on listenPort if it is still null, starts one
				// receive, and blocks inside lock(this) until ReceiveCallback signals receiveDone.
				lock(this)
				{
					if (udpReceive == null) udpReceive = new UdpClient(localEP);
					udpReceiveState.udpClient = udpReceive;
					udpReceive.BeginReceive(new AsyncCallback(ReceiveCallback),udpReceiveState);
					receiveDone.WaitOne();
					System.Threading.Thread.Sleep(100);
				}
		}

		public void ReceiveCallback(IAsyncResult iar)
		{
			UdpState state = iar.AsyncState as UdpState;
			if(iar.IsCompleted)
			{
				// EndReceive writes the sender's address into udpReceiveState.ipEndPoint.
				Byte[] receiveBytes = state.udpClient.EndReceive(iar, ref udpReceiveState.ipEndPoint);  
				reciveDataList.Add(receiveBytes); 
				isWaittingResponse = false;
				receiveDone.Set();
			}
		}
    }
   
}
