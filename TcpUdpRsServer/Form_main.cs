/*
 * Start_do_wait_link turns newly queued device commands into wire packets. It starts
 * timer_do_wait_RS_linkedList, then, under a lock on the shared rs_link list, walks from the tail
 * backward over the run of entries still in ST_NEW. Each entry is checked, packed through
 * protocol_single_cmd, and marked ST_PACKED or ST_ERROR. The fields prev_cmd_order, prev_byteArray
 * and prev_byteArray_list cache the last packing, so an entry with the same cmd_order reuses those
 * packets with only the MAC/password prefix rewritten. For serial-port or Bluetooth devices,
 * del_pack_head strips that prefix after packing and caching.
 */
#define DEF_SUPPORT_USE_USB
#define DEF_SUPPORT_USE_IPC

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Threading;
using System.Runtime.InteropServices;   //CopyMemory（即内存拷贝）
using com_RS232;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security;
using HelloRemoting;
using LedCommunication;

namespace TcpUdpRsServer
{ 
    public partial class Form_main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds what is known about one found device: its address, port and MAC, its IDs,
        /// duplicate-IP and duplicate-PID flags, its connection info, and whether it was seen over
        /// UDP, over a COM port, or both.
        /// </summary>
        public class FIND_DEVICE_DATA
        {
            public string device_ip;
            public UInt16 device_port;
            public string device_mac;
            public bool is_0x17_send;//设备是否接收到刷新信息
            public bool is_0x17_recv;//设备是否有确认应答
            public string product_id;
            public string net_id;
            public bool is_repeat_ip_flag;
            public bool is_repeat_pid_flag;
            public bool is_device_using_pwd;
            public TCP_connect_INFO tci_ptr;
            public DEV_NET_MODE dnm;
            public bool is_found_by_udp;
            public bool is_found_by_com;
        }

        public class NetRecvInfo
        {//收到一个完整的帧后会被赋值
            public byte[] recv_buffer;                                      //IN OUT    数据缓冲区
            public int rorder;                                              //IN        此次的顺序号
            public string protocol;                                         //IN        此次的协议
            public string remote_ip;                                        //IN        远程地址
            public UInt16 remote_port;                                      //IN        远程端口
            public TCP_connect_INFO tci_ptr;
            public string locale_ip;
            public UInt16 locale_port;
            public string comport_name;
            public int BT;
        }
        public class COMPORT_FIND_DEVICE_DATA
        {
            public string comport_name;
            public int BT;
            public string product_id;
        }
        public class COM_MSG_DATA
        {
            //IN
            public string cur_comport;      //IN   the com port
            public int cur_BT;              //IN   the com's baud
            public byte[] sendbuf;             //IN   
            public List<byte[]> sendbuf_list;
            public AutoResetEvent ARE;      //IN   开始发送前发信号
            public int sub_order;           //IN   序号
            public int sub_recv_order;      //IN   序号

            //OUT
            public int timeout_jsq;         //OUT
            public byte open_state;         //OUT  打开串口状态：	0代表打开串口成功，1代表串口设置失败，2代表打开串口失败，3代表串口无效
            public string msg;              // OUT

            public bool is_global_rq_exit; //IN
        }

        /// <summary>
        /// Start_do_wait_link moves an entry only from ST_NEW to ST_PACKED or ST_ERROR. It stops
        /// scanning at the first entry in any other state.
        /// </summary>
        public enum CUR_DO_STATE
        {
            ST_ERROR,
            ST_NEW,
            ST_PACKED,
            ST_CONNECTED,
            ST_SENDING,
            ST_SENDED,
            ST_WAIT_RESPONEED,
            ST_UNPACKED,
            ST_OVER,
        }
        
        public enum ANSWER_FLAG_MAP
        {
            ANSWER_HEART_0X17,
            ANSWER_FOUND_0X17,
            ANSWER_FOUND_WIFI_0X2D,
            ANSWER_ADD_0X17,
            ANSWER_UPDATE_STATE,
            ANSWER_WAIT_LINK,               //未用
        }

