/*
 * Serial-port transport for LED packets. The constructor configures one SerialPort and stores it
 * both in the static sp, which every instance shares, and in ownPort. SendByList writes each entry
 * of sendDataList on sp. It moves to the next entry only when a 16-byte reply, framed by the
 * protocol head, version and end bytes, passes LedProtocol.VerityCRC for ExpectCmd. Send opens its
 * own port for the single sendData packet, and StartSend writes every packet and drains input
 * without checking it. Open closes and reopens sp, and WriteLog writes diagnostics to the static
 * sw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.IO.Ports;
using LedModel.Const;

namespace LedCommunication
{
    public class LedCommSerialPort : CommBase, IDisposable
    {
        /// <summary>
        /// 初始化LedCommunication类
        /// </summary>
        public LedCommSerialPort(int pBaudRate, string pPortName)
        {
            try
            {
                // sp is static, so every instance and the reconnect path in SendByList share it.
                // ownPort keeps this instance's port for the finalizer.
                sp = ownPort = new SerialPort();
                // Sets the static CommBase.BaudRate, which Send reads later, so the rate of the
                // most recently constructed instance applies to all.
                BaudRate = pBaudRate;
                PortName = pPortName;
                sp.BaudRate = pBaudRate;
                sp.PortName = pPortName;
                sp.DataBits = 8;
                sp.DtrEnable = true;
                sp.ReadBufferSize = 8192;
                sp.WriteBufferSize = 8192;
                // With the threshold equal to the 8192-byte buffer, the DataReceived event would
                // need a full buffer. The methods here poll BytesToRead instead.
                sp.ReceivedBytesThreshold = sp.ReadBufferSize;
                sp.ReadTimeout = reciveTimeOut;
                reciveDataList = new List<byte[]>(); 
            }
            catch (System.Exception e)
            {
                // Records the failure; when this path runs, the reply list above is not assigned.
                errorMessage = e.Message;
                State=CommState.Error;   
            }
        }

        private string PortName;
        public static SerialPort sp = null;
        private SerialPort ownPort;
        
        /// <summary>
        /// 几时销毁资源
        /// </summary>
        public void Dispose()
        {
            // Acts on the static sp, so it closes and disposes whichever port was last stored
            // there. That may be a port created by another instance or by the reconnect path.
            try
            {
                if (sp.IsOpen) sp.Close();               
                sp.Dispose();
            }
            catch
            {
            }
        }

        static StreamWriter sw;

        #region 方法定义
        
        /// <summary>
        /// Logs the length as four decimal digits, then the hex of every second byte among the
        /// first 30. Example: {01, 02, 03, 04, 05} logs "0005--01 03 05 ". Any failure, including
        /// an unassigned sw, is swallowed.
        /// </summary>
        public static void WriteLog(byte[] pData, string Type)
        {
            try
            {
                string temp = string.Empty;
                temp += pData.Length.ToString("D4") + "--";
                for (int i = 0; i < 30 && i < pData.Length; i += 2)
                {
                    temp += pData[i].ToString("X2") + " ";
                }
                sw.WriteLine(DateTime.Now.ToString() + ":" + Type + ":" + temp);
                sw.Flush();
            }
            catch
            {
            }
        }

        public static void WriteLog(string pData, string Type)
        {
            try
            {
                // Writes a timestamped line followed by a blank separator line; any failure is
                // swallowed.
                sw.WriteLine(DateTime.Now.ToString() + ":" + Type + ":" + pData);
                sw.WriteLine("");
                sw.Flush();

            }
            catch
            {
            }
        }

        /// <summary>
        /// SendByList
        /// </summary>
        override public bool SendByList()
        {
            // Sends the packets in order and advances only after a verified reply. An unanswered
            // or rejected reply causes the same packet to be written again. Returns true only when
            // there is one stored reply per packet.
            reciveDataList.Clear();
            Open();
            if (!sp.IsOpen)
            {
                IsEnd = true;
                IsSuccess = false;
                ErrorMessage = "OpenPortError";
                sp.Close();
                return false;
            }
            // errorTimes counts attempts since the last accepted reply and resets on success. The
            // 11th consecutive failed attempt ends the run with State set to Error.
            int errorTimes = 0;
            int cmdIndex = 0;
            while (cmdIndex < sendDataList.Count)
            {
                errorTimes++;
                if (errorTimes > 10)
                {
                    State = CommState.Error;
                    return false;
                }
                try
                {
                    int waitTimeOut = reciveTimeOut;
                    try
                    {
                        sp.DiscardOutBuffer();
                        sp.DiscardInBuffer();

                        sp.Write(sendDataList[cmdIndex], 0, sendDataList[cmdIndex].Length);
                    }
                    catch
                    {
                        // On a write failure, a fresh SerialPort with only the name and baud rate
                        // replaces the static sp, is opened, and the packet is written again. If
                        // this also throws, the outer catch logs it and the loop tries again.
                        string pname = sp.PortName;
                        int pbaud = sp.BaudRate;
                        sp = new System.IO.Ports.SerialPort();
                        sp.BaudRate = pbaud;
                        sp.PortName = pname;

                        sp.Open();
                        sp.Write(sendDataList[cmdIndex], 0, sendDataList[cmdIndex].Length);
                        WriteLog("重新初始化串口控件", "错误2");
                    }

                    List<byte> reciveData = new List<byte>();
                    // Waits 150 ms, then polls every 50 ms up to 21 times until more than 15 bytes
                    // arrive, for a total of at most 150 + 21 × 50 = 1200 ms.
                    System.Threading.Thread.Sleep(150);
                    int length = sp.BytesToRead;
                    for (int sleepTimes = 0; length <= 15 && sleepTimes <= 20; sleepTimes++)
                    {
                        System.Threading.Thread.Sleep(50);
                        length = sp.BytesToRead;
                    }
                    if (length > 15)
                    {
                        byte[] tempResponse = new byte[length];
                        sp.Read(tempResponse, 0, length);
                        string errMsg=string.Empty;
                        int startIndex = -1;
                        for (int i = 0; i < tempResponse.Length; i++)
                        {                        
                            // The bound check keeps i + 15 inside the array; a 20-byte buffer
                            // allows start positions 0 to 4. A frame needs the receive head at i,
                            // the version at i + 1 and the end byte at i + 15.
                            if (tempResponse.Length - i - 1 >= 15 && tempResponse[i] == LedCommunicationConst.ProtocolReceiveHead && tempResponse[i + 1] == LedCommunicationConst.ProtocolVersion && tempResponse[i + 15] == LedCommunicationConst.ProtocolEnd)
                            {
                                startIndex = i;
                                break;
                            }
                        }
                        if (startIndex >= 0)
                        {
                            byte[] realResponse = new byte[16];
                            Array.Copy(tempResponse, startIndex, realResponse, 0, 16); 
                            // A frame counts only if VerityCRC accepts it for ExpectCmd. Otherwise
                            // cmdIndex stays put and the current packet is resent.
                            if (LedProtocol.VerityCRC(realResponse, ExpectCmd))
                            {
                                reciveDataList.Add(realResponse);
                                errorTimes = 0;
                                cmdIndex++;
                            }
                        }
                    }

                    
                }
                catch (Exception e)
                {                    
                    WriteLog(e.Message, "错误1");
                }
            }
            sp.Close();
            if (SendDataList.Count != reciveDataList.Count)
            {
                State = CommState.Error;
            }
            sp.Close();
            return SendDataList.Count == reciveDataList.Count;
        }

        /// <summary>
        /// Send
        /// </summary>
        override public bool Send()
        {
            // Each call builds its own port from PortName and the static BaudRate, separate from
            // sp, and returns true on the first verified reply.
            SerialPort newSP = null;
            try
            {
                reciveDataList.Clear();
                newSP = new SerialPort(PortName, BaudRate);
                newSP.DtrEnable = true;
                newSP.Open();
                newSP.Write(sendData, 0, sendData.Length);
                WriteLog(sendData, "发送");
                IList<byte> ret = new List<byte>();
                int nowTime = 0;
                // Polls 15 times at 200 ms intervals, so it gives up after about 3 seconds.
                for (int i = 0; i < 15; i++)
                {
                    System.Threading.Thread.Sleep(200);
                    nowTime += waitStep;
                    int length = newSP.BytesToRead;
                    if (length > 0)
                    {
                        byte[] temp = new byte[length];
                        newSP.Read(temp, 0, length);
                        // Chunks that start with the send head byte are ignored. Other chunks
                        // accumulate in ret, and the whole accumulation is verified again after
                        // each chunk, so a reply split across polls is accepted once it is
                        // complete.
                        if (temp[0] != LedCommunicationConst.ProtocolSendHead)
                        {
                            foreach (byte b in temp)
                            {
                                ret.Add(b);
                            }
                            byte[] resultData = new byte[ret.Count];
                            ret.CopyTo(resultData, 0);
                            if (LedProtocol.VerityCRC(resultData, ExpectCmd))
                            {
                                reciveDataList.Add(resultData);
                                newSP.Close();
                                WriteLog(resultData, "接收");
                                return true;
                            }
                        }
                    }                    
                }
                newSP.Close();
            }
            catch (Exception e)
            {
                try
                {
                    // If the failure happened before newSP was assigned, newSP.Close throws on
                    // null and the inner catch absorbs it.
                    WriteLog(e.Message, "错误4");
                    errorMessage = e.Message;
                    newSP.Close();
                }
                catch
                {
                }
            }
            return false;
        }

        /// <summary>
        /// StartSend
        /// </summary>
        public void StartSend()
        {
            // Open runs before each packet and closes and reopens sp. stopSend is checked only
            // right after Open, so StopSend takes effect before the next packet, not during the
            // current wait.
            stopSend = false;
            byte[] sendData;
            IList<byte> ret = new List<byte>();
            for (int cmdIndex = 0; cmdIndex < sendDataList.Count; cmdIndex++)
            {
                Open();
                if (stopSend) return;

                ret.Clear();
                sendData = sendDataList[cmdIndex];
                sp.Write(sendData, 0, sendData.Length);
                // Drains input for waitNum rounds of waitLength ms (5 × 500 = 2500 ms by default).
                // The bytes gathered in ret are cleared for each packet and are not verified.
                int nowWaitNum = waitNum;
                while (nowWaitNum > 0)
                {
                    nowWaitNum--;
                    System.Threading.Thread.Sleep(waitLength);
                    int length=sp.BytesToRead;
                    if (length > 0)
                    {
                        byte[] tempData = new byte[length];
                        sp.Read(tempData, 0, length);
                        foreach (byte b in tempData)
                        {
                            ret.Add(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// StopSend
        /// </summary>
        public void StopSend()
        {
            stopSend = true;
        }


        override public bool Open()
        {
            // Because the port is closed first, every call reopens it and drops any connection
            // already open. If opening fails, it tries one more close and open; on a second
            // failure it stores the first exception's message and sets Error.
            sp.DtrEnable = true;
            sp.RtsEnable = true;
            sp.Close();
            if (sp.IsOpen)
            {
                return true;  
            }
            try
            {
                sp.Open();
                return true;
            }
            catch (Exception e)
            {
                try
                {
                    sp.Close();
                    sp.Open();
                    return true;
                }
                catch
                {
                    errorMessage = e.Message;
                    State=CommState.Error;
                    return false;
                }
            }
        }
        
        override public bool Close()
        {
            sp.Close();
            return true;
        }

        ~LedCommSerialPort()
        {
            // Closes only this instance's ownPort, not the shared static sp.
            if (ownPort != null) ownPort.Close();
        }
        #endregion
    }
}
