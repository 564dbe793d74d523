// STAND-IN: a plain stand-in for an LED controller card (a device is not rebuilt). It answers the
// find request, every command and file frames over UDP and TCP on this machine, and on a serial line
// (a pseudo-terminal), with reply frames computed from the request by LedCommunication.protocol_single_cmd
// (same layout and CRC), status from LedCSW, and a password it checks. It keeps what it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LedCommunication;
using LedModel.Const;
using LedModel.Enum;
using LedCmdType = LedModel.Enum.LedCmdType;

namespace LedCardStub
{
    public class LedCard
    {
        public string ProductId = "LED-C16";
        public string NetworkId = "C16000001";
        public string Mac = "0A1B2C3D4E5F";
        public string Password = "";
        public int UdpPort = LedCommunicationConst.UDPRemotePort;
        public int TcpPort = LedCommunicationConst.UDPRemotePort;
        public string SerialPath;                      //pseudo-terminal end of the card
        public string FilePath;                        //where received file frames are written
        public bool BadCrc;                            //answer with a wrong CRC
        public bool Silent;                            //answer nothing but find
        public byte[] FileData = new byte[0];
        public Dictionary<LedCmdType, byte[]> Settings = new Dictionary<LedCmdType, byte[]>();
        public Action<string> Log = Console.WriteLine;
        UdpClient udp;
        TcpListener tcp;
        FileStream serial;
        volatile bool stopped;

