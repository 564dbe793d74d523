/*
 * Keeps one TCP link to an LED controller at a configured address and exchanges binary frames over
 * it one at a time, waiting for each reply. The constructor connects through InitTcp and starts a
 * thread that sends a four-byte heartbeat each second and reconnects when a send fails.
 * Read_Callback starts the next receive after each read and publishes a reply into the static
 * ReceivedData only when its command byte (index 4) and frame number (indexes 5 to 8) equal
 * targetCmd and targetFrame. SendByList sets those targets before each send and then polls
 * ReceivedData. The static helpers split, check and reshape sum-checked frames ending in 0x15,
 * validate dotted IPv4 text and ping the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using LedModel.Const;

namespace LedCommunication
{
    public class LedCommWifi : CommBase
    {
        #region 通信参数变量
        /// <summary>
        /// Connection settings are static, so all instances and helpers share them; InitTcp reads
        /// them each time it rebuilds the endpoints, so a change takes effect on the next
        /// reconnect.
        /// </summary>
        public static string IP = LedCommunicationConst.WiFiServerIP;
        public static int ServerPort = LedCommunicationConst.WiFiServerPort;
        public static int LocalPort = LedCommunicationConst.WiFiLocalPort;
        public static bool isWriteLog = false;
        public static int ReciveTime = 10;
        public static int WaitTime = 500;
        private TcpClient tcpClient = null;
        private static IPEndPoint ipeLocal = null;
        private static IPEndPoint ipeServer = null;

        #endregion

        #region 公共字段
        public static String ErrorMessage;
        /// <summary>
        /// Four bytes written to the server once a second by sendHeartData.
        /// </summary>
        public static byte[] heartbeat = new byte[] { 0x00, 0x01, 0x02, 0x03 };
        /// <summary>
        /// Set to true to end the heartbeat loop after its current one-second sleep.
        /// </summary>
        public static bool isExting = false;
        private static byte[] ReadTemp = new byte[4096];
        /// <summary>
        /// Single receive state reused by every InitTcp call; its buffer is where Read_Callback
        /// finds incoming bytes.
        /// </summary>
        private static StateObject so = new StateObject();
        private static StreamWriter sw;
        /// <summary>
        /// Running total of bytes read by Read_Callback; nothing here resets it.
        /// </summary>
        public static int ReadNum = 0;
        /// <summary>
        /// Six-byte device address that removeMac expects at indexes 2 to 7 of a frame.
        /// </summary>
        public static byte[] MacData;
        public bool isFindWifi = false;
        /// <summary>
        /// Hand-off slot between the receive callback and the sending loops: the callback writes a
        /// matching reply here, and the loop that takes it sets it back to null.
        /// </summary>
        public static byte[] ReceivedData;
        /// <summary>
        /// Frame number and command of the frame awaiting a reply; Read_Callback drops any reply
        /// that does not match both.
        /// </summary>
        public static int targetFrame;
        public static byte targetCmd;
        private bool isWaittingResponse;
        /// <summary>
        /// When true, the sending loops stop before starting the next frame.
        /// </summary>
        private bool cancelSend;
        #endregion

        private static LedCommWifi comm = null;
        /// <summary>
        /// Creates the shared instance on the first call and returns that same one afterwards;
        /// creating it connects and starts the heartbeat thread.
        /// </summary>
        public static LedCommWifi getInstance()
        {
            if (comm == null)
            {
                comm = new LedCommWifi();
            }
            return comm;
        }

        /// <summary>
        /// Connects before starting the heartbeat thread, so the first heartbeat uses the client
        /// InitTcp just built; the thread is not a background thread, so it runs until isExting is
        /// set.
        /// </summary>
        public LedCommWifi()
        {
            isFindWifi = false;
            InitTcp();
            Thread s = new Thread(sendHeartData);
            s.Start();
        }

        private Thread tHeartbeat;
        /// <summary>
        /// Locks this instance, the same monitor the Synchronized SendByList and SendByList2 take,
        /// so no heartbeat is written while either sending loop holds it.
        /// </summary>
        public void sendHeartData()
        {
            while (!isExting)
            {
                lock (this)
                {
                    try
                    {
                        tcpClient.Client.SendTo(heartbeat, ipeServer);
                    }
                    catch
                    {
                        // A failed send, including one on a client left unconnected because the
                        // ping failed, rebuilds the client, so while the server is unreachable the
                        // ping and connect are retried about once a second.
                        InitTcp();
                    }
                }
                Thread.Sleep(1000);
            }
        }

        ///初始化
        public void InitTcp()
        {
            try
            {
                // IPAddress.Parse throws on invalid text, and the catch stores the message in
                // ErrorMessage.
                ipeServer = new IPEndPoint(IPAddress.Parse(IP), ServerPort);
                ipeLocal = new IPEndPoint(IPAddress.Any, LocalPort);
                tcpClient = new TcpClient();
                // When the host does not answer a ping, the new client stays unconnected and no
                // receive is started; callers see this through Client.Connected.
                if (!TestNetConnectity(IP))
                {
                    return;
                }
                tcpClient.Connect(IP, ServerPort);
                so.workSocket = tcpClient.Client;
                tcpClient.Client.BeginReceive(so.buffer, 0, so.buffer.Length, 0, new AsyncCallback(Read_Callback), so);
                reciveDataList = new List<byte[]>();

            }
            catch (Exception e1)
            {
                ErrorMessage = e1.Message;
            }
        }

        //异步接收方法
        public void Read_Callback(IAsyncResult ar)
        {
            // step records how far the callback got: values 3 to 7 mean the failure came after the
            // connection check and before the next receive was started, which the catch uses to
            // decide on a retry.
            int step = 0;
            StateObject so = null;
            Socket s = null;
            try
            {
                so = (StateObject)ar.AsyncState;
                step = 1;
                s = so.workSocket;
                step = 2;
                // A disconnected socket ends the receive chain here; it resumes only when InitTcp
                // starts a new one.
                if (!s.Connected)
                {
                    return;
                }
                step = 3;
                int iRead = s.EndReceive(ar);
                step = 4;
                if (iRead > 0)
                {
                    step = 5;
                    ReadNum += iRead;

                    byte[] temp = new byte[iRead];
                    Array.Copy(so.buffer, 0, temp, 0, iRead);

                    // Frame number is bytes 5 to 8 weighted 1, 255, 255² and 255³, the same
                    // formula SendByList uses for targetFrame, so the two agree; bytes 02 01 00 00
                    // give 2 + 255 = 257. A read shorter than nine bytes throws here and the catch
                    // starts a new receive.
                    int frame = temp[5];
                    frame += temp[6] * 255;
                    frame += temp[7] * 255 * 255;
                    frame += temp[8] * 255 * 255 * 255;

                    byte cmd = temp[4];
                    // Only the reply for the frame being awaited is published; other packets are
                    // counted in ReadNum and dropped, and a later matching reply overwrites one
                    // not yet taken.
                    if (targetCmd == cmd && targetFrame == frame)
                    {
                        step = 6;
                        ReceivedData = temp;
                    }
                }
                step = 7;
                // Later receives request 1024 bytes into the shared buffer, rather than the full
                // buffer length InitTcp used.
                s.BeginReceive(so.buffer, 0, 1024, 0,
                                   new AsyncCallback(Read_Callback), so);
                step = 8;
            }
            catch (Exception e1)
            {
                // Retries the receive once for failures between the connection check and a
                // successful re-arm, so one bad packet does not end the chain; a second failure is
                // swallowed.
                if (step > 2 && step < 8)
                {
                    try
                    {
                        s.BeginReceive(so.buffer, 0, 1024, 0,
                                  new AsyncCallback(Read_Callback), so);
                    }
                    catch { }
                }
                ErrorMessage = e1.Message;
                WriteLine(DateTime.Now.ToString() + " 【Error4】:" + ErrorMessage);
            }
        }

        private static void WriteLine(String pStr)
        {
        }
        /// <summary>
        /// Returns the first split frame whose bytes 2 to 7 equal MacData, with those six bytes
        /// removed and its checksum recomputed, or null when none match. For a 15-byte frame, bytes
        /// 0 and 1 are kept and bytes 8 to 14 follow them, giving 9 bytes.
        /// </summary>
        private static byte[] removeMac(byte[] pAllData)
        {
            IList<byte[]> recList = SplitRecData(pAllData);
            DateTime d = DateTime.Now;
            WriteLine(d.ToString() + " 【收到】:" + GetDataString(pAllData));
            for (int i = 0; i < recList.Count; i++)
            {
                if (recList[i][2] == MacData[0] && recList[i][3] == MacData[1] &&
                    recList[i][4] == MacData[2] && recList[i][5] == MacData[3] &&
                    recList[i][6] == MacData[4] && recList[i][7] == MacData[5])
                {
                    byte[] recData = new byte[recList[i].Length - 6];
                    recData[0] = recList[i][0];
                    recData[1] = recList[i][1];
                    Array.Copy(recList[i], 8, recData, 2, recList[i].Length - 8);
                    return LoadDataVerify(recData);
                }
                else
                {
                    WriteLine(DateTime.Now.ToString() + " 【丢弃】:" + GetDataString(recList[i]));
                }

            }
            return null;
        }
        /// <summary>
        /// Rewrites the checksum in place: the second-to-last byte becomes the low byte of the sum
        /// of all bytes before it, and the last byte is kept. Empty input gives null.
        /// </summary>
        private static byte[] LoadDataVerify(byte[] bytes)
        {
            if (bytes.Length <= 0)
            {
                return null;
            }
            int Crc = 0;
            for (int i = 0; i < bytes.Length - 2; i++)
            {
                Crc += bytes[i];
            }
            bytes[bytes.Length - 2] = (byte)(Crc & 0xFF);
            return bytes;
        }

        /// <summary>
        /// Builds a log string: the count as four digits, "--", then each byte as two hex digits
        /// and a space; {0x0A, 0xFF} gives "0002--0A FF ".
        /// </summary>
        public static string GetDataString(IList<byte> pData)
        {
            string strData = string.Empty;
            strData += pData.Count.ToString("D4");
            strData += "--";
            foreach (byte s in pData)
            {
                strData += (s.ToString("X2") + " ");
            }
            return strData;
        }
        /// <summary>
        /// Grows a candidate one byte at a time and closes it as a frame once it holds at least 13
        /// bytes and passes VerifyData. Bytes after the last valid frame are discarded, and a
        /// shorter frame is never split out but merges into the next candidate.
        /// </summary>
        private static IList<byte[]> SplitRecData(byte[] pData)
        {
            IList<byte[]> dataList = new List<byte[]>();
            List<byte> item = new List<byte>();
            for (int i = 0; i < pData.Length; i++)
            {
                item.Add(pData[i]);
                if (item.Count >= 13)
                {
                    if (VerifyData(item))
                    {
                        byte[] dataByte = new byte[item.Count];
                        item.CopyTo(dataByte);
                        dataList.Add(dataByte);
                        item.Clear();
                    }
                }
            }
            if (dataList.Count > 1)
            {
                WriteLine(DateTime.Now.ToString() + " 【帧数】:" + dataList.Count);
            }
            return dataList;
        }
        /// <summary>
        /// Valid when the second-to-last byte equals the low byte of the additive sum of all
        /// earlier bytes and the last byte is 0x15; a sum of 0x1F3 needs checksum 0xF3.
        /// </summary>
        private static bool VerifyData(List<byte> pData)
        {
            int xor = 0;
            for (int i = 0; i < pData.Count - 2; i++)
            {
                xor += pData[i];
            }
            byte Xor = (byte)(xor & 0xFF);
            if (Xor == pData[pData.Count - 2] && pData[pData.Count - 1] == 0x15)
            {
                return true;
            }
            return false;
        }

        public static bool CheckIPAddr(string strIP)
        {
            if (string.IsNullOrEmpty(strIP))
            {
                return false;
            }
            bool result = true;
            int temp = 0;
            string[] strTemp = strIP.Split('.');
            if ((strTemp.Length < 4) || string.IsNullOrEmpty(strTemp[0])
                || string.IsNullOrEmpty(strTemp[1]) || string.IsNullOrEmpty(strTemp[2])
                || string.IsNullOrEmpty(strTemp[3]))
            {
                result = false;
            }
            else
            {
                for (int i = 0; i < strTemp.Length; i++)
                {
                    if (!int.TryParse(strTemp[i], out temp) || temp < 0 || temp > 255)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns false without sending for text CheckIPAddr rejects; otherwise sends one
        /// unfragmented 32-byte ASCII ping and waits at most 2000 ms for success.
        /// </summary>
        public static bool TestNetConnectity(string strIP)
        {
            bool isNetConnecity = false;
            if (!CheckIPAddr(strIP))
            {
                isNetConnecity = false;
                return isNetConnecity;
            }
            //创建Ping类
            Ping ping = new Ping();
            //创建PingOptions类
            PingOptions pingOptions = new PingOptions();
            pingOptions.DontFragment = true;
            string data = "testtesttesttesttesttesttesttest";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            //指定Ping的超时时间为2000ms
            int timeout = 2000;
            PingReply reply = ping.Send(strIP, timeout, buffer, pingOptions);
            isNetConnecity = (reply.Status == IPStatus.Success);
            return isNetConnecity;
        }
        /// <summary>
        /// Makes up to iTestTimes ping attempts, sleeping WaitSecond seconds after each failed one
        /// except the last; iTestTimes of 1 or less makes one attempt. Three tries with WaitSecond
        /// 2 sleep twice, about 4 seconds plus ping time.
        /// </summary>
        public static bool TestNetConnected(string strIP, int WaitSecond, int iTestTimes)
        {
            for (int i = 0; i < iTestTimes - 1; i++)
            {
                if (TestNetConnectity(strIP))
                {
                    return true;
                }
                System.Threading.Thread.Sleep(WaitSecond * 1000);
            }
            return TestNetConnectity(strIP);
        }
        public override bool Open()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Send()
        {
            // Wraps the single inherited sendData frame as a one-item list; the result of
            // SendByList is not passed on, and false is returned.
            SendDataList = new List<byte[]>();
            SendDataList.Add(sendData);
            SendByList();
            return false;
        }
        /// <summary>
        /// Sends SendDataList in order, waiting for each reply before the next; replies collect in
        /// reciveDataList, cleared first. Returns false when no connection can be made, after more
        /// than 10 attempts at one frame, or on an exception, and true when every frame got a reply
        /// or cancelSend stopped it.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override bool SendByList()
        {
            try
            {
                if (reciveDataList == null)
                {
                    reciveDataList = new List<byte[]>();
                }
                else
                {
                    reciveDataList.Clear();
                }
                if (!tcpClient.Client.Connected)
                {
                    InitTcp();
                }
                if (!tcpClient.Client.Connected)
                {
                    return false;
                }
                int index = 0;
                int errorTimes = 0;
                while (!cancelSend && index < SendDataList.Count)
                {
                    // errorTimes counts attempts at the current frame and resets on each accepted
                    // reply, so the 11th try at one frame gives up.
                    if (++errorTimes > 10) return false;
                    byte[] sendData = SendDataList[index];
                    // Targets are set before sending so that a fast reply arriving during SendTo
                    // is already matched by Read_Callback.
                    targetFrame = sendData[5];
                    targetFrame += sendData[6] * 255;
                    targetFrame += sendData[7] * 255 * 255;
                    targetFrame += sendData[8] * 255 * 255 * 255;
                    targetCmd = sendData[4];
                    // Frames of 10 bytes or fewer are not transmitted, but the loop still waits
                    // for a reply matching their targets.
                    if (sendData.Length > 10)
                    {
                        if (!tcpClient.Client.Connected)
                        {
                            InitTcp();
                        }
                        try
                        {
                            tcpClient.Client.SendTo(sendData, ipeServer);
                        }
                        catch
                        {
                            // One reconnect and resend; if this throws too, the outer catch
                            // returns false.
                            InitTcp();
                            tcpClient.Client.SendTo(sendData, ipeServer);
                        }
                    }
                    // Polls for 2000 rounds of Sleep(1), which often lasts longer, so the wait is
                    // at least two seconds; on timeout the same frame is sent again.
                    int time = 2000;
                    while (time > 0)
                    {
                        time--;
                        Thread.Sleep(1);
                        // The reply must also pass LedProtocol.VerityCRC against the sent frame; a
                        // rejected one stays in ReceivedData and is checked again each round.
                        if (ReceivedData != null && LedProtocol.VerityCRC(ReceivedData, sendData))
                        {
                            reciveDataList.Add(ReceivedData);//加入队列
                            ReceivedData = null;
                            index++; //发送下一帧
                            errorTimes = 0;
                            break;//跳出接收等待
                        }
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Like SendByList but without reconnecting, and any reply Read_Callback publishes is taken
        /// without the VerityCRC check; it polls every 20 ms, 100 times per frame. An exception is
        /// logged and gives false, and finishing or cancelling also returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool SendByList2()
        {
            if (reciveDataList == null)
            {
                reciveDataList = new List<byte[]>();
            }
            else
            {
                reciveDataList.Clear();
            }
            int index = 0;
            int errorTimes = 0;
            while (!cancelSend && index < SendDataList.Count)
            {
                if (++errorTimes > 10) return false;
                byte[] sendData = SendDataList[index];
                targetFrame = sendData[5];
                targetFrame += sendData[6] * 255;
                targetFrame += sendData[7] * 255 * 255;
                targetFrame += sendData[8] * 255 * 255 * 255;
                targetCmd = sendData[4];
                try
                {
                    if (sendData.Length > 10)
                    {
                        tcpClient.Client.SendTo(sendData, ipeServer);
                    }
                    int time = 2000;
                    while (time > 0)
                    {
                        time -= 20;
                        Thread.Sleep(20);
                        if (ReceivedData != null)
                        {
                            reciveDataList.Add(ReceivedData);//加入队列
                            ReceivedData = null;
                            index++; //发送下一帧
                            errorTimes = 0;
                            break;//跳出接收等待
                        }
                    }
                }
                catch (Exception e1)
                {//通信错误
                    ErrorMessage = e1.Message;
                    WriteLine(DateTime.Now.ToString() + ":Error3" + e1.Message);
                    return false;
                }
            }
            return false;
        }
        public override bool Close()
        {
            return false;
        }
    }
}