        public enum PROTOCOL_CMD_ID
        {
            Find_device,                //设备寻机
            Set_key,                    //设置通讯密码
            Set_com_speed,              //设置通讯速率
            Set_fixd_ip,                //设置设备IP
            Set_server_ip,              //设置服务器IP
            Set_work_mode,              //用宽带方式上传数据
            Set_mac,                    //设备WIFI的MAC设置
            Send_file,                  //设备发送文件
        }

        private class ip_attack_DATA 
        {
            public int counts;
            public string remote_ip;
            public DateTime date;
        }
        public class TCP_connect_INFO 
        {
            public ANSWER_FLAG_MAP answer_flag;         //是什么状态
            public string tag;                          //句柄标签
            public string remote_ip;                    //远端IP
            public ushort remote_port;                  //远端端口
            public int key_id;                          //关键值
            public TcpClient cur_tcp;                   //TCPCLient引用
            public uint send_ERROR_JSQ;                 //TCP连接错误记数器(指发送失败的计数)
            public uint last_send_state;                //上次TCP连接错误数
            public bool is_can_kill;                    //是否可以杀死回调线程
            public bool is_died;                        //是否可以关闭TCP对象
            public bool is_already_connect;             //是否
            public bool I_is_server;                    //是否本机就是服务器
            public int last_recv_len;                   //上次接收数据的长度
            public byte[] recv_buf;                     //接收数据的缓存
            public long total_recv_bytes;       //统计量,收到了多少个字节
            public long total_recv_packs;       //统计量,收到了多少个包
            public long total_send_packs;       //统计量,发送了多少个包
            public long total_send_bytes;       //统计量,发送了多少个字节
            public DateTime connect_ok_time;            //连接建立时间
            /// <summary>
            /// first_Heartbeat_delay
            /// </summary>
            public int ck_first_Heartbeat_delay = 0;  //连接成功后第一个心跳间隔      
        }
        public class PENDING_CMD_CLASS 
        {
            public PROTOCOL_CMD_ID cmd_id;
            public string dev_net_id;
            public string dev_ip;
            public int device_tcp_port;
            public int device_udp_port;
            public int time_out_seconds;
            public DateTime send_time;
            public bool is_died;
        }

        internal class UdpState
        {
            public UdpClient udpClient;
            public IPEndPoint ipEndPoint;
            public IPEndPoint LocalPoint;
            public byte[] buffer;
            public int len;
            public SocketFlags sf;
        }
        
        /// <summary>
        /// One queued request with its inputs and results. On successful packing, send_buf holds
        /// the packet when there is a single one and send_buf_list holds them when there are
        /// several; both are first reset to null.
        /// </summary>
        [Serializable]
        public class WAIT_SEND_RECV_STRUCT
        {
            //input
            public DEVICE_INFO di_ptr;
            /// <summary>
            /// Overwritten during packing with di_ptr.cur_use_net_mode, so any earlier value is
            /// discarded.
            /// </summary>
            public byte spec_use_net_mode;
            public string product_id;
            public Int64 cmd_time_seconds;
            public UInt16 cmd_id;
            public string udp_spec_pwd;
            public string udp_spec_mac;
            /// <summary>
            /// When this equals the order of the entry packed just before it, the earlier packets
            /// are reused instead of calling Send_Pack again.
            /// </summary>
            public Int64 cmd_order;

            //output
            public bool is_have_error_flag;
            public bool is_wait_respone_time_out_flag; // 是否包等待应答超时
            public CUR_DO_STATE cur_st;
            public string er_message;
            public int failed_jsq;
            public int timeout_jsq; //when failed reach default value return timeout
            public object send_data_struct_obj_ptr;
            public string filename;
            public byte[] send_buf;
            public List<byte[]> send_buf_list;
            public int sub_order;
            public int sub_recv_order;

