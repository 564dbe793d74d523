namespace TcpUdpRsServer
{
    partial class Form_main
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TABALL = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.listBox_Send16History = new System.Windows.Forms.ListBox();
            this.listBox_Recv16History = new System.Windows.Forms.ListBox();
            this.listBox_RecvHistory = new System.Windows.Forms.ListBox();
            this.listBox_SendHistory = new System.Windows.Forms.ListBox();
            this.listBox_connect_list = new System.Windows.Forms.ListBox();
            this.comboBox_timer_send_type = new System.Windows.Forms.ComboBox();
            this.check_udp_recv = new System.Windows.Forms.CheckBox();
            this.comboBox_port = new System.Windows.Forms.ComboBox();
            this.comboBox_dest_ip = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox_repeat_num = new System.Windows.Forms.TextBox();
            this.textBox_time = new System.Windows.Forms.TextBox();
            this.textBox_Group_adr = new System.Windows.Forms.TextBox();
            this.sendbox16 = new System.Windows.Forms.TextBox();
            this.sendbox = new System.Windows.Forms.TextBox();
            this.button_TCP_LISTEN = new System.Windows.Forms.Button();
            this.button_CLOSE_TCP = new System.Windows.Forms.Button();
            this.button_TCP_CONNECT = new System.Windows.Forms.Button();
            this.button_tcp_send = new System.Windows.Forms.Button();
            this.button_udp_p2p_send = new System.Windows.Forms.Button();
            this.button_UDP_IGMP_SEND = new System.Windows.Forms.Button();
            this.button_udp_gb_send = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBox_time_udp = new System.Windows.Forms.CheckBox();
            this.checkBox_rq_aw = new System.Windows.Forms.CheckBox();
            this.check_udp_IGMP_recv = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.ListBox_dev = new System.Windows.Forms.ListBox();
            this.listBox_send_list = new System.Windows.Forms.ListBox();
            this.listBox_recvList = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox_new_pwd = new System.Windows.Forms.TextBox();
            this.textBox_pwd = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.textBox_filename = new System.Windows.Forms.TextBox();
            this.button_WR_KEY = new System.Windows.Forms.Button();
            this.button_file = new System.Windows.Forms.Button();
            this.button_0x17 = new System.Windows.Forms.Button();
            this.button_set = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.button_end_com232 = new System.Windows.Forms.Button();
            this.button_comRS232_find_device = new System.Windows.Forms.Button();
            this.button_find = new System.Windows.Forms.Button();
            this.timer_time_send = new System.Windows.Forms.Timer(this.components);
            this.timer_do_pending_cmd = new System.Windows.Forms.Timer(this.components);
            this.timer_attack_ck = new System.Windows.Forms.Timer(this.components);
            this.timer_do_wait_RS_linkedList = new System.Windows.Forms.Timer(this.components);
            this.timer_GB = new System.Windows.Forms.Timer(this.components);
            this.TABALL.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TABALL
            // 
            this.TABALL.Controls.Add(this.tabPage1);
            this.TABALL.Controls.Add(this.tabPage2);
            this.TABALL.ItemSize = new System.Drawing.Size(124, 25);
            this.TABALL.Location = new System.Drawing.Point(12, 12);
            this.TABALL.Name = "TABALL";
            this.TABALL.SelectedIndex = 0;
            this.TABALL.Size = new System.Drawing.Size(1273, 602);
            this.TABALL.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.listBox_Send16History);
            this.tabPage1.Controls.Add(this.listBox_Recv16History);
            this.tabPage1.Controls.Add(this.listBox_RecvHistory);
            this.tabPage1.Controls.Add(this.listBox_SendHistory);
            this.tabPage1.Controls.Add(this.listBox_connect_list);
            this.tabPage1.Controls.Add(this.comboBox_timer_send_type);
            this.tabPage1.Controls.Add(this.check_udp_recv);
            this.tabPage1.Controls.Add(this.comboBox_port);
            this.tabPage1.Controls.Add(this.comboBox_dest_ip);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.textBox_repeat_num);
            this.tabPage1.Controls.Add(this.textBox_time);
            this.tabPage1.Controls.Add(this.textBox_Group_adr);
            this.tabPage1.Controls.Add(this.sendbox16);
            this.tabPage1.Controls.Add(this.sendbox);
            this.tabPage1.Controls.Add(this.button_TCP_LISTEN);
            this.tabPage1.Controls.Add(this.button_CLOSE_TCP);
            this.tabPage1.Controls.Add(this.button_TCP_CONNECT);
            this.tabPage1.Controls.Add(this.button_tcp_send);
            this.tabPage1.Controls.Add(this.button_udp_p2p_send);
            this.tabPage1.Controls.Add(this.button_UDP_IGMP_SEND);
            this.tabPage1.Controls.Add(this.button_udp_gb_send);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.checkBox_time_udp);
            this.tabPage1.Controls.Add(this.checkBox_rq_aw);
            this.tabPage1.Controls.Add(this.check_udp_IGMP_recv);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Location = new System.Drawing.Point(4, 29);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1265, 569);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "     传输层     ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // listBox_Send16History
            // 
            this.listBox_Send16History.FormattingEnabled = true;
            this.listBox_Send16History.HorizontalScrollbar = true;
            this.listBox_Send16History.ItemHeight = 14;
            this.listBox_Send16History.Location = new System.Drawing.Point(84, 290);
            this.listBox_Send16History.Name = "listBox_Send16History";
            this.listBox_Send16History.ScrollAlwaysVisible = true;
            this.listBox_Send16History.Size = new System.Drawing.Size(639, 186);
            this.listBox_Send16History.TabIndex = 39;
            // 
            // listBox_Recv16History
            // 
            this.listBox_Recv16History.FormattingEnabled = true;
            this.listBox_Recv16History.HorizontalScrollbar = true;
            this.listBox_Recv16History.ItemHeight = 14;
            this.listBox_Recv16History.Location = new System.Drawing.Point(731, 290);
            this.listBox_Recv16History.Name = "listBox_Recv16History";
            this.listBox_Recv16History.ScrollAlwaysVisible = true;
            this.listBox_Recv16History.Size = new System.Drawing.Size(528, 186);
            this.listBox_Recv16History.TabIndex = 39;
            // 
            // listBox_RecvHistory
            // 
            this.listBox_RecvHistory.FormattingEnabled = true;
            this.listBox_RecvHistory.HorizontalScrollbar = true;
            this.listBox_RecvHistory.ItemHeight = 14;
            this.listBox_RecvHistory.Location = new System.Drawing.Point(731, 89);
            this.listBox_RecvHistory.Name = "listBox_RecvHistory";
            this.listBox_RecvHistory.ScrollAlwaysVisible = true;
            this.listBox_RecvHistory.Size = new System.Drawing.Size(528, 144);
            this.listBox_RecvHistory.TabIndex = 39;
            // 
            // listBox_SendHistory
            // 
            this.listBox_SendHistory.FormattingEnabled = true;
            this.listBox_SendHistory.HorizontalScrollbar = true;
            this.listBox_SendHistory.ItemHeight = 14;
            this.listBox_SendHistory.Location = new System.Drawing.Point(84, 89);
            this.listBox_SendHistory.Name = "listBox_SendHistory";
            this.listBox_SendHistory.ScrollAlwaysVisible = true;
            this.listBox_SendHistory.Size = new System.Drawing.Size(639, 144);
            this.listBox_SendHistory.TabIndex = 39;
            // 
            // listBox_connect_list
            // 
            this.listBox_connect_list.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listBox_connect_list.FormattingEnabled = true;
            this.listBox_connect_list.ItemHeight = 12;
            this.listBox_connect_list.Location = new System.Drawing.Point(948, 502);
            this.listBox_connect_list.Name = "listBox_connect_list";
            this.listBox_connect_list.Size = new System.Drawing.Size(313, 64);
            this.listBox_connect_list.TabIndex = 38;
            this.listBox_connect_list.SelectedIndexChanged += new System.EventHandler(this.listBox_connect_list_SelectedIndexChanged);
            // 
            // comboBox_timer_send_type
            // 
            this.comboBox_timer_send_type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_timer_send_type.FormattingEnabled = true;
            this.comboBox_timer_send_type.Items.AddRange(new object[] {
            "TCP发送",
            "UDP广播",
            "UDP组播",
            "UDP单播"});
            this.comboBox_timer_send_type.Location = new System.Drawing.Point(516, 526);
            this.comboBox_timer_send_type.Name = "comboBox_timer_send_type";
            this.comboBox_timer_send_type.Size = new System.Drawing.Size(80, 22);
            this.comboBox_timer_send_type.TabIndex = 37;
            // 
            // check_udp_recv
            // 
            this.check_udp_recv.AutoSize = true;
            this.check_udp_recv.Location = new System.Drawing.Point(238, 551);
            this.check_udp_recv.Name = "check_udp_recv";
            this.check_udp_recv.Size = new System.Drawing.Size(103, 18);
            this.check_udp_recv.TabIndex = 32;
            this.check_udp_recv.Text = "启动UDP接收";
            this.check_udp_recv.UseVisualStyleBackColor = true;
            this.check_udp_recv.CheckedChanged += new System.EventHandler(this.checkBox_udp_recv_CheckedChanged);
            // 
            // comboBox_port
            // 
            this.comboBox_port.FormattingEnabled = true;
            this.comboBox_port.Location = new System.Drawing.Point(493, 19);
            this.comboBox_port.Name = "comboBox_port";
            this.comboBox_port.Size = new System.Drawing.Size(100, 22);
            this.comboBox_port.TabIndex = 30;
            // 
            // comboBox_dest_ip
            // 
            this.comboBox_dest_ip.FormattingEnabled = true;
            this.comboBox_dest_ip.Location = new System.Drawing.Point(84, 19);
            this.comboBox_dest_ip.Name = "comboBox_dest_ip";
            this.comboBox_dest_ip.Size = new System.Drawing.Size(165, 22);
            this.comboBox_dest_ip.TabIndex = 31;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(270, 22);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(217, 14);
            this.label8.TabIndex = 27;
            this.label8.Text = "目标Port或本地接收或侦听Port：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(26, 23);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(63, 14);
            this.label7.TabIndex = 28;
            this.label7.Text = "目标IP：";
            // 
            // textBox_repeat_num
            // 
            this.textBox_repeat_num.Location = new System.Drawing.Point(468, 526);
            this.textBox_repeat_num.Name = "textBox_repeat_num";
            this.textBox_repeat_num.Size = new System.Drawing.Size(42, 23);
            this.textBox_repeat_num.TabIndex = 22;
            this.textBox_repeat_num.Text = "10";
            // 
            // textBox_time
            // 
            this.textBox_time.Location = new System.Drawing.Point(347, 526);
            this.textBox_time.Name = "textBox_time";
            this.textBox_time.Size = new System.Drawing.Size(75, 23);
            this.textBox_time.TabIndex = 22;
            // 
            // textBox_Group_adr
            // 
            this.textBox_Group_adr.Location = new System.Drawing.Point(731, 544);
            this.textBox_Group_adr.Name = "textBox_Group_adr";
            this.textBox_Group_adr.Size = new System.Drawing.Size(118, 23);
            this.textBox_Group_adr.TabIndex = 22;
            // 
            // sendbox16
            // 
            this.sendbox16.Location = new System.Drawing.Point(84, 257);
            this.sendbox16.Name = "sendbox16";
            this.sendbox16.Size = new System.Drawing.Size(1056, 23);
            this.sendbox16.TabIndex = 23;
            this.sendbox16.TextChanged += new System.EventHandler(this.sendbox16_TextChanged);
            // 
            // sendbox
            // 
            this.sendbox.Location = new System.Drawing.Point(84, 59);
            this.sendbox.Name = "sendbox";
            this.sendbox.Size = new System.Drawing.Size(1056, 23);
            this.sendbox.TabIndex = 24;
            this.sendbox.TextChanged += new System.EventHandler(this.sendbox_TextChanged);
            // 
            // button_TCP_LISTEN
            // 
            this.button_TCP_LISTEN.Location = new System.Drawing.Point(599, 6);
            this.button_TCP_LISTEN.Name = "button_TCP_LISTEN";
            this.button_TCP_LISTEN.Size = new System.Drawing.Size(75, 42);
            this.button_TCP_LISTEN.TabIndex = 19;
            this.button_TCP_LISTEN.Text = "TCP侦听";
            this.button_TCP_LISTEN.UseVisualStyleBackColor = true;
            this.button_TCP_LISTEN.Click += new System.EventHandler(this.button_tcp_listen_Click);
            // 
            // button_CLOSE_TCP
            // 
            this.button_CLOSE_TCP.Location = new System.Drawing.Point(1150, 6);
            this.button_CLOSE_TCP.Name = "button_CLOSE_TCP";
            this.button_CLOSE_TCP.Size = new System.Drawing.Size(109, 42);
            this.button_CLOSE_TCP.TabIndex = 20;
            this.button_CLOSE_TCP.Text = "关闭所有TCP";
            this.button_CLOSE_TCP.UseVisualStyleBackColor = true;
            this.button_CLOSE_TCP.Click += new System.EventHandler(this.button_tcp_close_Click);
            // 
            // button_TCP_CONNECT
            // 
            this.button_TCP_CONNECT.Location = new System.Drawing.Point(729, 6);
            this.button_TCP_CONNECT.Name = "button_TCP_CONNECT";
            this.button_TCP_CONNECT.Size = new System.Drawing.Size(93, 42);
            this.button_TCP_CONNECT.TabIndex = 21;
            this.button_TCP_CONNECT.Text = "发起TCP连接";
            this.button_TCP_CONNECT.UseVisualStyleBackColor = true;
            this.button_TCP_CONNECT.Click += new System.EventHandler(this.button_tcp_connect_Click);
            // 
            // button_tcp_send
            // 
            this.button_tcp_send.Location = new System.Drawing.Point(828, 6);
            this.button_tcp_send.Name = "button_tcp_send";
            this.button_tcp_send.Size = new System.Drawing.Size(121, 42);
            this.button_tcp_send.TabIndex = 18;
            this.button_tcp_send.Text = "TCP发送";
            this.button_tcp_send.UseVisualStyleBackColor = true;
            this.button_tcp_send.Click += new System.EventHandler(this.button_tcp_send_Click);
            // 
            // button_udp_p2p_send
            // 
            this.button_udp_p2p_send.Location = new System.Drawing.Point(116, 505);
            this.button_udp_p2p_send.Name = "button_udp_p2p_send";
            this.button_udp_p2p_send.Size = new System.Drawing.Size(109, 62);
            this.button_udp_p2p_send.TabIndex = 15;
            this.button_udp_p2p_send.Text = "UDP单播";
            this.button_udp_p2p_send.UseVisualStyleBackColor = true;
            this.button_udp_p2p_send.Click += new System.EventHandler(this.button_udp_send_Click);
            // 
            // button_UDP_IGMP_SEND
            // 
            this.button_UDP_IGMP_SEND.Location = new System.Drawing.Point(644, 508);
            this.button_UDP_IGMP_SEND.Name = "button_UDP_IGMP_SEND";
            this.button_UDP_IGMP_SEND.Size = new System.Drawing.Size(78, 35);
            this.button_UDP_IGMP_SEND.TabIndex = 16;
            this.button_UDP_IGMP_SEND.Text = "UDP组播";
            this.button_UDP_IGMP_SEND.UseVisualStyleBackColor = true;
            this.button_UDP_IGMP_SEND.Click += new System.EventHandler(this.button_udp_IGMP_send_Click);
            // 
            // button_udp_gb_send
            // 
            this.button_udp_gb_send.Location = new System.Drawing.Point(1, 505);
            this.button_udp_gb_send.Name = "button_udp_gb_send";
            this.button_udp_gb_send.Size = new System.Drawing.Size(109, 62);
            this.button_udp_gb_send.TabIndex = 17;
            this.button_udp_gb_send.Text = "UDP广播";
            this.button_udp_gb_send.UseVisualStyleBackColor = true;
            this.button_udp_gb_send.Click += new System.EventHandler(this.button_udp_GB_send_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1167, 266);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 14);
            this.label2.TabIndex = 12;
            this.label2.Text = "字节接收：";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(426, 529);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(49, 14);
            this.label17.TabIndex = 13;
            this.label17.Text = "重复：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(728, 518);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 14);
            this.label3.TabIndex = 13;
            this.label3.Text = "组播地址：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1161, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 14);
            this.label1.TabIndex = 14;
            this.label1.Text = "文本接收：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 62);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 14);
            this.label5.TabIndex = 26;
            this.label5.Text = "文本发送：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(1, 260);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 14);
            this.label6.TabIndex = 25;
            this.label6.Text = "字节发送：";
            // 
            // checkBox_time_udp
            // 
            this.checkBox_time_udp.AutoSize = true;
            this.checkBox_time_udp.Location = new System.Drawing.Point(238, 528);
            this.checkBox_time_udp.Name = "checkBox_time_udp";
            this.checkBox_time_udp.Size = new System.Drawing.Size(110, 18);
            this.checkBox_time_udp.TabIndex = 34;
            this.checkBox_time_udp.Text = "启动定时发送";
            this.checkBox_time_udp.UseVisualStyleBackColor = true;
            this.checkBox_time_udp.CheckedChanged += new System.EventHandler(this.checkBox_time_udp_CheckedChanged);
            // 
            // checkBox_rq_aw
            // 
            this.checkBox_rq_aw.AutoSize = true;
            this.checkBox_rq_aw.Location = new System.Drawing.Point(238, 505);
            this.checkBox_rq_aw.Name = "checkBox_rq_aw";
            this.checkBox_rq_aw.Size = new System.Drawing.Size(180, 18);
            this.checkBox_rq_aw.TabIndex = 34;
            this.checkBox_rq_aw.Text = "启用接收对方的即时应答";
            this.checkBox_rq_aw.UseVisualStyleBackColor = true;
            // 
            // check_udp_IGMP_recv
            // 
            this.check_udp_IGMP_recv.AutoSize = true;
            this.check_udp_IGMP_recv.Location = new System.Drawing.Point(626, 548);
            this.check_udp_IGMP_recv.Name = "check_udp_IGMP_recv";
            this.check_udp_IGMP_recv.Size = new System.Drawing.Size(96, 18);
            this.check_udp_IGMP_recv.TabIndex = 33;
            this.check_udp_IGMP_recv.Text = "加入组播组";
            this.check_udp_IGMP_recv.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(857, 505);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 14);
            this.label9.TabIndex = 29;
            this.label9.Text = "在线TCP连接：";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.ListBox_dev);
            this.tabPage2.Controls.Add(this.listBox_send_list);
            this.tabPage2.Controls.Add(this.listBox_recvList);
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.button_end_com232);
            this.tabPage2.Controls.Add(this.button_comRS232_find_device);
            this.tabPage2.Controls.Add(this.button_find);
            this.tabPage2.Location = new System.Drawing.Point(4, 29);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1265, 569);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "     协议层     ";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // ListBox_dev
            // 
            this.ListBox_dev.FormattingEnabled = true;
            this.ListBox_dev.ItemHeight = 14;
            this.ListBox_dev.Location = new System.Drawing.Point(1148, 181);
            this.ListBox_dev.Name = "ListBox_dev";
            this.ListBox_dev.Size = new System.Drawing.Size(110, 382);
            this.ListBox_dev.TabIndex = 37;
            // 
            // listBox_send_list
            // 
            this.listBox_send_list.FormattingEnabled = true;
            this.listBox_send_list.HorizontalScrollbar = true;
            this.listBox_send_list.ItemHeight = 14;
            this.listBox_send_list.Location = new System.Drawing.Point(6, 181);
            this.listBox_send_list.Name = "listBox_send_list";
            this.listBox_send_list.ScrollAlwaysVisible = true;
            this.listBox_send_list.Size = new System.Drawing.Size(1136, 172);
            this.listBox_send_list.TabIndex = 40;
            // 
            // listBox_recvList
            // 
            this.listBox_recvList.FormattingEnabled = true;
            this.listBox_recvList.HorizontalScrollbar = true;
            this.listBox_recvList.ItemHeight = 14;
            this.listBox_recvList.Location = new System.Drawing.Point(6, 392);
            this.listBox_recvList.Name = "listBox_recvList";
            this.listBox_recvList.ScrollAlwaysVisible = true;
            this.listBox_recvList.Size = new System.Drawing.Size(1136, 172);
            this.listBox_recvList.TabIndex = 40;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox_new_pwd);
            this.groupBox1.Controls.Add(this.textBox_pwd);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.textBox_filename);
            this.groupBox1.Controls.Add(this.button_WR_KEY);
            this.groupBox1.Controls.Add(this.button_file);
            this.groupBox1.Controls.Add(this.button_0x17);
            this.groupBox1.Controls.Add(this.button_set);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1252, 110);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "模拟操作";
            // 
            // textBox_new_pwd
            // 
            this.textBox_new_pwd.Location = new System.Drawing.Point(1041, 59);
            this.textBox_new_pwd.Name = "textBox_new_pwd";
            this.textBox_new_pwd.Size = new System.Drawing.Size(95, 23);
            this.textBox_new_pwd.TabIndex = 32;
            // 
            // textBox_pwd
            // 
            this.textBox_pwd.Location = new System.Drawing.Point(928, 59);
            this.textBox_pwd.Name = "textBox_pwd";
            this.textBox_pwd.Size = new System.Drawing.Size(95, 23);
            this.textBox_pwd.TabIndex = 32;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(887, 62);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(35, 14);
            this.label12.TabIndex = 36;
            this.label12.Text = "PWD:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(329, 36);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(56, 14);
            this.label13.TabIndex = 36;
            this.label13.Text = "文件名:";
            // 
            // textBox_filename
            // 
            this.textBox_filename.Location = new System.Drawing.Point(391, 33);
            this.textBox_filename.Name = "textBox_filename";
            this.textBox_filename.Size = new System.Drawing.Size(263, 23);
            this.textBox_filename.TabIndex = 32;
            // 
            // button_WR_KEY
            // 
            this.button_WR_KEY.Location = new System.Drawing.Point(1142, 58);
            this.button_WR_KEY.Name = "button_WR_KEY";
            this.button_WR_KEY.Size = new System.Drawing.Size(110, 23);
            this.button_WR_KEY.TabIndex = 31;
            this.button_WR_KEY.Text = "改写密码";
            this.button_WR_KEY.UseVisualStyleBackColor = true;
            this.button_WR_KEY.Click += new System.EventHandler(this.button_pwd_Click);
            // 
            // button_file
            // 
            this.button_file.Location = new System.Drawing.Point(391, 61);
            this.button_file.Name = "button_file";
            this.button_file.Size = new System.Drawing.Size(263, 25);
            this.button_file.TabIndex = 31;
            this.button_file.Text = "传送文件";
            this.button_file.UseVisualStyleBackColor = true;
            this.button_file.Click += new System.EventHandler(this.button_file_Click);
            // 
            // button_0x17
            // 
            this.button_0x17.Location = new System.Drawing.Point(125, 33);
            this.button_0x17.Name = "button_0x17";
            this.button_0x17.Size = new System.Drawing.Size(67, 53);
            this.button_0x17.TabIndex = 31;
            this.button_0x17.Text = "0x17";
            this.button_0x17.UseVisualStyleBackColor = true;
            this.button_0x17.Click += new System.EventHandler(this.button_0x17_Click);
            // 
            // button_set
            // 
            this.button_set.Location = new System.Drawing.Point(25, 33);
            this.button_set.Name = "button_set";
            this.button_set.Size = new System.Drawing.Size(94, 53);
            this.button_set.TabIndex = 31;
            this.button_set.Text = "设置参数";
            this.button_set.UseVisualStyleBackColor = true;
            this.button_set.Click += new System.EventHandler(this.button_set_Click);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(1022, 65);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(21, 14);
            this.label16.TabIndex = 36;
            this.label16.Text = "->";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 159);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(105, 14);
            this.label10.TabIndex = 36;
            this.label10.Text = "发出数据列表：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 371);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 14);
            this.label4.TabIndex = 35;
            this.label4.Text = "接收数据列表：";
            // 
            // button_end_com232
            // 
            this.button_end_com232.Location = new System.Drawing.Point(513, 120);
            this.button_end_com232.Name = "button_end_com232";
            this.button_end_com232.Size = new System.Drawing.Size(47, 53);
            this.button_end_com232.TabIndex = 31;
            this.button_end_com232.Text = "结束";
            this.button_end_com232.UseVisualStyleBackColor = true;
            this.button_end_com232.Click += new System.EventHandler(this.button_end_com232_Click);
            // 
            // button_comRS232_find_device
            // 
            this.button_comRS232_find_device.Location = new System.Drawing.Point(397, 120);
            this.button_comRS232_find_device.Name = "button_comRS232_find_device";
            this.button_comRS232_find_device.Size = new System.Drawing.Size(110, 53);
            this.button_comRS232_find_device.TabIndex = 31;
            this.button_comRS232_find_device.Text = "串口寻机";
            this.button_comRS232_find_device.UseVisualStyleBackColor = true;
            this.button_comRS232_find_device.Click += new System.EventHandler(this.button_comRS232_find_device_Click);
            // 
            // button_find
            // 
            this.button_find.Location = new System.Drawing.Point(1148, 122);
            this.button_find.Name = "button_find";
            this.button_find.Size = new System.Drawing.Size(110, 53);
            this.button_find.TabIndex = 31;
            this.button_find.Text = "寻机";
            this.button_find.UseVisualStyleBackColor = true;
            this.button_find.Click += new System.EventHandler(this.button_find_Click);
            // 
            // timer_time_send
            // 
            this.timer_time_send.Interval = 1;
            this.timer_time_send.Tag = "定时发送测试_专用计时器";
            this.timer_time_send.Tick += new System.EventHandler(this.timer_send_Tick);
            // 
            // timer_do_pending_cmd
            // 
            this.timer_do_pending_cmd.Enabled = true;
            this.timer_do_pending_cmd.Interval = 1000;
            this.timer_do_pending_cmd.Tag = "定时处理挂起的命令超时问题，及掉线检测。";
            this.timer_do_pending_cmd.Tick += new System.EventHandler(this.timer_do_pending_cmd_Tick);
            // 
            // timer_attack_ck
            // 
            this.timer_attack_ck.Interval = 5000;
            this.timer_attack_ck.Tag = "每5秒，进行一次入站安全性检测";
            this.timer_attack_ck.Tick += new System.EventHandler(this.timer_attack_ck_Tick);
            // 
            // timer_do_wait_RS_linkedList
            // 
            this.timer_do_wait_RS_linkedList.Interval = 200;
            this.timer_do_wait_RS_linkedList.Tick += new System.EventHandler(this.timer_do_wait_RS_linkedList_Tick);
            // 
            // timer_GB
            // 
            this.timer_GB.Interval = 3000;
            this.timer_GB.Tick += new System.EventHandler(this.timer_GB_Tick);
            // 
            // Form_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1295, 625);
            this.Controls.Add(this.TABALL);
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "Form_main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LED Control System TcpUdpRsServer V6";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_main_FormClosing);
            this.Load += new System.EventHandler(this.Form_main_Load);
            this.Shown += new System.EventHandler(this.Form_main_Shown);
            this.VisibleChanged += new System.EventHandler(this.Form_main_VisibleChanged);
            this.TABALL.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
