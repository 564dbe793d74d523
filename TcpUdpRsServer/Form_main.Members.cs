#define DEF_SUPPORT_USE_IPC

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Text;
using System.Windows.Forms;
using HelloRemoting;
using LedModel.Const;

namespace TcpUdpRsServer
{
    public partial class Form_main
    {
        private System.ComponentModel.IContainer components = null;
        private TabControl TABALL;
        private TabPage tabPage1, tabPage2;
        private Button button_0x17, button_CLOSE_TCP, button_TCP_CONNECT, button_TCP_LISTEN, button_UDP_IGMP_SEND, button_WR_KEY, button_comRS232_find_device, button_end_com232, button_file, button_find, button_set, button_tcp_send, button_udp_gb_send, button_udp_p2p_send;
        private ListBox ListBox_dev, listBox_Recv16History, listBox_RecvHistory, listBox_Send16History, listBox_SendHistory, listBox_connect_list, listBox_recvList, listBox_send_list;
        private TextBox sendbox, sendbox16, textBox_Group_adr, textBox_filename, textBox_new_pwd, textBox_pwd, textBox_repeat_num, textBox_time;
        private GroupBox groupBox1;
        private ComboBox comboBox_dest_ip, comboBox_port, comboBox_timer_send_type;
        private CheckBox checkBox_rq_aw, checkBox_time_udp, check_udp_IGMP_recv, check_udp_recv;
        private Label label1, label10, label12, label13, label16, label17, label2, label3, label4, label5, label6, label7, label8, label9;
        private Timer timer_GB, timer_attack_ck, timer_do_pending_cmd, timer_do_wait_RS_linkedList, timer_time_send;

        LinkedList<WAIT_SEND_RECV_STRUCT> rs_link = new LinkedList<WAIT_SEND_RECV_STRUCT>();
        long prev_cmd_order = -1;
        byte[] prev_byteArray;
        List<byte[]> prev_byteArray_list;

        List<TCP_connect_INFO> tcp_list = new List<TCP_connect_INFO>();     //在线TCP连接
        TCP_connect_INFO cur_tci;                                           //listBox_connect_list中选中的连接
        List<ip_attack_DATA> attack_list = new List<ip_attack_DATA>();
        const int MAX_CONNECTS_PER_CHECK = 10;                              //每次检测间隔内同一IP最多的连接数
        List<FIND_DEVICE_DATA> found_list = new List<FIND_DEVICE_DATA>();
        List<WAIT_SEND_RECV_STRUCT> ipc_requests = new List<WAIT_SEND_RECV_STRUCT>();   //编辑器经IPC发来的请求
        List<PENDING_CMD_CLASS> pending_list = new List<PENDING_CMD_CLASS>();
        TcpListener tcp_listener;
        UdpClient udp_recv;
        UdpClient proto_udp;                                                //协议层的UDP
        List<UdpClient> udp_send_list = new List<UdpClient>();
        RS232_obj_class rs232_obj;
        int key_id_jsq;
        int time_send_left;
        long cmd_order_jsq;
        bool is_closing;
        static IChannel ipc_channel;

        public Form_main()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public static void Use_INTL()
        {
            ipc_recv_id = ipc_recv_id_intl;
            ipc_send_id = ipc_send_id_intl;
        }

