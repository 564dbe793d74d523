/*
 * Console program that blocks on UDP port 1514 and prints each datagram's sender and its text,
 * decoded with the system default encoding. Main runs the listener and returns 0 after it stops.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Net;

namespace LedCommunication
{
    public class UDPListener
    {
        private const int listenPort = 1514;

        private static void StartListener()
        {
            bool done = false;

            UdpClient listener = new UdpClient(listenPort);
            // Receive fills groupEP with the sender of each datagram.
            IPEndPoint groupEP = null;

            try
            {
                // done is never set, so only an exception ends the loop; the finally block then
                // closes the socket.
                while (!done)
                {
                    Console.WriteLine("Waiting for broadcast");
                    byte[] bytes = listener.Receive(ref groupEP);

                    string returnData = Encoding.Default.GetString(bytes);

                    Console.WriteLine("Received broadcast from {0} :\n {1}\n", groupEP.ToString(), returnData);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
                listener.Close();
            }
        }

        public static int Main()
        {
            StartListener();
            return 0;
        }
    }
}
