/*
 * Drives the main form's serial device search against an emulated LED card over a socat
 * pseudo-terminal pair, and checks how RS232_obj_class rebuilds frames that arrive in pieces. The
 * first test links /dev/ttyUSB9 to /tmp/led_card_tty and starts the card on the far end. It then
 * clicks through a search, an unsupported and a supported command, a multi-frame editor transfer,
 * a repeated search and a cancelled search. The second test hands byte chunks straight to
 * rs232_recv_buf_over through Feed and inspects what the form callback collects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LedCardStub;
using LedCommunication;
using TcpUdpRsServer;
using Xunit;
using LedCmdType = LedModel.Enum.LedCmdType;

namespace LedTests
{
    // Job 13: find devices on serial ports, and the frame reassembly of RS232_obj_class.
    public class SerialTests
    {
        [Fact]
        public void ComFind_FindsTheCardOnAPseudoTerminal_AndTakesRequests()
        {
            // Links left over from an earlier run are removed first, so the existence wait below
            // only passes once this socat has created them.
            File.Delete("/dev/ttyUSB9");
            File.Delete("/tmp/led_card_tty");
            // socat joins two raw pseudo-terminals with echo off, so bytes the form writes to
            // /dev/ttyUSB9 reach the card on /tmp/led_card_tty and back; this needs socat on PATH
            // and write access to /dev.
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=/dev/ttyUSB9 pty,raw,echo=0,link=/tmp/led_card_tty");
            LedCard card = null;
            try
            {
                // socat creates the links asynchronously, and both must exist before the card
                // opens its end.
                Assert.True(FormHost.WaitFor(() => File.Exists("/dev/ttyUSB9") && File.Exists("/tmp/led_card_tty")));
                card = new LedCard { UdpPort = 40030, TcpPort = 0, SerialPath = "/tmp/led_card_tty", Log = s => { } };
                card.Start();
                using (FormHost h = new FormHost())
                {
                    h.Click("button_comRS232_find_device");
                    // On timeout the message joins the sent and received lists, so the failure
                    // shows what actually crossed the line.
                    Assert.True(h.WaitLine("listBox_send_list", "/dev/ttyUSB9@115200: 78 31"), string.Join("\n", h.Items("listBox_send_list").Concat(h.Items("listBox_recvList"))));
                    // The completion line reporting one device gets a 20 second wait instead of
                    // the default.
                    Assert.True(h.WaitLine("listBox_recvList", "串口寻机完成，找到设备 1 台", 20000));
                    Assert.Equal(new[] { "/dev/ttyUSB9@115200 LED-C16" }, h.Items("ListBox_dev"));
                    // The selection is made through h.Do, the same path the test uses for its
                    // other direct control access.
                    h.Do(() => h.C<System.Windows.Forms.ListBox>("ListBox_dev").SelectedIndex = 0);
                    h.Click("button_0x17");
                    // Command 0x17 is expected to be refused for this serial device, with the
                    // refusal reported in the receive list.
                    Assert.True(h.WaitLine("listBox_recvList", "失败: 串口设备或WIFI卡不支持此命令"));
                    h.Set("textBox_new_pwd", "p1");
                    h.Click("button_WR_KEY");
                    Assert.True(h.WaitLine("listBox_recvList", "LED-C16 命令0x2E 完成"));
                    // The card's stored password proves the write command really crossed the
                    // serial line.
                    Assert.Equal("p1", card.Password);

                    // two editor requests of one cmd_order, each several frames, over the serial line
                    string path = Path.GetTempFileName();
                    // 2500 bytes of i*7 cut to a byte (i=37 gives 259, stored as 3) make the file
                    // large enough to need several frames per request.
                    byte[] content = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
                    File.WriteAllBytes(path, content);
                    string file = "cmd=0x04;pid=LED-C16;mode=comport;com=/dev/ttyUSB9;order=9;file=" + path;
                    // on the channels the program uses now (IpcTests may have switched it to the international ones)
                    string recv_id = (string)typeof(Form_main).GetField("ipc_recv_id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                    // ipc_recv_id is a private static field read by reflection; its "_INTL" suffix
                    // decides whether Editor runs with "-intl". Passing file twice makes two
                    // requests sharing order 9.
                    string output = recv_id.EndsWith("_INTL") ? IpcTests.Editor("-intl", file, file) : IpcTests.Editor(file, file);
                    File.Delete(path);
                    Assert.Equal(2, output.Split('\n').Count(l => l.Contains("order 9 cmd 0x04 LED-C16: SUCCESS")));
                    // The card's data must equal the file byte for byte after the multi-frame
                    // transfer.
                    Assert.Equal(content, card.FileData);

                    h.Click("button_comRS232_find_device");
                    // A second search must also finish with one device, and the device list must
                    // still hold a single entry rather than a duplicate.
                    Assert.True(FormHost.WaitFor(() => h.Items("listBox_recvList").Count(l => l.EndsWith("找到设备 1 台")) == 2, 20000));
                    Assert.Equal(new[] { "/dev/ttyUSB9@115200 LED-C16" }, h.Items("ListBox_dev"));

                    h.Click("button_comRS232_find_device");
                    // Ending a search right after starting it must log the stop line exactly once.
                    h.Click("button_end_com232");
                    Assert.True(h.WaitLine("listBox_recvList", "串口寻机已结束"));
                    // The empty h.Do round-trip lets list updates already queued on the form
                    // arrive before Assert.Single counts the stop lines.
                    h.Do(() => { });
                    Assert.Single(h.Items("listBox_recvList"), l => l.EndsWith("串口寻机已结束"));
                }
            }
            finally
            {
                // card stays null if setup failed before it was assigned.
                if (card != null) card.Stop();
                socat.Kill();
                File.Delete("/dev/ttyUSB9");
                File.Delete("/tmp/led_card_tty");
            }
        }

        static List<Tuple<byte[], bool>> Feed(FormHost h, params byte[][] chunks)
        {
            List<Tuple<byte[], bool>> got = new List<Tuple<byte[], bool>>();
            // A fresh parser per call keeps any partial frame from one case out of the next.
            RS232_obj_class rs = new RS232_obj_class();
            rs.set_callback_formptr(h.Form, (port, bt, buf, er) => got.Add(Tuple.Create(buf, er)));
            foreach (byte[] c in chunks)
                rs.rs232_recv_buf_over("/dev/ttyUSB9", "9600", c);
            h.Do(() => { });
            return got;
        }

        static byte[] Reply(byte version, int n)
        {
            // Builds a frame with head 0x79, the given version, command 0x17 and n zero data
            // bytes.
            return protocol_single_cmd.Pack_Frame(0x79, version, 0, 0x17, 0, new byte[n], 0, n, 0);
        }

        [Fact]
        public void Rs232_ReassemblesSplitFrames_OfBothHeaderLengths_AndRefusesBadOnes()
        {
            using (FormHost h = new FormHost())
            {
                foreach (byte version in new byte[] { 49, 52 })
                {
                    byte[] f = Reply(version, 40);
                    // Take(1) of {0x55, 0x79} sends only a stray 0x55, then the frame follows in
                    // chunks of 1, 5, 20 and the rest; exactly one error-free frame equal to f
                    // must come out.
                    var got = Feed(h, new byte[] { 0x55, 0x79 }.Take(1).ToArray(), f.Take(1).ToArray(), f.Skip(1).Take(5).ToArray(), f.Skip(6).Take(20).ToArray(), f.Skip(26).ToArray());
                    Assert.Equal(f, Assert.Single(got).Item1);
                    Assert.False(got[0].Item2);
                }
                byte[] inner = Reply(49, 40);
                // A head and version byte inside the data must not make the parser restart there.
                inner[20] = 0x79; inner[21] = 49;           // head and version bytes inside the data
                Assert.Equal(inner, Assert.Single(Feed(h, inner)).Item1);
                // A lone 0x79 ahead of the frame must not change the single frame delivered.
                Assert.Equal(inner, Assert.Single(Feed(h, new byte[] { 0x79 }, inner)).Item1);

                byte[] bad = Reply(49, 10);
                // Overwriting the last byte makes the frame arrive with its error flag set.
                bad[bad.Length - 1] = 0x5A;
                Assert.True(Assert.Single(Feed(h, bad)).Item2);

                byte[] big = Reply(49, 1024);
                // Bytes 9 and 10 form the length 0x01 + 0x04*256 = 1025; after only 12 bytes the
                // parser must already report an error with a null buffer.
                big[9] = 0x01; big[10] = 0x04;              // 1025 bytes announced
                var over = Feed(h, big.Take(12).ToArray());
                Assert.Null(Assert.Single(over).Item1);
                Assert.True(over[0].Item2);
            }
        }
    }
}