            public object recv_data_struct_obj_ptr;
            public byte[] recv_buf;
            /// <summary>
            /// Set only on the fresh-packing path, and only when packing the connect command yields
            /// exactly one packet. On the reuse path this field is left unchanged.
            /// </summary>
            public byte[] udp_connect_buf;
            public int udpclient_pro_address_index;
            public RETURN_RESULT_STATE result;
            /// <summary>
            /// TCP_connect_INFO is not marked Serializable and holds a TcpClient, so excluding it
            /// lets the rest of the structure serialize.
            /// </summary>
            [NonSerialized]
            public TCP_connect_INFO tci_ptr;
            public int prev_pos;
        }

        /// <summary>
        /// Cast to LedCmdType and packed with no data before every freshly packed command, giving
        /// the entry its udp_connect_buf.
        /// </summary>
        private const int UDP_CONNECT_PACK_CMD_ID = 0x11;   //UDP连接包所用的命令

        /// <summary>
        /// Packs every ST_NEW entry at the tail of rs_link. It rejects entries with no product ID,
        /// Read_Device_Parameter sent to COM or Bluetooth devices, and UPDATE_ASK. It then builds
        /// fresh packets or reuses cached ones, updates the cache, and strips the prefix for COM or
        /// Bluetooth.
        /// </summary>
        public void Start_do_wait_link()
        {
            // The timer is started before the lock is taken, so it runs even if no entry gets
            // packed.
            timer_do_wait_RS_linkedList.Start();
            LinkedListNode<WAIT_SEND_RECV_STRUCT> pnode;
            lock (rs_link)
            {
                // Walks from newest to oldest. Because of the break below, ST_NEW entries that sit
                // before an already handled one are never reached.
                pnode = rs_link.Last;
                while (pnode != null)
                {
                    WAIT_SEND_RECV_STRUCT wsrs = pnode.Value;
                    // The predecessor is saved first so that every continue path can step back
                    // without touching the node again.
                    LinkedListNode<WAIT_SEND_RECV_STRUCT> prev = pnode.Previous;

                    if (wsrs.cur_st != CUR_DO_STATE.ST_NEW)
                        break;
                    // A null or empty product ID fails the entry before any packing, so the cache
                    // fields are left as they were.
                    if (wsrs.product_id == null || wsrs.product_id == "")
                    {
                        wsrs.cur_st = CUR_DO_STATE.ST_ERROR;
                        wsrs.er_message = "没有输入对应的产品ID";
                        pnode = prev;
                        continue;
                    }

                    //如果是串口或蓝牙设备时就返回错误标志
                    if ((wsrs.di_ptr.cur_use_net_mode == (byte)DEV_NET_MODE.COMPORT) || (wsrs.di_ptr.device_sflag == DEVICE_SPECIFY_FLAG.BLUETOOTH))
                    {
                        // Only this command is refused for serial or Bluetooth devices; other
                        // commands continue to packing.
                        if (wsrs.cmd_id == (ushort)LedModel.Enum.LedCmdType.Read_Device_Parameter)
                        {
                            wsrs.cur_st = CUR_DO_STATE.ST_ERROR;
                            wsrs.er_message = "串口设备或WIFI卡不支持此命令：" + wsrs.product_id;
                            pnode = prev;
                            continue;
                        }
                    }

                    // UPDATE_ASK is refused whatever the device's network mode.
                    if (wsrs.cmd_id == (ushort)Protocol_Dialog.UPDATE_ASK)
                    {
                        wsrs.cur_st = CUR_DO_STATE.ST_ERROR;
                        wsrs.er_message = "此命令不能用这条函数来调用，请用专用的寻机函数！";
                        pnode = prev;
                        continue;
                    }

                    wsrs.spec_use_net_mode = wsrs.di_ptr.cur_use_net_mode;

                    bool is_ok_pack_flag = false;
                    // Both outputs are cleared so that a buffer left from an earlier pass cannot
                    // be mistaken for this pass's result.
                    wsrs.send_buf_list = null;
                    wsrs.send_buf = null;

                    byte[] mac_pwd_pack_head = null;
                    IList<byte[]> pack_ret = null;

                    // For example, two consecutive entries both with cmd_order 7: the first calls
                    // Send_Pack, and the second copies the first's cached packets under its own
                    // device's MAC/password prefix.
                    if (wsrs.cmd_order != this.prev_cmd_order)
                    {
                        // The result is kept only if it is a single packet. The list is then
                        // cleared and nulled so the next Send_Pack result stands alone.
                        pack_ret = protocol_single_cmd.Send_Pack(wsrs.di_ptr.Rs485_Adr, 0, (LedModel.Enum.LedCmdType)UDP_CONNECT_PACK_CMD_ID, null, true, wsrs.di_ptr.MAC, wsrs.di_ptr.password, wsrs.di_ptr.firmware_comm_ver);
                        if (pack_ret != null)
                        {
                            if (pack_ret.Count == 1)
                            {
                                wsrs.udp_connect_buf = pack_ret[0];
                            }
                            pack_ret.Clear();
                            pack_ret = null;
                        }

                        // This is the real command with its data object. One packet sets send_buf
                        // and more than one sets send_buf_list; null or empty leaves
                        // is_ok_pack_flag false.
                        pack_ret = protocol_single_cmd.Send_Pack(wsrs.di_ptr.Rs485_Adr, 0, (LedModel.Enum.LedCmdType)wsrs.cmd_id, wsrs.send_data_struct_obj_ptr, true, wsrs.di_ptr.MAC, wsrs.di_ptr.password, wsrs.di_ptr.firmware_comm_ver);

                        if (pack_ret != null)
                        {
                            if (pack_ret.Count == 1)
                            {
                                wsrs.send_buf = pack_ret[0];
                                is_ok_pack_flag = true;
                            }
                            else if (pack_ret.Count > 1)
                            {
                                wsrs.send_buf_list = pack_ret as List<byte[]>;
                                is_ok_pack_flag = true;
                            }
                        }
                    }
                    else 
                    {
                        is_ok_pack_flag = true;
                        // The cached packet keeps its body but gets this device's prefix. With a
                        // prefix of P bytes and a cached packet of L bytes, the new buffer has L
                        // bytes: bytes 0 to P−1 come from the new prefix and bytes P to L−1 from
                        // the cache. This requires the new prefix to be as long as the one inside
                        // the cached packet.
                        mac_pwd_pack_head = protocol_single_cmd.MacandPassword_Prefix(wsrs.di_ptr.MAC, wsrs.di_ptr.password);
                        if (this.prev_byteArray != null)
                        {
                            //单包
                            wsrs.send_buf = new byte[this.prev_byteArray.Length];
                            Array.Copy(mac_pwd_pack_head, wsrs.send_buf, mac_pwd_pack_head.Length);
                            Array.Copy(this.prev_byteArray, mac_pwd_pack_head.Length, wsrs.send_buf, mac_pwd_pack_head.Length, this.prev_byteArray.Length - mac_pwd_pack_head.Length);
                        }
                        else if (this.prev_byteArray_list != null)
                        {
                            //列表包
                            wsrs.send_buf_list = new List<byte[]>();
                            // Each cached packet is copied into a fresh array, so the cached list
                            // and its arrays are not modified.
                            for (int nn = 0; nn < this.prev_byteArray_list.Count; nn++)
                            {
                                byte[] new_pack = new byte[this.prev_byteArray_list[nn].Length];
                                Array.Copy(mac_pwd_pack_head, new_pack, mac_pwd_pack_head.Length);
                                Array.Copy(this.prev_byteArray_list[nn], mac_pwd_pack_head.Length, new_pack, mac_pwd_pack_head.Length, this.prev_byteArray_list[nn].Length - mac_pwd_pack_head.Length);
                                wsrs.send_buf_list.Add(new_pack);
                            }
                        }
                        else
                        {
                            // Reuse with nothing cached fails. This happens when the previous
                            // entry's packing failed, so every following entry with the same order
                            // also fails.
                            is_ok_pack_flag = false;
                        }

                    }
                    
                    // The cache is updated before del_pack_head, so it keeps the prefixed packets.
                    // After a failure it holds nulls.
                    this.prev_cmd_order = wsrs.cmd_order;
                    this.prev_byteArray = wsrs.send_buf;
                    this.prev_byteArray_list = wsrs.send_buf_list;

                    if (is_ok_pack_flag)
                    {
                        if (wsrs.di_ptr.device_sflag == DEVICE_SPECIFY_FLAG.BLUETOOTH || wsrs.di_ptr.cur_use_net_mode == (byte)DEV_NET_MODE.COMPORT)
                        {
                            // Runs only after successful packing. The prefix is needed for the
                            // cache but not on serial or Bluetooth links.
                            del_pack_head(ref wsrs);  //如果是蓝牙或串口通讯则去掉
                        }
                        wsrs.cur_st = CUR_DO_STATE.ST_PACKED;
                    }
                    else
                    {
                        wsrs.is_have_error_flag = true;
                        wsrs.cur_st = CUR_DO_STATE.ST_ERROR;
                        wsrs.er_message = "数据按协议封包时发生错误: 对应函数：Send_Pack";
                    }

                    pnode = prev;
                }//end while
            }//end lock
        }