        public void Start()
        {
            udp = new UdpClient(AddressFamily.InterNetwork);
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, UdpPort));
            new Thread(UdpLoop) { IsBackground = true }.Start();
            if (TcpPort > 0)
            {
                tcp = new TcpListener(IPAddress.Loopback, TcpPort);
                tcp.Start();
                new Thread(TcpAccept) { IsBackground = true }.Start();
            }
            if (SerialPath != null)
            {
                serial = new FileStream(SerialPath, FileMode.Open, FileAccess.ReadWrite);
                new Thread(SerialLoop) { IsBackground = true }.Start();
            }
            Log("card " + ProductId + " " + NetworkId + " MAC " + Mac + " on UDP " + UdpPort + (tcp != null ? " TCP " + TcpPort : "") + (SerialPath != null ? " serial " + SerialPath : ""));
        }

        public void Stop()
        {
            stopped = true;
            udp.Close();
            if (tcp != null) tcp.Stop();
            if (serial != null) serial.Dispose();
        }

        void UdpLoop()
        {
            while (!stopped)
            {
                IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                byte[] req;
                try { req = udp.Receive(ref ep); } catch (Exception) { return; }
                byte[] rep = Answer(req, true);
                if (rep != null) udp.Send(rep, rep.Length, ep);
            }
        }

        void TcpAccept()
        {
            while (!stopped)
            {
                TcpClient c;
                try { c = tcp.AcceptTcpClient(); } catch (Exception) { return; }
                new Thread(() =>
                {
                    NetworkStream s = c.GetStream();
                    byte[] buf = new byte[4096];
                    int n;
                    try
                    {
                        while ((n = s.Read(buf, 0, buf.Length)) > 0)
                        {
                            byte[] req = new byte[n];
                            Array.Copy(buf, req, n);
                            byte[] rep = Answer(req, true);
                            if (rep != null) s.Write(rep, 0, rep.Length);
                        }
                    }
                    catch (Exception) { }
                    c.Close();
                }) { IsBackground = true }.Start();
            }
        }

        void SerialLoop()
        {
            List<byte> acc = new List<byte>();
            byte[] buf = new byte[4096];
            while (!stopped)
            {
                int n;
                try { n = serial.Read(buf, 0, buf.Length); } catch (Exception) { return; }
                if (n <= 0) { Thread.Sleep(20); continue; }
                for (int i = 0; i < n; i++) acc.Add(buf[i]);
                byte[] req = acc.ToArray();
                byte cmd; int frame; byte[] data; ushort status;
                if (!protocol_single_cmd.Check_Pack(req, 0, out cmd, out frame, out data, out status) && req.Length < 16 + LedCommunicationConst.FrameLength + 4)
                    continue;                                  //not whole yet
                acc.Clear();
                byte[] rep = Answer(req, false);
                if (rep != null) { serial.Write(rep, 0, rep.Length); serial.Flush(); }
            }
        }

        static byte[] Heartbeat(string netId)
        {
            byte[] hb = new byte[36];
            System.Text.Encoding.UTF8.GetBytes(netId).CopyTo(hb, 0);
            hb[32] = 1;                                        //screen on
            hb[33] = 100;                                      //signal
            return hb;
        }

        /// <summary>Reply to one request (with the 10-byte prefix when withPrefix), or null for none.</summary>
        public byte[] Answer(byte[] req, bool withPrefix)
        {
            int off = withPrefix ? protocol_single_cmd.PREFIX_LEN : 0;
            byte cmd; int frame; byte[] data; ushort status;
            if (req.Length < off + 16)
                return null;
            byte version = req[off + 1];
            int hl = protocol_single_cmd.Head_Len(version);
            bool ok = protocol_single_cmd.Check_Pack(req, off, out cmd, out frame, out data, out status);
            if (!ok) cmd = req[off + hl - 7];
            LedCSW csw = LedCSW.OK;
            byte[] reply = new byte[0];
            if (withPrefix)
            {
                string mac = BitConverter.ToString(req, 0, 6).Replace("-", "");
                ushort crc = protocol_single_cmd.CRC16(req, 0, 8);
                if (req[8] != (byte)crc || req[9] != (byte)(crc >> 8) || (mac != "FFFFFFFFFFFF" && mac != Mac.ToUpper()))
                    return null;                               //not for this card
                if (cmd != (byte)LedCmdType.Ctrl_Find_Device && ((req[6] << 8) | req[7]) != protocol_single_cmd.Password_Code(Password))
                    csw = LedCSW.Password_Unmatched;
            }
            if (!ok)
                csw = LedCSW.Crc_Error;
            else if (cmd == (byte)LedCmdType.Ctrl_Find_Device)
            {
                reply = new byte[69];
                Heartbeat(NetworkId).CopyTo(reply, 0);
                System.Text.Encoding.ASCII.GetBytes(ProductId).CopyTo(reply, 36);
                reply[68] = (byte)(Password != "" ? 1 : 0);
            }
            else if (Silent)
                return null;
            else if (csw == LedCSW.OK)
                csw = Execute((LedCmdType)cmd, frame, data, ref reply);
            Log(string.Format("cmd 0x{0:X2} frame {1} data {2} -> {3}", cmd, frame, data == null ? 0 : data.Length, csw));
            byte[] f = protocol_single_cmd.Pack_Frame(LedCommunicationConst.ProtocolReceiveHead, version, req[off + 2] | (req[off + 3] << 8), cmd, frame, reply, 0, reply.Length, (ushort)csw);
            if (BadCrc) f[f.Length - 3] ^= 0xFF;
            if (!withPrefix)
                return f;
            byte[] prefix = protocol_single_cmd.MacandPassword_Prefix(Mac, null);
            byte[] all = new byte[prefix.Length + f.Length];
            prefix.CopyTo(all, 0);
            f.CopyTo(all, prefix.Length);
            return all;
        }

        LedCSW Execute(LedCmdType cmd, int frame, byte[] data, ref byte[] reply)
        {
            switch (cmd)
            {
                case LedCmdType.Read_Version:
                    reply = new byte[] { LedCommunicationConst.ProtocolVersion };
                    return LedCSW.OK;
                case LedCmdType.Read_Device_Parameter:
                    reply = Heartbeat(NetworkId);
                    return LedCSW.OK;
                case LedCmdType.Ctrl_User_Password:
                    if (data.Length < 65) return LedCSW.Cmd_Parameter_Error;
                    string src = System.Text.Encoding.ASCII.GetString(data, 1, 32).TrimEnd('\0');
                    if (src != Password) return LedCSW.Password_Unmatched;
                    Password = System.Text.Encoding.ASCII.GetString(data, 33, 32).TrimEnd('\0');
                    Log("password changed to '" + Password + "'");
                    return LedCSW.OK;
                case LedCmdType.Send_Display_Data:
                    int end = frame * LedCommunicationConst.FrameLength + data.Length;
                    byte[] all = FileData;
                    if (all.Length < end) Array.Resize(ref all, end);
                    data.CopyTo(all, frame * LedCommunicationConst.FrameLength);
                    FileData = all;
                    if (FilePath != null) File.WriteAllBytes(FilePath, all);
                    return LedCSW.OK;
                case LedCmdType.Ctrl_BaudRate:
                case LedCmdType.Ctrl_IP_Address:
                case LedCmdType.Ctrl_MAC:
                case LedCmdType.Ctrl_Server_Parameter:
                case LedCmdType.Ctrl_Server_Mode:
                    Settings[cmd] = data;
                    Log("set " + cmd + " = " + BitConverter.ToString(data));
                    return LedCSW.OK;
            }
            return LedCSW.Unknown_Cmd_Error;
        }
    }
}
