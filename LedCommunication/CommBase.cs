/*
 * Abstract base for the LED transports, holding the state each subclass reads and writes: one send
 * buffer, a list of packets to send, a list of replies collected while sending, timeouts, polling
 * settings, error text and CommState. Each property wraps a public field, so code may use either
 * name for the same storage. IsEnd, IsSuccess, IP, Port and BaudRate are static, so every instance
 * shares them. Subclasses implement Open, Close, Send and SendByList.
 */
using System.Collections.Generic;

namespace LedCommunication
{
    public abstract class CommBase
    {
        public byte[] SendData
        {
            get { return sendData; }
            set { sendData = value; }
        }

        public IList<byte[]> SendDataList
        {
            get { return sendDataList; }
            set { sendDataList = value; }
        }

        public IList<byte[]> ReciveDataList
        {
            get { return reciveDataList; }
            set { reciveDataList = value; }
        }

        public int baudRate;
        public string portName;
        /// <summary>
        /// In milliseconds. The serial subclass copies it into SerialPort.ReadTimeout, so by
        /// default a blocking read waits up to 30 s.
        /// </summary>
        public int reciveTimeOut = 30000;
        public string errorMessage = "";

        public LedCmdType ExpectCmd;
        public byte[] sendData;
        public CommState State;
        
        /// <summary>
        /// Will send by sendDataList 
        /// </summary>
        public IList<byte[]> sendDataList;
        /// <summary>
        /// It will be done while calling 'SendByList'
        /// </summary>        
        public IList<byte[]> reciveDataList;

        /// <summary>
        /// Polling settings. StartSend waits waitNum rounds of waitLength ms per packet (5 × 500 =
        /// 2500 ms by default). Send adds waitStep to a local counter on each poll.
        /// </summary>
        public int allWaitTime = 10000;
        public int waitStep = 10;
        public int waitNum = 5;
        public int waitLength = 500;

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Static, so every transport instance shares the end and success flags. The serial
        /// SendByList sets both when its port fails to open.
        /// </summary>
        private static bool isEnd;
        private static bool isSuccess;

        public static bool IsEnd
        {
            get { return isEnd; }
            set { isEnd = value; }
        }

        public static bool IsSuccess
        {
            get { return isSuccess; }
            set { isSuccess = value; }
        }

        public static string IP;
        public static string Port;
        public static int BaudRate;

        public bool stopSend = false;

        /*  Methods */
        public abstract bool Open();
        public abstract bool Close();
        public abstract bool Send();
        public abstract bool SendByList();
    }
}
