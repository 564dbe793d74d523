/*
 * UDP transport that asks a relay server to connect this host with a GPRS device. Constructing an
 * instance calls MakeHoleWith. MakeHoleWith creates the static client bound to GprsHoleLocalPort
 * if none exists, and starts a receive whose callback, GPRSReceive.Get, collects replies. It then
 * converts the device ID to bytes and sends a RequestConnect frame built by PackageHoleData to the
 * server endpoint. MakeHoleWith and the four CommBase overrides all return false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using LedModel.Const;

namespace LedCommunication
{
	public class LedCommGPRS_P2P : CommBase
	{
        public static string GprsHoleServer = LedCommunicationConst.GPRSHoleServer;

        public static int GprsHolePort = LedCommunicationConst.GPRSHoleServerPort;
        public static int GprsHoleLocalPort = LedCommunicationConst.GPRSHoleLocalPort;
        /// <summary>
        /// Static, so every instance shares one client bound to GprsHoleLocalPort. It is created
        /// only while the field is still null.
        /// </summary>
        private static UdpClient SendUDPClient;
        private static IPEndPoint localIPEND;
        private static IPEndPoint serverIPEND;
        private static string targetDeviceCode;


        private byte Hole_Header = 0x7E;
        private byte Hole_Ender = 0x5b;
        
        public LedCommGPRS_P2P(string DeviceID, int SendModel)
		{
            MakeHoleWith(DeviceID);
		}

        private bool MakeHoleWith(string pDeviceID)
        {
            if (SendUDPClient == null)
            {
                serverIPEND = new IPEndPoint(IPAddress.Parse(GprsHoleServer), GprsHolePort);
                localIPEND = new IPEndPoint(IPAddress.Any, GprsHoleLocalPort);
                SendUDPClient = new UdpClient(localIPEND);
            }

            // Each call starts another asynchronous receive on the shared client; replies land in
            // GPRSReceive.ReciveData.
            SendUDPClient.BeginReceive(new AsyncCallback(new GPRSReceive().Get), SendUDPClient);
            byte[] data=fromIDToBytes(pDeviceID);
            byte[] SendData = PackageHoleData(UDPHoleCommand.RequestConnect, data);
            SendUDPClient.Send(SendData, SendData.Length, serverIPEND);
            return false;
        }

        /// <summary>
        /// Frame layout before the checksum: 0x7E, command, a 2-byte big-endian data length, the
        /// data, four zero bytes, then 0x5B. LedProtocol.CRC then processes the whole array.
        /// Example: data {0x0C, 0x22} gives 7E cmd 00 02 0C 22 00 00 00 00 5B, which is 11 bytes.
        /// </summary>
        private byte[] PackageHoleData(UDPHoleCommand pCommand, byte[] pData)
        {
            IList<byte> newPackage = new List<byte>();
            newPackage.Add(Hole_Header);
            newPackage.Add((byte)pCommand);
            if (pData != null)
            {
                // Only the low 16 bits of the length are written, so data longer than 65535 bytes
                // gets a wrapped length. Null data writes a length of 0 0.
                newPackage.Add((byte)(pData.Length>>8));
                newPackage.Add((byte)pData.Length);

                for (int i = 0; i < pData.Length; i++)
                {
                    newPackage.Add(pData[i]);
                }
            }
            else
            {
                newPackage.Add(0);
                newPackage.Add(0);
            }

            newPackage.Add(0x00);
            newPackage.Add(0x00);
            newPackage.Add(0x00);
            newPackage.Add(0x00);
            newPackage.Add(Hole_Ender);
            byte[] ret = new byte[newPackage.Count];
            newPackage.CopyTo(ret, 0);

            ret = LedProtocol.CRC(ret);
            return ret;

        }

        /// <summary>
        /// Splits the trimmed ID into two-character chunks and parses each as a decimal byte; an
        /// odd-length ID is first left-padded with a space. Example: "12345" becomes " 12345",
        /// giving chunks " 1", "23" and "45", which yield bytes {1, 23, 45}. A chunk with a
        /// non-digit makes byte.Parse throw FormatException.
        /// </summary>
        public static byte[] fromIDToBytes(string pID)
        {
            IList<byte> TempData = new List<byte>();
            pID = pID.Trim(); 
            if (pID.Length % 2 == 1)
            {
                pID = " " + pID;
            }
            for (int i = 0; i < pID.Length; i += 2)
            {
                string tempStr = pID.Substring(i, 2);
                tempStr=tempStr.Trim();
                TempData.Add(byte.Parse(tempStr));
            }
            byte[] ret=new byte[TempData.Count];
            TempData.CopyTo(ret,0);
            return ret;
        }


        private void CheckData()
        {
        }		
        override public bool Open(){return false;}
        override public bool Close(){return false;}
        override public bool Send(){return false;}
        override public bool SendByList(){return false;}

        
	}
}
