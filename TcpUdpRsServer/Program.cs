/*
 * Entry point: an -intl argument anywhere in args calls Form_main.Use_INTL before the main form is
 * built, and then the form runs.
 */
using System;
using System.Windows.Forms;

namespace TcpUdpRsServer
{
    static class Program
    {
        /// <summary>
        /// 程序入口；参数 -intl 使用国际版的IPC通道
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (Array.IndexOf(args, "-intl") >= 0)
                Form_main.Use_INTL();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_main());
        }
    }
}
