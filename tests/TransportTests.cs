/*
 * Exercises the transport tab of the real Form_main through FormHost against loopback peers: TCP
 * listen, connect, send, receive and close; UDP unicast, multicast, broadcast and receive; timed
 * repeat sending; the linked text and hex send boxes; and refusal of an address that connects too
 * often. Each test uses its own port from 40010 to 40016, so their sockets never collide. Some
 * tests end by binding their port again, which throws if the form still holds a socket there.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace LedTests
{
    // Jobs 1 to 11 and 19: the transport tab of the real Form_main against loopback peers.
    public class TransportTests
    {
        static byte[] Recv(UdpClient u)
        {
            // A five second timeout turns a lost datagram into a SocketException instead of a
            // hang; ep receives the sender's address.
            u.Client.ReceiveTimeout = 5000;
            IPEndPoint ep = null;
            return u.Receive(ref ep);
        }

        [Fact]
        public void Start_OpensBothTabs_AndClosingReleasesSockets()
        {
            FormHost h = new FormHost();
            TabControl tabs = h.C<TabControl>("TABALL");
            // Captions are trimmed before comparing, and exactly these two tabs must exist in this
            // order.
            Assert.Equal(new[] { "传输层", "协议层" }, h.Do(() => tabs.TabPages.Cast<TabPage>().Select(p => p.Text.Trim()).ToArray()));
            Assert.Equal("58258", h.C<ComboBox>("comboBox_port").Text);
            h.Set("comboBox_port", "40010");
            h.Click("button_TCP_LISTEN");
            h.Check("check_udp_recv", true);
            // Disposed without using, so the form is gone before the port is bound again;
            // TcpListener.Start or the UdpClient constructor would throw if the listener or UDP
            // receiver were still open.
            h.Dispose();
            TcpListener l = new TcpListener(IPAddress.Any, 40010);
            l.Start();
            l.Stop();
            new UdpClient(40010).Close();
        }

        [Fact]
        public void Tcp_ListenConnectSendReceiveAndCloseAll()
        {
            using (FormHost h = new FormHost())
            {
                h.Set("comboBox_port", "40011");
                h.Click("button_TCP_LISTEN");
                TcpClient peer = new TcpClient("127.0.0.1", 40011);
                // The inbound connection from peer becomes the first entry of the connection list.
                Assert.True(FormHost.WaitFor(() => h.Items("listBox_connect_list").Length == 1));

                TcpListener server = new TcpListener(IPAddress.Loopback, 40012);
                server.Start();
                h.Set("comboBox_port", "40012");
                h.Click("button_TCP_CONNECT");
                // AcceptTcpClient blocks until the form's outbound connection arrives, which
                // becomes the second entry, hence index 1 below.
                TcpClient accepted = server.AcceptTcpClient();
                Assert.Equal(2, h.Items("listBox_connect_list").Length);

                h.Do(() => h.C<ListBox>("listBox_connect_list").SelectedIndex = 1);
                h.Set("sendbox", "hello");
                h.Click("button_tcp_send");
                byte[] got = new byte[5];
                accepted.GetStream().Read(got, 0, 5);
                Assert.Equal("hello", Encoding.ASCII.GetString(got));
                Assert.True(h.WaitLine("listBox_SendHistory", "hello"));
                // The hex history line ends with the ASCII codes of "hello".
                Assert.Contains(h.Items("listBox_Send16History"), s => s.EndsWith("68 65 6C 6C 6F"));

                peer.GetStream().Write(new byte[] { 0x41, 0x42 }, 0, 2);
                Assert.True(h.WaitLine("listBox_RecvHistory", ": AB"));
                Assert.True(h.WaitLine("listBox_Recv16History", "41 42"));
                // 0x41 0x42 show as "AB" in text history and as "41 42" in hex history, and the
                // peer's entry counts one packet of two bytes.
                Assert.True(h.WaitLine("listBox_connect_list", "收1包/2字节"));

                h.Click("button_CLOSE_TCP");
                Assert.Empty(h.Items("listBox_connect_list"));
                // Read returning 0 shows the form closed its outbound connection as well as its
                // listener's.
                Assert.Equal(0, accepted.GetStream().Read(got, 0, 5));
                server.Stop();
            }
        }

        [Fact]
        public void TcpSend_WithoutConnection_IsRefusedWithMessage()
        {
            using (FormHost h = new FormHost())
                Assert.Contains("选择一个连接", h.ClickForMessage("button_tcp_send"));
        }

        [Fact]
        public void Udp_UnicastMulticastBroadcast_AndImmediateReply()
        {
            using (FormHost h = new FormHost())
            using (UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Any, 40013)))
            {
                peer.JoinMulticastGroup(IPAddress.Parse("239.1.1.1"));
                // A non-numeric port must make unicast fail with a message box instead of sending.
                h.Set("comboBox_port", "port");
                Assert.Contains("UDP单播失败", h.ClickForMessage("button_udp_p2p_send"));
                h.Set("comboBox_port", "40013");
                h.Set("sendbox", "uni");
                // With checkBox_rq_aw checked, a reply sent back to the datagram's source endpoint
                // must appear in the receive history.
                h.Check("checkBox_rq_aw", true);
                h.Click("button_udp_p2p_send");
                IPEndPoint from = null;
                peer.Client.ReceiveTimeout = 5000;
                Assert.Equal("uni", Encoding.ASCII.GetString(peer.Receive(ref from)));
                peer.Send(new byte[] { 0x4F, 0x4B }, 2, from);
                Assert.True(h.WaitLine("listBox_RecvHistory", ": OK"));

                h.Set("sendbox", "grp");
                h.Click("button_UDP_IGMP_SEND");
                Assert.Equal("grp", Encoding.ASCII.GetString(Recv(peer)));
                h.Set("sendbox", "all");
                h.Click("button_udp_gb_send");
                Assert.Equal("all", Encoding.ASCII.GetString(Recv(peer)));
                Assert.True(h.WaitLine("listBox_SendHistory", "UDP广播 255.255.255.255:40013: all"));
            }
        }

        [Fact]
        public void UdpReceive_JoinsGroupWhenAsked()
        {
            using (FormHost h = new FormHost())
            using (UdpClient u = new UdpClient())
            {
                h.Set("comboBox_port", "40014");
                // The group box is checked before receiving is switched on, so the socket opened
                // by the second check joins the group.
                h.Check("check_udp_IGMP_recv", true);
                h.Check("check_udp_recv", true);
                u.Send(new byte[] { 0x31 }, 1, new IPEndPoint(IPAddress.Parse("239.1.1.1"), 40014));
                // The multicast datagram is checked in text history as "1", the unicast one in hex
                // history as "32".
                u.Send(new byte[] { 0x32 }, 1, new IPEndPoint(IPAddress.Loopback, 40014));
                Assert.True(h.WaitLine("listBox_RecvHistory", ": 1"));
                Assert.True(h.WaitLine("listBox_Recv16History", ": 32"));
                h.Check("check_udp_recv", false);
                // Switching receive off must release port 40014, or this bind throws.
                new UdpClient(40014).Close();
            }
        }

        [Fact]
        public void TimedSend_RepeatsThenStops()
        {
            using (FormHost h = new FormHost())
            using (UdpClient peer = new UdpClient(40015))
            {
                h.Set("comboBox_port", "40015");
                h.Set("sendbox", "tick");
                h.Set("textBox_time", "50");
                // A 50 ms interval with a repeat count of 3 should yield exactly three datagrams.
                h.Set("textBox_repeat_num", "3");
                h.Do(() => h.C<ComboBox>("comboBox_timer_send_type").SelectedIndex = 3);
                h.Check("checkBox_time_udp", true);
                for (int i = 0; i < 3; i++)
                    Assert.Equal("tick", Encoding.ASCII.GetString(Recv(peer)));
                // After the last repeat the form clears checkBox_time_udp itself.
                Assert.True(FormHost.WaitFor(() => !h.Do(() => h.C<CheckBox>("checkBox_time_udp").Checked)));
                peer.Client.ReceiveTimeout = 500;
                IPEndPoint ep = null;
                // Any fourth datagram within 500 ms would be received; the expected timeout raises
                // SocketException.
                Assert.Throws<SocketException>(() => peer.Receive(ref ep));
            }
        }

        [Fact]
        public void SendBoxes_KeptInStep_BadHexRefused()
        {
            using (FormHost h = new FormHost())
            {
                h.Set("sendbox", "AB");
                // Text typed in one box is mirrored in the other as spaced uppercase hex, and the
                // reverse for hex input.
                Assert.Equal("41 42", h.C<TextBox>("sendbox16").Text);
                h.Set("sendbox16", "43 44 45");
                Assert.Equal("CDE", h.C<TextBox>("sendbox").Text);
                TextBox hex = h.C<TextBox>("sendbox16");
                // BeginInvoke is used because invalid hex raises a modal message box that a
                // synchronous set would wait on; h.CloseMessage then reads and dismisses it.
                h.Form.BeginInvoke(new MethodInvoker(() => hex.Text = "4G"));
                Assert.Contains("十六进制", h.CloseMessage());
                Assert.Equal("43 44 45", hex.Text);
                // After the refusal both boxes keep their previous values.
                Assert.Equal("CDE", h.C<TextBox>("sendbox").Text);
            }
        }

        [Fact]
        public void AttackCheck_RefusesAndShowsAnIpThatConnectsTooOften()
        {
            using (FormHost h = new FormHost())
            {
                h.Set("comboBox_port", "40016");
                h.Click("button_TCP_LISTEN");
                for (int i = 0; i < 12; i++)
                    new TcpClient("127.0.0.1", 40016).Close();
                Assert.True(h.WaitLine("listBox_RecvHistory", "拒绝连接(连接过于频繁)"));
                Assert.True(h.WaitLine("listBox_RecvHistory", "入站攻击检测: 127.0.0.1", 7000));
            }
        }
    }
}
