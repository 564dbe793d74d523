/*
 * Runs the form's network side: a TCP listener whose accepts are rate-limited per remote IP,
 * outgoing TCP connects, UDP unicast, multicast and broadcast sends, a UDP receive socket, timed
 * repeat sends, and a two-way link between the text and hex send boxes. Each TCP connection gets a
 * TCP_connect_INFO in tcp_list and a chain of asynchronous reads. Each read logs its chunk as text
 * and as hex, then passes it to tcp_frame_arrived. Accept and read callbacks run on pool threads,
 * so tcp_list and attack_list are changed only under their locks, and refresh_connect_list moves
 * itself onto the UI thread. A connection whose read ends is only flagged is_died here; it stays
 * in tcp_list.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace TcpUdpRsServer
{
    public partial class Form_main
    {
        /// <summary>
        /// Parses the port box again on every call, so text that is not a number throws
        /// FormatException; every caller in this class makes the call inside a try.
        /// </summary>
        int get_port()
        {
            return int.Parse(comboBox_port.Text.Trim());
        }

        /// <summary>
        /// Stops any earlier listener before binding a new one on all interfaces. If the bind fails
        /// (for example, the port is in use), the field is reset to null so that later close or
        /// listen clicks do not touch a listener that never started.
        /// </summary>
        private void button_tcp_listen_Click(object sender, EventArgs e)
        {
            try
            {
                if (tcp_listener != null)
                    tcp_listener.Stop();
                tcp_listener = new TcpListener(IPAddress.Any, get_port());
                tcp_listener.Start();
                // The listener is passed as the async state, so the callback keeps working with
                // this instance even after the tcp_listener field is replaced or cleared.
                tcp_listener.BeginAcceptTcpClient(tcp_accept_callback, tcp_listener);
                add_list(listBox_RecvHistory, "TCP侦听端口 " + get_port());
            }
            catch (Exception ex)
            {
                tcp_listener = null;
                MessageBox.Show("TCP侦听失败: " + ex.Message);
            }
        }

        /// <summary>
        /// Re-arms the accept before the new client is checked, so the next client can be taken
        /// while this one is handled. After a SocketException it still tries to re-arm. Any other
        /// exception ends the accept chain for this listener.
        /// </summary>
        void tcp_accept_callback(IAsyncResult ar)
        {
            TcpListener l = (TcpListener)ar.AsyncState;
            TcpClient tc;
            try
            {
                tc = l.EndAcceptTcpClient(ar);
                l.BeginAcceptTcpClient(tcp_accept_callback, l);
            }
            catch (SocketException)
            {
                try { l.BeginAcceptTcpClient(tcp_accept_callback, l); } catch (Exception) { }     //侦听仍开着时继续接受
                return;
            }
            catch (Exception)
            {
                return;                 //侦听已关闭
            }
            try
            {
                // RemoteEndPoint throws if the peer has already gone; the catch below closes the
                // client, which then never enters tcp_list.
                IPEndPoint ep = (IPEndPoint)tc.Client.RemoteEndPoint;
                // The rejected attempt is still counted inside count_connect, so the timer's log
                // shows every attempt made in the interval.
                if (!count_connect(ep.Address.ToString()))
                {
                    tc.Close();
                    add_list(listBox_RecvHistory, "拒绝连接(连接过于频繁): " + ep);
                    return;
                }
                add_tcp(tc, true);
            }
            catch (Exception)
            {
                tc.Close();             //对方已断开
            }
        }

        //入站安全性检测: 统计每个远端IP在检测间隔内的连接次数, 过多时拒绝
        bool count_connect(string ip)
        {
            // Locked because accept callbacks on pool threads add and count entries while the
            // timer tick clears the list on the UI thread. The first attempt from an IP creates
            // its entry, and date marks that first attempt in the current interval. Example: with
            // a limit of 10, attempts 1 to 10 return true and attempts 11, 12 and so on return
            // false until the next tick clears the count.
            lock (attack_list)
            {
                ip_attack_DATA d = attack_list.Find(x => x.remote_ip == ip);
                if (d == null)
                {
                    d = new ip_attack_DATA { remote_ip = ip, date = DateTime.Now };
                    attack_list.Add(d);
                }
                d.counts++;
                return d.counts <= MAX_CONNECTS_PER_CHECK;
            }
        }

        /// <summary>
        /// The counts are cleared on every tick, so the limit applies per timer interval, not as a
        /// sliding window. Example: 12 attempts from one IP in one interval with a limit of 10 give
        /// two rejections and one log line reporting 12. In the next interval that IP starts again
        /// at 0.
        /// </summary>
        private void timer_attack_ck_Tick(object sender, EventArgs e)
        {
            lock (attack_list)
            {
                foreach (ip_attack_DATA d in attack_list)
                {
                    if (d.counts > MAX_CONNECTS_PER_CHECK)
                        add_list(listBox_RecvHistory, "入站攻击检测: " + d.remote_ip + " 自" + d.date.ToString("HH:mm:ss") + "起连接" + d.counts + "次, 已拒绝");
                }
                attack_list.Clear();
            }
        }

        /// <summary>
        /// Connect is synchronous and blocks the UI thread until it succeeds or fails; on failure
        /// the unused client is closed before the message is shown.
        /// </summary>
        private void button_tcp_connect_Click(object sender, EventArgs e)
        {
            TcpClient tc = new TcpClient();
            try
            {
                tc.Connect(comboBox_dest_ip.Text.Trim(), get_port());
            }
            catch (Exception ex)
            {
                tc.Close();
                MessageBox.Show("TCP连接失败: " + ex.Message);
                return;
            }
            add_tcp(tc, false);
        }

        /// <summary>
        /// Registers a live connection and starts its read chain. key_id_jsq is incremented under
        /// the same lock as the Add, so ids are unique and rise in list order. The entry is in
        /// tcp_list before BeginRead, so a read callback that refreshes the list already finds it.
        /// </summary>
        TCP_connect_INFO add_tcp(TcpClient tc, bool i_is_server)
        {
            // This throws if the socket is already disconnected. On the accept path the caller
            // catches that and closes the client.
            IPEndPoint ep = (IPEndPoint)tc.Client.RemoteEndPoint;
            TCP_connect_INFO tci = new TCP_connect_INFO();
            tci.cur_tcp = tc;
            tci.remote_ip = ep.Address.ToString();
            tci.remote_port = (ushort)ep.Port;
            tci.I_is_server = i_is_server;
            tci.is_already_connect = true;
            tci.connect_ok_time = DateTime.Now;
            // One 8192-byte buffer per connection is reused for every read; the callback copies
            // the data out before the next BeginRead can overwrite it.
            tci.recv_buf = new byte[8192];
            lock (tcp_list)
            {
                tci.key_id = ++key_id_jsq;
                tci.tag = tci.key_id + ": " + ep;
                tcp_list.Add(tci);
            }
            tc.GetStream().BeginRead(tci.recv_buf, 0, tci.recv_buf.Length, tcp_read_callback, tci);
            add_list(listBox_RecvHistory, (i_is_server ? "接受TCP连接: " : "TCP连接成功: ") + ep);
            refresh_connect_list();
            return tci;
        }

        /// <summary>
        /// A graceful close by the peer gives n == 0, and any exception leaves n at 0, so both end
        /// in the same is_died path. TCP keeps no message boundaries, so one chunk may hold part of
        /// a frame or several frames, and tcp_frame_arrived gets the raw chunk. The receive
        /// counters count chunks as packets.
        /// </summary>
        void tcp_read_callback(IAsyncResult ar)
        {
            TCP_connect_INFO tci = (TCP_connect_INFO)ar.AsyncState;
            int n = 0;
            try
            {
                n = tci.cur_tcp.GetStream().EndRead(ar);
            }
            catch (Exception)
            {
            }
            if (n <= 0)
            {
                tci.is_died = true;
                return;                 //由timer_do_pending_cmd清理
            }
            tci.last_recv_len = n;
            tci.total_recv_bytes += n;
            tci.total_recv_packs++;
            // Copying keeps the shown and forwarded bytes intact once recv_buf is reused by the
            // next read.
            byte[] buf = new byte[n];
            Array.Copy(tci.recv_buf, buf, n);
            show_recv("TCP " + tci.remote_ip + ":" + tci.remote_port, buf);
            tcp_frame_arrived(tci, buf);
            refresh_connect_list();
            // The read is re-armed only after this chunk is fully handled, so the chunks of one
            // connection are processed one at a time and in order.
            try
            {
                tci.cur_tcp.GetStream().BeginRead(tci.recv_buf, 0, tci.recv_buf.Length, tcp_read_callback, tci);
            }
            catch (Exception)
            {
                tci.is_died = true;
            }
        }

        /// <summary>
        /// Encoding.Default is the system's default code page, so bytes that are not valid text
        /// show as substitute characters; the hex list keeps the exact bytes.
        /// </summary>
        void show_recv(string from, byte[] buf)
        {
            add_list(listBox_RecvHistory, from + ": " + Encoding.Default.GetString(buf));
            add_list(listBox_Recv16History, from + ": " + to_hex(buf, 0, buf.Length));
        }

        void show_send(string to, byte[] buf)
        {
            add_list(listBox_SendHistory, to + ": " + Encoding.Default.GetString(buf));
            add_list(listBox_Send16History, to + ": " + to_hex(buf, 0, buf.Length));
        }

        /// <summary>
        /// BeginInvoke queues the call to the UI thread without waiting, so pool-thread callers are
        /// not blocked. The list is rebuilt in tcp_list order, so list index i is tcp_list[i],
        /// which the selection handler relies on. A selection of -1 is restored as -1, and an index
        /// past the new end is left unset.
        /// </summary>
        void refresh_connect_list()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(refresh_connect_list));
                return;
            }
            int sel = listBox_connect_list.SelectedIndex;
            listBox_connect_list.BeginUpdate();
            listBox_connect_list.Items.Clear();
            lock (tcp_list)
            {
                foreach (TCP_connect_INFO tci in tcp_list)
                    listBox_connect_list.Items.Add(tci.tag + " 收" + tci.total_recv_packs + "包/" + tci.total_recv_bytes + "字节 发" + tci.total_send_packs + "包/" + tci.total_send_bytes + "字节");
            }
            if (sel < listBox_connect_list.Items.Count)
                listBox_connect_list.SelectedIndex = sel;
            listBox_connect_list.EndUpdate();
        }

        /// <summary>
        /// Maps the list index straight to the tcp_list entry. No selection (-1) or an index
        /// outside the list gives null.
        /// </summary>
        private void listBox_connect_list_SelectedIndexChanged(object sender, EventArgs e)
        {
            int sel = listBox_connect_list.SelectedIndex;
            lock (tcp_list)
            {
                cur_tci = (sel >= 0 && sel < tcp_list.Count) ? tcp_list[sel] : null;
            }
        }

        byte[] get_send_bytes()
        {
            return Encoding.Default.GetBytes(sendbox.Text);
        }

        /// <summary>
        /// With nothing selected and exactly one connection open, that connection is used.
        /// </summary>
        private void button_tcp_send_Click(object sender, EventArgs e)
        {
            TCP_connect_INFO tci = cur_tci;
            if (tci == null && tcp_list.Count == 1)
                tci = tcp_list[0];
            if (tci == null)
            {
                MessageBox.Show("请先在在线TCP连接列表中选择一个连接");
                return;
            }
            tcp_send(tci, get_send_bytes());
        }

        /// <summary>
        /// Write is synchronous on the calling thread and can block while the peer is not reading.
        /// The counters change only after Write returns. A failure is counted in send_ERROR_JSQ and
        /// last_send_state, but the connection is not marked dead.
        /// </summary>
        bool tcp_send(TCP_connect_INFO tci, byte[] buf)
        {
            try
            {
                tci.cur_tcp.GetStream().Write(buf, 0, buf.Length);
                tci.total_send_packs++;
                tci.total_send_bytes += buf.Length;
                tci.last_send_state = 0;
            }
            catch (Exception)
            {
                tci.send_ERROR_JSQ++;
                tci.last_send_state = 1;
                add_list(listBox_SendHistory, "TCP发送失败: " + tci.tag);
                return false;
            }
            show_send("TCP " + tci.remote_ip + ":" + tci.remote_port, buf);
            refresh_connect_list();
            return true;
        }

        /// <summary>
        /// Connections are closed first, then the listener is stopped so no new client is accepted.
        /// </summary>
        private void button_tcp_close_Click(object sender, EventArgs e)
        {
            close_all_tcp();
            if (tcp_listener != null)
                tcp_listener.Stop();
            tcp_listener = null;
            add_list(listBox_RecvHistory, "已关闭所有TCP");
        }

        /// <summary>
        /// Closing each client ends its pending read. That callback then only flags the entry,
        /// which is already removed from tcp_list, as is_died.
        /// </summary>
        void close_all_tcp()
        {
            lock (tcp_list)
            {
                foreach (TCP_connect_INFO tci in tcp_list)
                {
                    tci.is_can_kill = true;
                    tci.cur_tcp.Close();
                }
                tcp_list.Clear();
                cur_tci = null;
            }
            if (!is_closing)
                refresh_connect_list();
        }

        void udp_send(IPAddress ip, string kind)
        {
            byte[] buf = get_send_bytes();
            IPEndPoint ep = null;
            UdpClient u = new UdpClient(AddressFamily.InterNetwork);
            try
            {
                ep = new IPEndPoint(ip, get_port());
                u.EnableBroadcast = true;
                u.Send(buf, buf.Length, ep);
            }
            catch (Exception ex)
            {
                u.Close();
                MessageBox.Show(kind + "失败: " + ex.Message);
                return;
            }
            show_send(kind + " " + ep, buf);
            if (checkBox_rq_aw.Checked)
            {
                lock (udp_send_list)
                {
                    udp_send_list.Add(u);
                }
                u.BeginReceive(udp_recv_callback, u);   //接收对方的即时应答
            }
            else
                u.Close();
        }

        //发到输入框中的地址; 地址不正确时提示
        void udp_send(string ip_text, string kind, string er_msg)
        {
            // An IPv6 text parses here but fails at Send inside udp_send, because the client is
            // IPv4-only; that failure is shown in its message box.
            IPAddress ip;
            if (!IPAddress.TryParse(ip_text.Trim(), out ip))
            {
                MessageBox.Show(er_msg);
                return;
            }
            udp_send(ip, kind);
        }

        private void button_udp_send_Click(object sender, EventArgs e)
        {
            udp_send(comboBox_dest_ip.Text, "UDP单播", "目标IP不正确");
        }

        private void button_udp_IGMP_send_Click(object sender, EventArgs e)
        {
            udp_send(textBox_Group_adr.Text, "UDP组播", "组播地址不正确");
        }

        private void button_udp_GB_send_Click(object sender, EventArgs e)
        {
            udp_send(IPAddress.Broadcast, "UDP广播");
        }

        /// <summary>
        /// Every toggle first closes the current receiver, so checking again rebinds with the
        /// current port and group. ReuseAddress lets the bind share the port with other sockets
        /// that set it too. A bad group text makes IPAddress.Parse throw into the catch.
        /// </summary>
        private void checkBox_udp_recv_CheckedChanged(object sender, EventArgs e)
        {
            close_udp(ref udp_recv);
            if (!check_udp_recv.Checked)
                return;
            try
            {
                udp_recv = new UdpClient(AddressFamily.InterNetwork);
                udp_recv.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp_recv.Client.Bind(new IPEndPoint(IPAddress.Any, get_port()));
                if (check_udp_IGMP_recv.Checked)
                    udp_recv.JoinMulticastGroup(IPAddress.Parse(textBox_Group_adr.Text.Trim()));
                udp_recv.BeginReceive(udp_recv_callback, udp_recv);
                add_list(listBox_RecvHistory, "UDP接收端口 " + get_port() + (check_udp_IGMP_recv.Checked ? " 组播组 " + textBox_Group_adr.Text : ""));
            }
            catch (Exception ex)
            {
                close_udp(ref udp_recv);
                // Unchecking fires this handler again; it closes the already closed receiver and
                // returns at the Checked test.
                check_udp_recv.Checked = false;
                MessageBox.Show("启动UDP接收失败: " + ex.Message);
            }
        }

        //结束一次UDP接收并接着收下一个; 已关闭时返回null
        static byte[] udp_end_receive(IAsyncResult ar, AsyncCallback next, ref IPEndPoint ep)
        {
            // Re-arming before returning lets the next datagram be awaited while this one is
            // shown. Any failure, such as a client that was closed, returns null and ends that
            // client's receive chain.
            UdpClient u = (UdpClient)ar.AsyncState;
            try
            {
                byte[] buf = u.EndReceive(ar, ref ep);
                u.BeginReceive(next, u);
                return buf;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Serves both the listening socket and the reply clients kept by udp_send. EndReceive
        /// fills ep with the sender's address.
        /// </summary>
        void udp_recv_callback(IAsyncResult ar)
        {
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            byte[] buf = udp_end_receive(ar, udp_recv_callback, ref ep);
            if (buf != null)
                show_recv("UDP " + ep, buf);
        }

        /// <summary>
        /// Stopping first means unchecking, or checking again, ends any running series. Example:
        /// interval 500 and repeat 3 give three sends 0.5 s apart, after which the tick unchecks
        /// the box.
        /// </summary>
        private void checkBox_time_udp_CheckedChanged(object sender, EventArgs e)
        {
            timer_time_send.Stop();
            if (!checkBox_time_udp.Checked)
                return;
            int ms, num;
            if (!int.TryParse(textBox_time.Text, out ms) || ms <= 0 || !int.TryParse(textBox_repeat_num.Text, out num) || num <= 0)
            {
                checkBox_time_udp.Checked = false;
                MessageBox.Show("定时间隔和重复次数须为正整数");
                return;
            }
            time_send_left = num;
            timer_time_send.Interval = ms;
            timer_time_send.Start();
        }

        /// <summary>
        /// Index 0 sends TCP, 1 broadcast and 2 multicast; any other index, including -1 when
        /// nothing is chosen, sends unicast. When the count reaches 0, unchecking runs
        /// checkBox_time_udp_CheckedChanged, which stops the timer.
        /// </summary>
        private void timer_send_Tick(object sender, EventArgs e)
        {
            switch (comboBox_timer_send_type.SelectedIndex)
            {
                case 0: button_tcp_send_Click(sender, e); break;
                case 1: button_udp_GB_send_Click(sender, e); break;
                case 2: button_udp_IGMP_send_Click(sender, e); break;
                default: button_udp_send_Click(sender, e); break;
            }
            if (--time_send_left <= 0)
                checkBox_time_udp.Checked = false;
        }

        bool is_in_sync;        //两个发送框互相更新时不再触发

        /// <summary>
        /// The flag stops sendbox16's TextChanged from writing back into sendbox, which would
        /// otherwise start another conversion.
        /// </summary>
        private void sendbox_TextChanged(object sender, EventArgs e)
        {
            if (is_in_sync)
                return;
            is_in_sync = true;
            byte[] b = get_send_bytes();
            sendbox16.Text = to_hex(b, 0, b.Length);
            is_in_sync = false;
        }

        /// <summary>
        /// On invalid hex, the hex box is rebuilt from the text box, so the last valid content
        /// returns. Sends read sendbox, not sendbox16, so typed bytes take effect only as the text
        /// they decode to here.
        /// </summary>
        private void sendbox16_TextChanged(object sender, EventArgs e)
        {
            if (is_in_sync)
                return;
            is_in_sync = true;
            byte[] b = from_hex(sendbox16.Text);
            if (b == null)
            {
                byte[] old = get_send_bytes();
                sendbox16.Text = to_hex(old, 0, old.Length);
                is_in_sync = false;
                MessageBox.Show("十六进制输入不正确，只能输入0-9、A-F和空格");
                return;
            }
            sendbox.Text = Encoding.Default.GetString(b);
            is_in_sync = false;
        }
    }
}
