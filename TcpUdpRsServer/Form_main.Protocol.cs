/*
 * Drives LED devices from the server window: it discovers devices by UDP broadcast, over open TCP
 * connections and by probing serial ports on a background thread, listing them in ListBox_dev.
 * Requests from buttons or IPC wait in rs_link, and a timer advances only the head through
 * connect, send, wait, resend and finish steps. Incoming frames reach the UI thread through
 * frame_arrived, which either records a discovered device or parks the frame in cur_reply for
 * wait_reply to consume. finish_request removes the request, reports it and returns IPC results to
 * the editor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using HelloRemoting;
using LedCommunication;
using LedModel.Const;
using LedModel.Enum;
using LedCmdType = LedModel.Enum.LedCmdType;
using LedModel.Foundation;

namespace TcpUdpRsServer
{
    public partial class Form_main
    {
        /// <summary>
        /// Counted once per queue-timer tick in wait_reply; with the 200 ms tick, add_request sets
        /// cmd_time_seconds to 15 / 5 = 3.
        /// </summary>
        const int REPLY_TIMEOUT_TICKS = 15;         //等待应答 15 x 200ms
        /// <summary>
        /// A request is sent once and resent twice; the third expired wait ends it with TIMEOUT
        /// after 45 ticks in all.
        /// </summary>
        const int MAX_RESEND = 3;
        /// <summary>
        /// Tried in this order on each port; probing a port stops at the first rate that answers.
        /// </summary>
        static readonly int[] COM_BAUD_LIST = { 115200, 57600, 9600 };
        /// <summary>
        /// Kept index-for-index with ListBox_dev.Items by list_dev; selected_device relies on that
        /// alignment.
        /// </summary>
        List<object> dev_items = new List<object>();        //ListBox_dev中的设备: FIND_DEVICE_DATA 或 COMPORT_FIND_DEVICE_DATA
        List<COMPORT_FIND_DEVICE_DATA> com_found_list = new List<COMPORT_FIND_DEVICE_DATA>();
        /// <summary>
        /// Single slot: frame_arrived fills it only while empty and send_to_device clears it before
        /// each send, so only the first frame after a send is seen.
        /// </summary>
        byte[] cur_reply;                                    //当前请求收到的应答(含前缀时的偏移见cur_reply_offset)
        int cur_reply_offset;
        COM_MSG_DATA cur_com_msg;                            //串口寻机当前的发送任务
        /// <summary>
        /// Also the probe's stop flag: stop_com_find sets it to null and com_find checks it before
        /// each attempt.
        /// </summary>
        Thread com_find_thread;

        /// <summary>
        /// Address and frame number are 0 and only the first frame is kept, which suits payloads
        /// that fit in one frame.
        /// </summary>
        byte[] pack_one(LedCmdType cmd, object data, bool with_prefix, string mac, string pwd)
        {
            return protocol_single_cmd.Send_Pack(0, 0, cmd, data, with_prefix, mac, pwd, LedCommunicationConst.ProtocolVersion)[0];
        }

        /// <summary>
        /// Opened once on an ephemeral local port and reused for discovery and UDP requests; later
        /// calls return early, so the receive loop starts only once.
        /// </summary>
        void open_proto_udp()
        {
            if (proto_udp != null)
                return;
            proto_udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            proto_udp.EnableBroadcast = true;
            proto_udp.BeginReceive(proto_udp_callback, proto_udp);
        }

        /// <summary>
        /// Earlier serial results are re-listed first, while network devices are found again from
        /// scratch.
        /// </summary>
        private void button_find_Click(object sender, EventArgs e)
        {
            found_list.Clear();
            dev_items.Clear();
            ListBox_dev.Items.Clear();
            foreach (COMPORT_FIND_DEVICE_DATA cd in com_found_list)
                list_dev(cd, cd.comport_name + "@" + cd.BT + " " + cd.product_id);
            // The empty MAC makes the prefix address bytes all 0xFF; the typed password goes into
            // the prefix.
            byte[] buf = pack_one(LedCmdType.Ctrl_Find_Device, null, true, "", textBox_pwd.Text);
            try
            {
                open_proto_udp();
                proto_udp.Send(buf, buf.Length, new IPEndPoint(IPAddress.Broadcast, LedCommunicationConst.UDPRemotePort));
                add_list(listBox_send_list, "寻机广播: " + to_hex(buf, 0, buf.Length));
            }
            catch (Exception ex)
            {
                add_list(listBox_recvList, "寻机广播失败: " + ex.Message);
            }
            lock (tcp_list)
            {
                foreach (TCP_connect_INFO tci in tcp_list)
                {
                    tci.answer_flag = ANSWER_FLAG_MAP.ANSWER_FOUND_WIFI_0X2D;
                    if (tcp_send(tci, buf))
                        add_list(listBox_send_list, "寻机 " + tci.tag + ": " + to_hex(buf, 0, buf.Length));
                }
            }
            // Stopping before starting restarts the collection window that timer_GB_Tick ends.
            timer_GB.Stop();
            timer_GB.Start();
        }

        private void timer_GB_Tick(object sender, EventArgs e)
        {
            // One-shot: each device is compared with all others, and an IP or network ID shared
            // with any other reply is flagged on every device involved.
            timer_GB.Stop();
            foreach (FIND_DEVICE_DATA fd in found_list)
            {
                fd.is_repeat_ip_flag = found_list.FindAll(x => x.device_ip == fd.device_ip).Count > 1;
                fd.is_repeat_pid_flag = found_list.FindAll(x => x.net_id == fd.net_id).Count > 1;
                if (fd.is_repeat_ip_flag || fd.is_repeat_pid_flag)
                    add_list(listBox_recvList, "注意: " + fd.device_ip + " " + fd.net_id + (fd.is_repeat_ip_flag ? " IP重复" : "") + (fd.is_repeat_pid_flag ? " 网络ID重复" : ""));
            }
            add_list(listBox_recvList, "寻机结束，找到设备 " + found_list.Count + " 台");
        }

        void proto_udp_callback(IAsyncResult ar)
        {
            // Runs on a pool thread; the frame is handed to the UI thread, where found_list and
            // cur_reply are used, and is parsed after the 10-byte prefix.
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            byte[] buf = udp_end_receive(ar, proto_udp_callback, ref ep);
            if (buf != null)
                BeginInvoke(new MethodInvoker(() => frame_arrived(buf, protocol_single_cmd.PREFIX_LEN, ep, null)));
        }

        void tcp_frame_arrived(TCP_connect_INFO tci, byte[] buf)
        {
            // Only buffers longer than the prefix whose first frame byte is the reply head are
            // forwarded; others are dropped.
            if (buf.Length > protocol_single_cmd.PREFIX_LEN && buf[protocol_single_cmd.PREFIX_LEN] == LedCommunicationConst.ProtocolReceiveHead)
                BeginInvoke(new MethodInvoker(() => frame_arrived(buf, protocol_single_cmd.PREFIX_LEN, null, tci)));
        }

        //协议层收到一帧应答: 寻机应答加入设备列表, 其它交给当前请求
        void frame_arrived(byte[] buf, int offset, IPEndPoint ep, TCP_connect_INFO tci)
        {
            add_list(listBox_recvList, (ep != null ? ep.ToString() : tci != null ? tci.tag : "串口") + ": " + to_hex(buf, 0, buf.Length));
            byte cmd; int frame; byte[] data; ushort status;
            bool ok = protocol_single_cmd.Check_Pack(buf, offset, out cmd, out frame, out data, out status);
            // A discovery reply needs a passing check, the discovery command and at least 69 data
            // bytes, since the product ID is read from bytes 36 to 67 and the password flag from
            // byte 68.
            if (ok && cmd == (byte)LedCmdType.Ctrl_Find_Device && data.Length >= 69)
            {
                // Offset 0 comes only from the serial path, which has no prefix.
                if (offset == 0)
                {
                    add_com_device(data);
                    return;
                }
                LedHeartbeat hb = LedHeartbeat.Parse(data);
                FIND_DEVICE_DATA fd = new FIND_DEVICE_DATA();
                // The MAC is taken from the first six bytes of the reply's own prefix.
                fd.device_mac = to_hex(buf, 0, 6).Replace(" ", "");
                fd.net_id = hb.NetworkID;
                fd.product_id = System.Text.Encoding.ASCII.GetString(data, 36, 32).TrimEnd('\0');
                fd.is_device_using_pwd = data[68] != 0;
                fd.tci_ptr = tci;
                fd.dnm = tci != null ? DEV_NET_MODE.TCP : DEV_NET_MODE.UDP;
                fd.is_found_by_udp = tci == null;
                fd.device_ip = ep != null ? ep.Address.ToString() : tci.remote_ip;
                fd.device_port = ep != null ? (ushort)ep.Port : tci.remote_port;
                found_list.Add(fd);
                list_dev(fd, fd.device_ip + " " + fd.product_id + " " + fd.net_id + (fd.tci_ptr != null ? " TCP" : "") + (fd.is_device_using_pwd ? " 有密码" : ""));
                return;
            }
            // Any other frame, including one that failed the check, is kept for wait_reply, which
            // checks it again and reports a CRC error if it fails.
            if (cur_reply == null)
            {
                cur_reply = buf;
                cur_reply_offset = offset;
            }
        }

        void list_dev(object dev, string text)
        {
            dev_items.Add(dev);
            ListBox_dev.Items.Add(text);
        }

        //把选中的设备做成请求的DEVICE_INFO; 未选设备时返回null
        DEVICE_INFO selected_device(out string product_id, out TCP_connect_INFO tci)
        {
            product_id = null;
            tci = null;
            int sel = ListBox_dev.SelectedIndex;
            if (sel < 0 || sel >= dev_items.Count)
                return null;
            DEVICE_INFO di = new DEVICE_INFO();
            // The password is read from the text box at request time, and the protocol version is
            // always the local ProtocolVersion.
            di.password = textBox_pwd.Text;
            di.firmware_comm_ver = LedCommunicationConst.ProtocolVersion;
            FIND_DEVICE_DATA fd = dev_items[sel] as FIND_DEVICE_DATA;
            if (fd != null)
            {
                di.cur_use_net_mode = (byte)fd.dnm;
                di.MAC = fd.device_mac;
                di.ip = fd.device_ip;
                di.port = fd.device_port;
                product_id = fd.product_id;
                tci = fd.tci_ptr;
            }
            else
            {
                // Anything not a network device is a serial device, as list_dev receives only
                // these two types.
                COMPORT_FIND_DEVICE_DATA cd = (COMPORT_FIND_DEVICE_DATA)dev_items[sel];
                di.cur_use_net_mode = (byte)DEV_NET_MODE.COMPORT;
                di.comport_name = cd.comport_name;
                di.BT = cd.BT;
                product_id = cd.product_id;
            }
            return di;
        }

        //模拟编辑器的请求: 加入rs_link并开始处理
        bool add_request(LedCmdType cmd, object data)
        {
            string pid;
            TCP_connect_INFO tci;
            DEVICE_INFO di = selected_device(out pid, out tci);
            if (di == null)
            {
                MessageBox.Show("请先在设备列表中选择设备(先寻机)");
                return false;
            }
            WAIT_SEND_RECV_STRUCT wsrs = new WAIT_SEND_RECV_STRUCT();
            wsrs.di_ptr = di;
            wsrs.product_id = pid;
            wsrs.cmd_id = (ushort)cmd;
            wsrs.send_data_struct_obj_ptr = data;
            wsrs.cmd_order = ++cmd_order_jsq;
            wsrs.cmd_time_seconds = REPLY_TIMEOUT_TICKS / 5;
            wsrs.tci_ptr = tci;
            wsrs.cur_st = CUR_DO_STATE.ST_NEW;
            // Locked because ipc_request_arrived also appends to rs_link.
            lock (rs_link)
            {
                rs_link.AddLast(wsrs);
            }
            Start_do_wait_link();
            return true;
        }

        private void button_0x17_Click(object sender, EventArgs e)
        {
            add_request(LedCmdType.Read_Device_Parameter, null);
        }

        private void button_set_Click(object sender, EventArgs e)
        {
            string pid;
            TCP_connect_INFO tci;
            DEVICE_INFO di = selected_device(out pid, out tci);
            if (di == null)
            {
                MessageBox.Show("请先在设备列表中选择设备(先寻机)");
                return;
            }
            IPAddress ip;
            // A device whose IP does not parse, such as a serial device with no IP, gets four zero
            // bytes.
            byte[] dev_ip = IPAddress.TryParse(di.ip ?? "", out ip) ? ip.GetAddressBytes() : new byte[4];
            byte[] local = IPAddress.Parse(comboBox_dest_ip.Items[comboBox_dest_ip.Items.Count - 1].ToString()).GetAddressBytes();
            int port = LedCommunicationConst.UDPListenPort;
            byte[] baud = BitConverter.GetBytes(115200);
            // Each row holds the pending-command ID, the command and its payload; the server
            // payload is four IP bytes, then the port low byte and high byte.
            var set_list = new object[,]
            {
                { PROTOCOL_CMD_ID.Set_com_speed, LedCmdType.Ctrl_BaudRate, baud },
                { PROTOCOL_CMD_ID.Set_fixd_ip, LedCmdType.Ctrl_IP_Address, dev_ip },
                { PROTOCOL_CMD_ID.Set_server_ip, LedCmdType.Ctrl_Server_Parameter, new byte[] { local[0], local[1], local[2], local[3], (byte)port, (byte)(port >> 8) } },
                { PROTOCOL_CMD_ID.Set_work_mode, LedCmdType.Ctrl_Server_Mode, new byte[] { 1 } },
            };
            for (int i = 0; i < set_list.GetLength(0); i++)
            {
                if (!add_request((LedCmdType)set_list[i, 1], set_list[i, 2]))
                    return;
                // Each queued setting also gets a pending entry that finish_request marks done
                // when a request for the same product ID succeeds, or that
                // timer_do_pending_cmd_Tick drops after 10 seconds.
                PENDING_CMD_CLASS pc = new PENDING_CMD_CLASS();
                pc.cmd_id = (PROTOCOL_CMD_ID)set_list[i, 0];
                pc.dev_net_id = pid;
                // Serial devices are identified by port name.
                pc.dev_ip = di.ip ?? di.comport_name;
                pc.device_udp_port = di.port;
                pc.time_out_seconds = 10;
                pc.send_time = DateTime.Now;
                pending_list.Add(pc);
            }
        }

        private void button_pwd_Click(object sender, EventArgs e)
        {
            // Only the new password must be non-empty; the current one may be empty.
            if (textBox_new_pwd.Text == "")
            {
                MessageBox.Show("请输入新密码");
                return;
            }
            LedModel.Password.LedUserPassword pwd = new LedModel.Password.LedUserPassword();
            pwd.SourcePassword = textBox_pwd.Text;
            pwd.DestinationPassword = textBox_new_pwd.Text;
            add_request(LedCmdType.Ctrl_User_Password, pwd);
        }

        private void button_file_Click(object sender, EventArgs e)
        {
            if (textBox_filename.Text.Trim() == "" || !File.Exists(textBox_filename.Text.Trim()))
            {
                MessageBox.Show("请输入存在的文件名");
                return;
            }
            // The whole file is read into memory as one payload; the filename on the queue's last
            // entry makes each acknowledged frame log progress.
            if (add_request(LedCmdType.Send_Display_Data, File.ReadAllBytes(textBox_filename.Text.Trim())) && rs_link.Last != null)
                rs_link.Last.Value.filename = textBox_filename.Text.Trim();
        }

        byte[] cur_frame(WAIT_SEND_RECV_STRUCT wsrs)
        {
            // A single-frame request uses send_buf; otherwise sub_order indexes send_buf_list.
            return wsrs.send_buf ?? wsrs.send_buf_list[wsrs.sub_order];
        }

        int frame_count(WAIT_SEND_RECV_STRUCT wsrs)
        {
            return wsrs.send_buf != null ? 1 : wsrs.send_buf_list.Count;
        }

        bool send_to_device(WAIT_SEND_RECV_STRUCT wsrs, byte[] buf)
        {
            // Clearing the reply slot and wait counter first means a stale frame cannot answer
            // this send.
            cur_reply = null;
            wsrs.timeout_jsq = 0;
            add_list(listBox_send_list, wsrs.product_id + " 命令0x" + wsrs.cmd_id.ToString("X2") + ": " + to_hex(buf, 0, buf.Length));
            // Any mode other than TCP or serial goes over UDP to the device's IP and port; a parse
            // or socket exception there becomes false.
            switch ((DEV_NET_MODE)wsrs.spec_use_net_mode)
            {
                case DEV_NET_MODE.TCP:
                    return tcp_send(wsrs.tci_ptr, buf);
                case DEV_NET_MODE.COMPORT:
                    return rs232_obj.Send(buf);
                default:
                    try
                    {
                        open_proto_udp();
                        proto_udp.Send(buf, buf.Length, new IPEndPoint(IPAddress.Parse(wsrs.di_ptr.ip), wsrs.di_ptr.port));
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
            }
        }

        void set_error(WAIT_SEND_RECV_STRUCT wsrs, string msg, RETURN_RESULT_STATE r)
        {
            // The request stays queued; the next do_one_state pass in the same tick sees ST_ERROR
            // and calls finish_request.
            wsrs.is_have_error_flag = true;
            wsrs.er_message = msg;
            wsrs.result = r;
            wsrs.cur_st = CUR_DO_STATE.ST_ERROR;
        }

        //等待应答; 收到正确应答时返回true
        bool wait_reply(WAIT_SEND_RECV_STRUCT wsrs, byte[] resend)
        {
            // Without a reply each call counts one tick; on the fifteenth the wait expires and
            // either the request fails or resend goes out again, which resets timeout_jsq.
            if (cur_reply == null)
            {
                if (++wsrs.timeout_jsq < REPLY_TIMEOUT_TICKS)
                    return false;
                if (++wsrs.failed_jsq >= MAX_RESEND)
                {
                    wsrs.is_wait_respone_time_out_flag = true;
                    set_error(wsrs, "等待设备应答超时", RETURN_RESULT_STATE.TIMEOUT);
                }
                else if (!send_to_device(wsrs, resend))
                    set_error(wsrs, "发送失败", RETURN_RESULT_STATE.FAILED);
                return false;
            }
            byte cmd; int frame; byte[] data; ushort status;
            byte[] reply = cur_reply;
            cur_reply = null;
            // The offset recorded on arrival is used, so network replies are checked after their
            // prefix.
            if (!protocol_single_cmd.Check_Pack(reply, cur_reply_offset, out cmd, out frame, out data, out status))
            {
                set_error(wsrs, "应答帧校验错误(CRC)", RETURN_RESULT_STATE.FAILED);
                return false;
            }
            // Both OK codes count as success; any other status ends the request with the status
            // name in the message.
            if (status != (ushort)LedCSW.OK && status != (ushort)LedCSW.OK2)
            {
                set_error(wsrs, "设备返回错误: " + (LedCSW)status, RETURN_RESULT_STATE.FAILED);
                return false;
            }
            // Resetting the resend count gives each frame of a multi-frame request its own full
            // allowance.
            wsrs.failed_jsq = 0;
            wsrs.recv_buf = data;
            return true;
        }

        //按CUR_DO_STATE推进rs_link中的第一个请求
        private void timer_do_wait_RS_linkedList_Tick(object sender, EventArgs e)
        {
            WAIT_SEND_RECV_STRUCT wsrs;
            lock (rs_link)
            {
                // The timer stops itself when the queue is empty.
                if (rs_link.First == null)
                {
                    timer_do_wait_RS_linkedList.Stop();
                    return;
                }
                wsrs = rs_link.First.Value;
            }
            CUR_DO_STATE st;
            // Steps repeat until a pass leaves the state unchanged, so non-waiting transitions
            // chain in one tick: after the last reply, ST_SENDED, ST_WAIT_RESPONEED, ST_UNPACKED
            // and ST_OVER all run in that tick. finish_request leaves the state as is, which ends
            // the loop.
            do
            {
                st = wsrs.cur_st;
                do_one_state(wsrs);
            } while (st != wsrs.cur_st);
        }

        void do_one_state(WAIT_SEND_RECV_STRUCT wsrs)
        {
            switch (wsrs.cur_st)
            {
                case CUR_DO_STATE.ST_PACKED:
                    // A serial request stops any port probe and opens its own port at the device's
                    // baud rate; finish_request closes it.
                    if (wsrs.spec_use_net_mode == (byte)DEV_NET_MODE.COMPORT)
                    {
                        stop_com_find();
                        rs232_obj = new RS232_obj_class();
                        rs232_obj.set_callback_formptr(this, rs232_recv_callback);
                        if (rs232_obj.Open(wsrs.di_ptr.comport_name, wsrs.di_ptr.BT.ToString()))
                            wsrs.cur_st = CUR_DO_STATE.ST_CONNECTED;
                        else
                            set_error(wsrs, "打开串口失败: " + wsrs.di_ptr.comport_name, RETURN_RESULT_STATE.FAILED);
                    }
                    else if (wsrs.spec_use_net_mode == (byte)DEV_NET_MODE.TCP)
                    {
                        // The discovery TCP connection is reused unless missing or dead; a new one
                        // is connected synchronously on the UI thread.
                        if (wsrs.tci_ptr == null || wsrs.tci_ptr.is_died)
                        {
                            TcpClient tc = new TcpClient();
                            try
                            {
                                tc.Connect(wsrs.di_ptr.ip, wsrs.di_ptr.port);
                                wsrs.tci_ptr = add_tcp(tc, false);
                            }
                            catch (Exception ex)
                            {
                                tc.Close();
                                set_error(wsrs, "TCP连接失败: " + ex.Message, RETURN_RESULT_STATE.FAILED);
                                break;
                            }
                        }
                        wsrs.cur_st = CUR_DO_STATE.ST_CONNECTED;
                    }
                    else if (wsrs.udp_connect_buf == null)
                        wsrs.cur_st = CUR_DO_STATE.ST_CONNECTED;        //同一cmd_order重用封包时没有连接包
                    else if (wsrs.udpclient_pro_address_index == 0)
                    {
                        // Marks the connect packet as sent; later passes wait for its reply,
                        // resending the connect packet on timeout.
                        wsrs.udpclient_pro_address_index = 1;       //UDP先发连接包
                        if (!send_to_device(wsrs, wsrs.udp_connect_buf))
                            set_error(wsrs, "UDP发送失败", RETURN_RESULT_STATE.FAILED);
                    }
                    else if (wait_reply(wsrs, wsrs.udp_connect_buf))
                        wsrs.cur_st = CUR_DO_STATE.ST_CONNECTED;
                    break;
                case CUR_DO_STATE.ST_CONNECTED:
                    if (send_to_device(wsrs, cur_frame(wsrs)))
                        wsrs.cur_st = CUR_DO_STATE.ST_SENDING;
                    else
                        set_error(wsrs, "发送失败", RETURN_RESULT_STATE.FAILED);
                    break;
                case CUR_DO_STATE.ST_SENDING:
                    if (wait_reply(wsrs, cur_frame(wsrs)))
                    {
                        // The acknowledged payload is the frame length minus prefix, header and
                        // five trailing bytes; a 1050-byte UDP frame with an 11-byte header adds
                        // 1050 - 10 - 11 - 5 = 1024.
                        wsrs.prev_pos += cur_frame(wsrs).Length - (wsrs.spec_use_net_mode == (byte)DEV_NET_MODE.COMPORT ? 0 : protocol_single_cmd.PREFIX_LEN) - protocol_single_cmd.Head_Len(wsrs.di_ptr.firmware_comm_ver) - 5;
                        wsrs.sub_recv_order = ++wsrs.sub_order;
                        if (wsrs.filename != null)
                            add_list(listBox_recvList, "文件 " + wsrs.filename + " 已发送 " + wsrs.prev_pos + " 字节");
                        // With frames left, the state returns to ST_CONNECTED and the next frame
                        // is sent in the same tick.
                        wsrs.cur_st = wsrs.sub_order < frame_count(wsrs) ? CUR_DO_STATE.ST_CONNECTED : CUR_DO_STATE.ST_SENDED;
                    }
                    break;
                case CUR_DO_STATE.ST_SENDED:
                    wsrs.cur_st = CUR_DO_STATE.ST_WAIT_RESPONEED;
                    break;
                case CUR_DO_STATE.ST_WAIT_RESPONEED:
                    // recv_buf holds the last acknowledged reply's data; read-parameter replies of
                    // at least 36 bytes become a LedHeartbeat, anything else stays raw bytes.
                    if (wsrs.cmd_id == (ushort)LedCmdType.Read_Device_Parameter && wsrs.recv_buf.Length >= 36)
                        wsrs.recv_data_struct_obj_ptr = LedHeartbeat.Parse(wsrs.recv_buf);
                    else
                        wsrs.recv_data_struct_obj_ptr = wsrs.recv_buf;
                    wsrs.cur_st = CUR_DO_STATE.ST_UNPACKED;
                    break;
                case CUR_DO_STATE.ST_UNPACKED:
                    wsrs.result = RETURN_RESULT_STATE.SUCCESS;
                    wsrs.cur_st = CUR_DO_STATE.ST_OVER;
                    break;
                case CUR_DO_STATE.ST_OVER:
                case CUR_DO_STATE.ST_ERROR:
                    finish_request(wsrs);
                    break;
            }
        }

        //请求结束: 显示结果, IPC请求把结果发回编辑器
        void finish_request(WAIT_SEND_RECV_STRUCT wsrs)
        {
            lock (rs_link)
            {
                rs_link.Remove(wsrs);
            }
            // Only a serial request holds rs232_obj at this point, so it is closed and released.
            if (wsrs.spec_use_net_mode == (byte)DEV_NET_MODE.COMPORT && rs232_obj != null)
            {
                rs232_obj.Close();
                rs232_obj = null;
            }
            string s = wsrs.product_id + " 命令0x" + wsrs.cmd_id.ToString("X2") + (wsrs.cur_st == CUR_DO_STATE.ST_OVER ? " 完成" : " 失败: " + wsrs.er_message);
            LedHeartbeat hb = wsrs.recv_data_struct_obj_ptr as LedHeartbeat;
            if (hb != null)
                s += " 网络ID " + hb.NetworkID + " 开关屏 " + hb.OnOffState + " 信号 " + hb.SignalStrength + " 节目 " + hb.PlayingItemNo;
            add_list(listBox_recvList, s);
            // Only the first live pending entry for the same product ID is marked, and only on
            // success.
            foreach (PENDING_CMD_CLASS pc in pending_list)
            {
                if (!pc.is_died && pc.dev_net_id == wsrs.product_id && wsrs.cur_st == CUR_DO_STATE.ST_OVER)
                {
                    pc.is_died = true;
                    break;
                }
            }
            // Remove returns true only for requests that came through IPC, so button requests are
            // not sent back.
            if (ipc_requests.Remove(wsrs))
            {
                // An error that set no result is reported as FAILED.
                if (wsrs.cur_st == CUR_DO_STATE.ST_ERROR && wsrs.result == RETURN_RESULT_STATE.NONE)
                    wsrs.result = RETURN_RESULT_STATE.FAILED;
                // The local TCP connection object is not sent back with the result.
                wsrs.tci_ptr = null;
                try
                {
                    IPCSend.SendObject(wsrs);
                }
                catch (Exception ex)
                {
                    add_list(listBox_recvList, "结果发回编辑器失败: " + ex.Message);
                }
            }
        }

        private void timer_do_pending_cmd_Tick(object sender, EventArgs e)
        {
            foreach (PENDING_CMD_CLASS pc in pending_list)
            {
                // Entries older than their timeout are logged once and then removed.
                if (!pc.is_died && (DateTime.Now - pc.send_time).TotalSeconds > pc.time_out_seconds)
                {
                    pc.is_died = true;
                    add_list(listBox_recvList, "挂起命令超时: " + pc.cmd_id + " 设备 " + pc.dev_net_id + " " + pc.dev_ip);
                }
            }
            pending_list.RemoveAll(x => x.is_died);
            List<TCP_connect_INFO> died = new List<TCP_connect_INFO>();
            lock (tcp_list)
            {
                foreach (TCP_connect_INFO tci in tcp_list)
                {
                    // Connections marked dead or with more than three send errors are closed and
                    // removed under the lock; logging follows after it is released.
                    if (tci.is_died || tci.send_ERROR_JSQ > 3)
                        died.Add(tci);
                }
                foreach (TCP_connect_INFO tci in died)
                {
                    tcp_list.Remove(tci);
                    tci.cur_tcp.Close();
                    if (cur_tci == tci)
                        cur_tci = null;
                }
            }
            foreach (TCP_connect_INFO tci in died)
                add_list(listBox_recvList, "TCP连接掉线: " + tci.tag);
            if (died.Count > 0)
                refresh_connect_list();
        }

        //串口收到完整帧(或错误帧)
        void rs232_recv_callback(string comport, string bt, byte[] buf, bool is_er_pack_flag)
        {
            // Frames the serial layer flags as bad are only logged.
            if (is_er_pack_flag)
            {
                add_list(listBox_recvList, comport + "@" + bt + ": 错误帧");
                return;
            }
            // Serial frames carry no prefix, hence offset 0.
            frame_arrived(buf, 0, null, null);
        }

        void add_com_device(byte[] data)
        {
            COM_MSG_DATA md = cur_com_msg;
            // With no probe running, cur_com_msg is null and the reply is ignored.
            if (md == null)
                return;
            COMPORT_FIND_DEVICE_DATA cd = new COMPORT_FIND_DEVICE_DATA();
            cd.comport_name = md.cur_comport;
            cd.BT = md.cur_BT;
            cd.product_id = System.Text.Encoding.ASCII.GetString(data, 36, 32).TrimEnd('\0');
            com_found_list.Add(cd);
            list_dev(cd, cd.comport_name + "@" + cd.BT + " " + cd.product_id);
            // Wakes com_find, which waits up to 800 ms for this port's answer.
            md.ARE.Set();
        }

        private void button_comRS232_find_device_Click(object sender, EventArgs e)
        {
            // Only one probe runs at a time.
            if (com_find_thread != null)
                return;
            com_found_list.Clear();
            // Removed back to front so remaining indices stay valid in both lists.
            for (int i = dev_items.Count - 1; i >= 0; i--)     //新的串口寻机替换上次找到的串口设备
                if (dev_items[i] is COMPORT_FIND_DEVICE_DATA)
                {
                    dev_items.RemoveAt(i);
                    ListBox_dev.Items.RemoveAt(i);
                }
            string[] ports = SerialPort.GetPortNames();
            add_list(listBox_send_list, "串口寻机: " + string.Join(" ", ports));
            // Serial frames are built without the prefix.
            byte[] buf = pack_one(LedCmdType.Ctrl_Find_Device, null, false, null, null);
            com_find_thread = new Thread(() => com_find(ports, buf)) { IsBackground = true };
            com_find_thread.Start();
        }

        void com_find(string[] ports, byte[] buf)
        {
            RS232_obj_class rs = new RS232_obj_class();
            rs.set_callback_formptr(this, rs232_recv_callback);
            // The probe's port becomes rs232_obj only if no request holds one, so replies reach
            // the callback.
            if (rs232_obj == null)
                rs232_obj = rs;             //串口请求进行中时不替换它的串口
            foreach (string port in ports)
            {
                foreach (int bt in COM_BAUD_LIST)
                {
                    COM_MSG_DATA md = new COM_MSG_DATA { cur_comport = port, cur_BT = bt, sendbuf = buf, ARE = new AutoResetEvent(false) };
                    cur_com_msg = md;
                    // After a stop the inner loop breaks at once for each remaining port, so no
                    // more ports are opened.
                    if (com_find_thread == null)
                        break;
                    // A port that cannot be opened is skipped with its remaining baud rates.
                    if (!rs.Open(port, bt.ToString()))
                    {
                        md.open_state = 2;
                        break;                          //此串口打不开
                    }
                    add_list(listBox_send_list, port + "@" + bt + ": " + to_hex(buf, 0, buf.Length));
                    // A send failure or no answer within 800 ms moves on to the next baud rate;
                    // the port is closed either way.
                    bool found = rs.Send(buf) && md.ARE.WaitOne(800);
                    rs.Close();
                    if (found)
                        break;
                }
            }
            cur_com_msg = null;
            // Releases rs232_obj only if it is still the probe's port.
            if (rs232_obj == rs)
                rs232_obj = null;           //寻机的串口已关闭，下次寻机或请求再设
            // A null thread reference here means stop_com_find interrupted the probe.
            bool is_stopped = com_find_thread == null;
            com_find_thread = null;
            add_list(listBox_recvList, is_stopped ? "串口寻机已结束" : "串口寻机完成，找到设备 " + com_found_list.Count + " 台");
        }

        void stop_com_find()
        {
            // Clears the flag, waits up to 2 seconds for the probe to end, then closes whatever
            // port rs232_obj holds.
            Thread t = com_find_thread;
            com_find_thread = null;
            if (t != null)
                t.Join(2000);
            if (rs232_obj != null)
                rs232_obj.Close();
        }

        private void button_end_com232_Click(object sender, EventArgs e)
        {
            stop_com_find();
        }
    }
}
