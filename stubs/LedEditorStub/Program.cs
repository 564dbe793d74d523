// STAND-IN: a plain stand-in for the LED editor's side of the IPC (the editor is not in this tree).
// It hosts its own HelloRemoting.Hello on the editor's channel, hands each request given on its command
// line to TcpUdpRsServer's Hello, and prints each result as it comes back.
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using HelloRemoting;
using LedModel.Foundation;
using TcpUdpRsServer;

namespace LedEditorStub
{
    /// <summary>
    /// Waits up to 60 seconds for its count of outstanding requests to fall back to zero and
    /// returns 0 if it did, 1 if not; a key that a request leaves out takes the default on its
    /// line, except cmd, which must be given.
    /// </summary>
    static class Program
    {
        // LedEditorStub.exe [-intl] "cmd=0x17;pid=LED-C16;ip=127.0.0.1;port=58258[;mode=udp|tcp|comport;mac=HEX12;pwd=P;newpwd=N;com=/dev/ttyUSB9;bt=115200;order=N;file=PATH]" ...
        static int Main(string[] args)
        {
            bool intl = Array.IndexOf(args, "-intl") >= 0;
            string recv_id = intl ? "IPC_MELVAVEX_20160605_A_INTL" : "IPC_MELVAVEX_20160605_A";
            string send_id = intl ? "IPC_MELVAVEX_20160605_B_INTL" : "IPC_MELVAVEX_20160605_B";
            ChannelServices.RegisterChannel(new IpcChannel(send_id), false);
            Hello mine = new Hello();
            int left = 0;
            ManualResetEvent all_back = new ManualResetEvent(false);
            mine.OnObject = obj =>
            {
                Form_main.WAIT_SEND_RECV_STRUCT r = (Form_main.WAIT_SEND_RECV_STRUCT)obj;
                LedHeartbeat hb = r.recv_data_struct_obj_ptr as LedHeartbeat;
                Console.WriteLine(string.Format("result order {0} cmd 0x{1:X2} {2}: {3} {4}", r.cmd_order, r.cmd_id, r.product_id, r.result, r.cur_st == Form_main.CUR_DO_STATE.ST_ERROR ? r.er_message : "")
                    + (hb != null ? " net id " + hb.NetworkID : ""));
                if (Interlocked.Decrement(ref left) == 0)
                    all_back.Set();
            };
            RemotingServices.Marshal(mine, "Hello");
            Hello server = (Hello)Activator.GetObject(typeof(Hello), "ipc://" + recv_id + "/Hello");
            long order = DateTime.Now.Ticks;
            foreach (string a in args)
            {
                if (a == "-intl")
                    continue;
                Dictionary<string, string> kv = new Dictionary<string, string>();
                foreach (string part in a.Split(';'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                        kv[part.Substring(0, eq)] = part.Substring(eq + 1);
                }
                string v;
                Form_main.WAIT_SEND_RECV_STRUCT w = new Form_main.WAIT_SEND_RECV_STRUCT();
                w.di_ptr = new DEVICE_INFO();
                w.di_ptr.cur_use_net_mode = (byte)(kv.TryGetValue("mode", out v) ? (DEV_NET_MODE)Enum.Parse(typeof(DEV_NET_MODE), v, true) : DEV_NET_MODE.UDP);
                w.di_ptr.ip = kv.TryGetValue("ip", out v) ? v : "127.0.0.1";
                w.di_ptr.port = kv.TryGetValue("port", out v) ? int.Parse(v) : 58258;
                w.di_ptr.MAC = kv.TryGetValue("mac", out v) ? v : "";
                w.di_ptr.password = kv.TryGetValue("pwd", out v) ? v : "";
                w.di_ptr.comport_name = kv.TryGetValue("com", out v) ? v : null;
                w.di_ptr.BT = kv.TryGetValue("bt", out v) ? int.Parse(v) : 115200;
                w.di_ptr.firmware_comm_ver = 49;
                w.product_id = kv.TryGetValue("pid", out v) ? v : null;
                w.cmd_id = Convert.ToUInt16(kv["cmd"], 16);
                w.cmd_order = kv.TryGetValue("order", out v) ? long.Parse(v) : order++;
                if (kv.TryGetValue("newpwd", out v))
                    w.send_data_struct_obj_ptr = new LedModel.Password.LedUserPassword { SourcePassword = w.di_ptr.password, DestinationPassword = v };
                if (kv.TryGetValue("file", out v))
                    w.send_data_struct_obj_ptr = System.IO.File.ReadAllBytes(v);
                Interlocked.Increment(ref left);
                server.SendObject(w);
                Console.WriteLine("sent order {0} cmd 0x{1:X2} to {2}", w.cmd_order, w.cmd_id, w.product_id);
            }
            return all_back.WaitOne(60000) ? 0 : 1;
        }
    }
}