        private void Form_main_Load(object sender, EventArgs e)
        {
            comboBox_dest_ip.Items.Add("127.0.0.1");
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork && !comboBox_dest_ip.Items.Contains(ip.ToString()))
                    comboBox_dest_ip.Items.Add(ip.ToString());
            }
            comboBox_dest_ip.SelectedIndex = 0;
            comboBox_port.Items.AddRange(new object[] { LedCommunicationConst.UDPListenPort.ToString(), LedCommunicationConst.WiFiServerPort.ToString(), LedCommunicationConst.UDPLocalPort.ToString() });
            comboBox_port.Text = LedCommunicationConst.UDPListenPort.ToString();
            comboBox_timer_send_type.SelectedIndex = 0;
            textBox_time.Text = "1000";
            textBox_Group_adr.Text = "239.1.1.1";
            timer_attack_ck.Start();
#if DEF_SUPPORT_USE_IPC
            try
            {
                if (ipc_channel == null)
                {
                    ipc_channel = new IpcChannel(ipc_recv_id);
                    ChannelServices.RegisterChannel(ipc_channel, false);
                }
                IPCRecv = new Hello();
                IPCRecv.OnObject = ipc_request_arrived;
                RemotingServices.Marshal(IPCRecv, "Hello");
                IPCSend = (Hello)Activator.GetObject(typeof(Hello), "ipc://" + ipc_send_id + "/Hello");
            }
            catch (Exception ex)
            {
                add_list(listBox_recvList, "IPC通道打开失败: " + ex.Message);
            }
#endif
        }

        private void Form_main_Shown(object sender, EventArgs e)
        {
            sendbox.Focus();
        }

        private void Form_main_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                refresh_connect_list();
        }

        private void Form_main_FormClosing(object sender, FormClosingEventArgs e)
        {
            is_closing = true;
            foreach (Timer t in new Timer[] { timer_GB, timer_attack_ck, timer_do_pending_cmd, timer_do_wait_RS_linkedList, timer_time_send })
                t.Stop();
            close_all_tcp();
            if (tcp_listener != null)
                tcp_listener.Stop();
            tcp_listener = null;
            close_udp(ref udp_recv);
            close_udp(ref proto_udp);
            lock (udp_send_list)
            {
                foreach (UdpClient u in udp_send_list)
                    u.Close();
                udp_send_list.Clear();
            }
            stop_com_find();
#if DEF_SUPPORT_USE_IPC
            if (IPCRecv != null)
                RemotingServices.Disconnect(IPCRecv);
            if (ipc_channel != null)
                ChannelServices.UnregisterChannel(ipc_channel);
            ipc_channel = null;
            IPCRecv = null;
            IPCSend = null;
#endif
        }

        //IPC: 编辑器发来的请求，加入rs_link
        void ipc_request_arrived(object obj)
        {
            WAIT_SEND_RECV_STRUCT wsrs = obj as WAIT_SEND_RECV_STRUCT;
            if (wsrs == null || is_closing)
                return;
            BeginInvoke(new MethodInvoker(() =>
            {
                wsrs.cur_st = CUR_DO_STATE.ST_NEW;
                ipc_requests.Add(wsrs);
                add_list(listBox_send_list, "IPC请求: 命令0x" + wsrs.cmd_id.ToString("X2") + " 产品ID " + wsrs.product_id);
                lock (rs_link)
                {
                    rs_link.AddLast(wsrs);
                }
                Start_do_wait_link();
            }));
        }

        static void close_udp(ref UdpClient u)
        {
            if (u != null)
                u.Close();
            u = null;
        }

        //在列表中加一行(可从任何线程调用)
        void add_list(ListBox lb, string s)
        {
            if (is_closing || IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => add_list(lb, s)));
                return;
            }
            lb.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff ") + s);
            lb.TopIndex = lb.Items.Count - 1;
        }

        static string to_hex(byte[] buf, int offset, int len)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = offset; i < offset + len; i++)
                sb.Append(buf[i].ToString("X2")).Append(' ');
            return sb.ToString().TrimEnd();
        }

        //十六进制文本转字节; 有非法字符时返回null
        static byte[] from_hex(string s)
        {
            string h = s.Replace(" ", "");
            if (h.Length % 2 == 1)
                h = h.Substring(0, h.Length - 1);
            byte[] b = new byte[h.Length / 2];
            for (int i = 0; i < b.Length; i++)
            {
                if (!byte.TryParse(h.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b[i]))
                    return null;
            }
            foreach (char c in s)
            {
                if (!Uri.IsHexDigit(c) && c != ' ')
                    return null;
            }
            return b;
        }
    }
}
