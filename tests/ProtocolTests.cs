using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using LedCardStub;
using LedCommunication;
using LedCmdType = LedModel.Enum.LedCmdType;
using Xunit;

namespace LedTests
{
    // The frame packer's rules, and jobs 12, 14 to 17 and 20 through Form_main against the card stand-in.
    public class ProtocolTests
    {
        [Fact]
        public void Packer_OneFrame_Prefix_Crc()
        {
            IList<byte[]> p = protocol_single_cmd.Send_Pack(0x0102, 7, LedCmdType.Read_Device_Parameter, new byte[] { 0xAA, 0xBB }, true, "0A1B2C3D4E5F", "pw", 49);
            Assert.IsType<List<byte[]>>(p);
            byte[] f = Assert.Single(p);
            // Two data bytes plus 10 of prefix and 16 of framing: start byte, version, two bytes
            // of the first argument, command, four-byte frame number, two-byte length, two bytes
            // after the data, two of CRC and the end byte.
            Assert.Equal(10 + 2 + 16, f.Length);
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0x2C, 0x3D, 0x4E, 0x5F }, f.Take(6));
            // The password code sits high byte first in bytes 6 and 7, and the prefix CRC over
            // bytes 0 to 7 sits low byte first in 8 and 9.
            Assert.Equal(protocol_single_cmd.Password_Code("pw"), (f[6] << 8) | f[7]);
            Assert.Equal(protocol_single_cmd.CRC16(f, 0, 8), f[8] | (f[9] << 8));
            Assert.Equal(protocol_single_cmd.MacandPassword_Prefix("0A1B2C3D4E5F", "pw"), f.Take(10));
            // 0x78, version 49, 0x0102 low byte first, command 0x17, frame 7 as a little-endian
            // int, length 2, the data and two zero bytes.
            Assert.Equal(new byte[] { 0x78, 49, 0x02, 0x01, 0x17, 7, 0, 0, 0, 2, 0, 0xAA, 0xBB, 0, 0 }, f.Skip(10).Take(15));
            Assert.Equal(0xA5, f.Last());
            ushort crc = protocol_single_cmd.CRC16(f, 10, 15);
            // The body CRC covers those 15 bytes from offset 10 and is stored low byte first, just
            // before the closing 0xA5.
            Assert.Equal(new[] { (byte)crc, (byte)(crc >> 8) }, f.Skip(25).Take(2));
            byte cmd; int frame; byte[] data; ushort status;
            Assert.True(protocol_single_cmd.Check_Pack(f, 10, out cmd, out frame, out data, out status));
            Assert.Equal(new byte[] { 0xAA, 0xBB }, data);
            // Offset 20 lies inside the CRC-covered body, so one flipped bit makes Check_Pack
            // refuse the frame.
            f[20] ^= 1;
            Assert.False(protocol_single_cmd.Check_Pack(f, 10, out cmd, out frame, out data, out status));
            // the standard CRC-16/MODBUS check value
            Assert.Equal(0x4B37, protocol_single_cmd.CRC16(System.Text.Encoding.ASCII.GetBytes("123456789"), 0, 9));
        }

        [Fact]
        public void Packer_SeveralFrames_ObjectData_AndLongHeader()
        {
            // Version 52 gives 20 bytes of framing instead of 16: the command moves to offset 8,
            // the frame number to 9 and the length to 13.
            IList<byte[]> p = protocol_single_cmd.Send_Pack(1, 0, LedCmdType.Send_Display_Data, new byte[2049], false, null, null, 52);
            // 2049 bytes split into 1024, 1024 and 1, numbered 0, 1 and 2; the last frame's length
            // field reads 1 and its command byte 0x04.
            Assert.Equal(new[] { 1024 + 20, 1024 + 20, 1 + 20 }, p.Select(x => x.Length));
            Assert.Equal(new[] { 0, 1, 2 }, p.Select(x => BitConverter.ToInt32(x, 9)));
            Assert.Equal(1, p[2][13] | (p[2][14] << 8));
            Assert.Equal(0x04, p[2][8]);

            LedModel.Password.LedUserPassword pwd = new LedModel.Password.LedUserPassword { SourcePassword = "a", DestinationPassword = "b" };
            // The password object becomes 65 data bytes; a plain string, which the packer does not
            // turn into bytes, makes Send_Pack return null.
            byte[] f = Assert.Single(protocol_single_cmd.Send_Pack(1, 0, LedCmdType.Ctrl_User_Password, pwd, false, null, null, 49));
            Assert.Equal(65 + 16, f.Length);
            Assert.Null(protocol_single_cmd.Send_Pack(1, 0, LedCmdType.Ctrl_User_Password, "no ToBytes", false, null, null, 49));
        }

        static LedCard Card(Action<LedCard> setup = null)
        {
            // 40020 is the port ReadParameters later types into comboBox_port for its TCP
            // connection.
            LedCard c = new LedCard { TcpPort = 40020, Log = s => { } };
            if (setup != null) setup(c);
            c.Start();
            return c;
        }

        static void Find(FormHost h)
        {
            h.Click("button_find");
            // On failure the message lists every sent and received line.
            Assert.True(FormHost.WaitFor(() => h.Items("ListBox_dev").Length > 0), string.Join("\n", h.Items("listBox_send_list").Concat(h.Items("listBox_recvList"))));
            h.Do(() => h.C<System.Windows.Forms.ListBox>("ListBox_dev").SelectedIndex = 0);
        }

        [Fact]
        public void Find_ListsTheCard_WithItsFrames()
        {
            LedCard card = Card(c => c.Password = "secret");
            try
            {
                using (FormHost h = new FormHost())
                {
                    Find(h);
                    // The entry lists IP, product ID, network ID and a last field that reflects
                    // the password set on this card.
                    Assert.Equal("127.0.0.1 LED-C16 C16000001 有密码", h.Items("ListBox_dev")[0]);
                    // The sent find line carries six 0xFF bytes where a MAC would stand, and the
                    // reply line shows the card's own MAC.
                    Assert.True(h.WaitLine("listBox_send_list", "寻机广播: FF FF FF FF FF FF"));
                    Assert.True(h.WaitLine("listBox_recvList", ": 0A 1B 2C 3D 4E 5F"));
                    Assert.True(h.WaitLine("listBox_recvList", "寻机结束，找到设备 1 台"));
                }
            }
            finally { card.Stop(); }
        }

        [Fact]
        public void ReadParameters_0x17_OverUdpAndOverTcp()
        {
            LedCard card = Card();
            try
            {
                using (FormHost h = new FormHost())
                {
                    Find(h);
                    h.Click("button_0x17");
                    Assert.True(h.WaitLine("listBox_recvList", "LED-C16 命令0x17 完成 网络ID C16000001 开关屏 1 信号 100"));

                    // Switches to TCP: connect to the card's port 40020, find again and pick the
                    // entry marked TCP, so the second read goes over that connection.
                    h.Set("comboBox_port", "40020");
                    h.Click("button_TCP_CONNECT");
                    h.Click("button_find");
                    Assert.True(FormHost.WaitFor(() => h.Items("ListBox_dev").Any(s => s.Contains(" TCP"))));
                    h.Do(() => h.C<System.Windows.Forms.ListBox>("ListBox_dev").SelectedIndex = Array.FindIndex(h.Items("ListBox_dev"), s => s.Contains(" TCP")));
                    h.Click("button_0x17");
                    // Two completion lines in total, one per transport.
                    Assert.True(FormHost.WaitFor(() => h.Items("listBox_recvList").Count(s => s.Contains("命令0x17 完成")) == 2));
                    Assert.True(h.WaitLine("listBox_connect_list", "收2包"));
                }
            }
            finally { card.Stop(); }
        }

        [Fact]
        public void SetParameters_ReachTheCard_AndClearPending()
        {
            LedCard card = Card();
            try
            {
                using (FormHost h = new FormHost())
                {
                    Find(h);
                    h.Click("button_set");
                    // The set button makes the card record four settings; the IP arrives as its
                    // four bytes in order and the baud rate as BitConverter's bytes of 115200.
                    Assert.True(FormHost.WaitFor(() => card.Settings.Count == 4));
                    Assert.Equal(new byte[] { 127, 0, 0, 1 }, card.Settings[LedCmdType.Ctrl_IP_Address]);
                    Assert.Equal(BitConverter.GetBytes(115200), card.Settings[LedCmdType.Ctrl_BaudRate]);
                    Assert.True(FormHost.WaitFor(() => h.Items("listBox_recvList").Count(s => s.Contains("完成")) == 4));
                    // Waits 11 seconds, then checks that no pending-command timeout line has
                    // appeared for the four acknowledged settings.
                    System.Threading.Thread.Sleep(11000);
                    Assert.DoesNotContain(h.Items("listBox_recvList"), s => s.Contains("挂起命令超时"));
                }
            }
            finally { card.Stop(); }
        }

        [Fact]
        public void Password_ChangedOnTheCard_WrongOneRefused()
        {
            LedCard card = Card(c => c.Password = "old");
            try
            {
                using (FormHost h = new FormHost())
                {
                    Find(h);
                    // With no new password entered the button only shows a message; later the
                    // wrong old password is refused by the card and leaves its password as it was.
                    Assert.Contains("新密码", h.ClickForMessage("button_WR_KEY"));
                    h.Set("textBox_pwd", "bad");
                    h.Set("textBox_new_pwd", "new1");
                    h.Click("button_WR_KEY");
                    Assert.True(h.WaitLine("listBox_recvList", "命令0x2E 失败: 设备返回错误: Password_Unmatched"));
                    Assert.Equal("old", card.Password);
                    h.Set("textBox_pwd", "old");
                    h.Click("button_WR_KEY");
                    Assert.True(h.WaitLine("listBox_recvList", "命令0x2E 完成"));
                    Assert.Equal("new1", card.Password);
                }
            }
            finally { card.Stop(); }
        }

        [Fact]
        public void File_SentFrameByFrame()
        {
            LedCard card = Card();
            string path = Path.GetTempFileName();
            // 2500 bytes of i*7 cut to a byte, so a misplaced or repeated frame would change what
            // the card assembles.
            byte[] content = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(path, content);
            try
            {
                using (FormHost h = new FormHost())
                {
                    // Clicking with no file name, then with a file but no device selected, gives
                    // only a message each time; the device is found last.
                    Assert.Contains("文件名", h.ClickForMessage("button_file"));
                    h.Set("textBox_filename", path);
                    Assert.Contains("选择设备", h.ClickForMessage("button_file"));
                    Find(h);
                    h.Click("button_file");
                    // 15 seconds, longer than the default 8, to allow for the frame-by-frame
                    // transfer.
                    Assert.True(h.WaitLine("listBox_recvList", "命令0x04 完成", 15000));
                    Assert.Equal(content, card.FileData);
                    Assert.True(h.WaitLine("listBox_recvList", "已发送 2500 字节"));
                }
            }
            finally { card.Stop(); File.Delete(path); }
        }

        [Fact]
        public void Reply_WithWrongCrc_IsAnError()
        {
            LedCard card = Card(c => c.BadCrc = true);
            try
            {
                using (FormHost h = new FormHost())
                {
                    h.Click("button_find");
                    // With every reply's CRC wrong the find gets no valid answer, so after a
                    // second the device list is still empty.
                    System.Threading.Thread.Sleep(1000);
                    Assert.Empty(h.Items("ListBox_dev"));
                    // The CRC is made right only for the find, then wrong again so that the read's
                    // reply fails its check.
                    card.BadCrc = false;
                    Find(h);
                    card.BadCrc = true;
                    h.Click("button_0x17");
                    Assert.True(h.WaitLine("listBox_recvList", "命令0x17 失败: 应答帧校验错误(CRC)"));
                }
            }
            finally { card.Stop(); }
        }

        [Fact]
        public void SilentCard_TimesOut_PendingTimesOut_AndOfflinePeerIsDropped()
        {
            LedCard card = Card(c => c.Silent = true);
            try
            {
                using (FormHost h = new FormHost())
                {
                    Find(h);
                    h.Click("button_set");
                    // The silent card never answers, so the command times out and then the pending
                    // Set_com_speed entry times out too.
                    Assert.True(h.WaitLine("listBox_recvList", "命令0x26 失败: 等待设备应答超时", 15000));
                    Assert.True(h.WaitLine("listBox_recvList", "挂起命令超时: Set_com_speed 设备 LED-C16", 5000));

                    // A plain TcpClient connects to the form's TCP listener on 40021, shows up as
                    // one connection, and is dropped from the list once it closes.
                    h.Set("comboBox_port", "40021");
                    h.Click("button_TCP_LISTEN");
                    TcpClient peer = new TcpClient("127.0.0.1", 40021);
                    Assert.True(FormHost.WaitFor(() => h.Items("listBox_connect_list").Length == 1));
                    peer.Close();
                    Assert.True(h.WaitLine("listBox_recvList", "TCP连接掉线: "));
                    Assert.Empty(h.Items("listBox_connect_list"));
                }
            }
            finally { card.Stop(); }
        }
    }
}