        /// <summary>
        /// Removes the first protocol_single_cmd.PREFIX_LEN bytes from send_buf, or from each
        /// packet in send_buf_list. A packet of N bytes becomes N − PREFIX_LEN bytes holding the
        /// source bytes PREFIX_LEN through N−1. New arrays are allocated, so the arrays held in
        /// prev_byteArray and prev_byteArray_list keep their prefix.
        /// </summary>
        private void del_pack_head(ref WAIT_SEND_RECV_STRUCT wsrs)
        {
            if (wsrs.send_buf != null)
            {
                // send_buf takes precedence. The list is handled only when send_buf is null, which
                // matches the packing code setting just one of the two.
                byte[] temp_pack = new byte[wsrs.send_buf.Length - protocol_single_cmd.PREFIX_LEN];
                Array.Copy(wsrs.send_buf, protocol_single_cmd.PREFIX_LEN, temp_pack, 0, wsrs.send_buf.Length - protocol_single_cmd.PREFIX_LEN);
                wsrs.send_buf = null;
                wsrs.send_buf = temp_pack;
            }
            else if (wsrs.send_buf_list != null)
            {
                wsrs.send_buf_list = new List<byte[]>(wsrs.send_buf_list);     //prev_byteArray_list 仍保留带前缀的封包
                for (int nn = 0; nn < wsrs.send_buf_list.Count; nn++)
                {
                    byte[] pack_one = wsrs.send_buf_list[nn];
                    byte[] temp_pack = new byte[pack_one.Length - protocol_single_cmd.PREFIX_LEN];
                    Array.Copy(pack_one, protocol_single_cmd.PREFIX_LEN, temp_pack, 0, pack_one.Length - protocol_single_cmd.PREFIX_LEN);
                    wsrs.send_buf_list[nn] = null;
                    wsrs.send_buf_list[nn] = temp_pack;
                }//end for
            }
        }

         /// <summary>
         /// Paired IPC channel names, one for receiving and one for sending. The _INTL pair below
         /// is the international variant. Being static, they are shared by every Form_main
         /// instance.
         /// </summary>
         static string ipc_recv_id = "IPC_MELVAVEX_20160605_A", ipc_send_id = "IPC_MELVAVEX_20160605_B";
         //for international
         static string ipc_recv_id_intl = "IPC_MELVAVEX_20160605_A_INTL", ipc_send_id_intl = "IPC_MELVAVEX_20160605_B_INTL";
         static HelloRemoting.Hello IPCRecv = null;  //for host
         static HelloRemoting.Hello IPCSend = null;                          //for client
    }
}
