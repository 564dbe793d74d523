// STAND-IN: command line of the LED controller card stand-in (see LedCard.cs).
using System;
using System.Threading;

namespace LedCardStub
{
    static class Program
    {
        // LedCardStub.exe [--product ID] [--netid ID] [--mac HEX12] [--password P] [--udp PORT] [--tcp PORT]
        //                 [--serial /dev/pts/N] [--file OUT] [--bad-crc] [--silent]
        static void Main(string[] args)
        {
            LedCard card = new LedCard();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--product": card.ProductId = args[++i]; break;
                    case "--netid": card.NetworkId = args[++i]; break;
                    case "--mac": card.Mac = args[++i]; break;
                    case "--password": card.Password = args[++i]; break;
                    case "--udp": card.UdpPort = int.Parse(args[++i]); break;
                    case "--tcp": card.TcpPort = int.Parse(args[++i]); break;
                    case "--serial": card.SerialPath = args[++i]; break;
                    case "--file": card.FilePath = args[++i]; break;
                    case "--bad-crc": card.BadCrc = true; break;
                    case "--silent": card.Silent = true; break;
                }
            }
            card.Start();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
