using System;
using System.Diagnostics;
using System.IO;
using LedCardStub;
using TcpUdpRsServer;
using Xunit;

namespace LedTests
{
    // Job 18: requests from the editor (its stand-in, in its own process) over a real IpcChannel.
    public class IpcTests
    {
        internal static string Editor(params string[] requests)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LedEditorStub.exe") + " \"" + string.Join("\" \"", requests) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (Process p = Process.Start(psi))
            {
                // Reading all output before waiting keeps the child from blocking on a full pipe;
                // the read ends when the child exits.
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                return output;
            }
        }

        [Fact]
        public void EditorRequests_ReachTheCard_AndResultsComeBack()
        {
            LedCard card = new LedCard { TcpPort = 0, Password = "old", Log = s => { } };
            card.Start();
            try
            {
                using (FormHost h = new FormHost())
                {
                    // The second request has no pid and uses the password the first one has just
                    // set.
                    string output = Editor("cmd=0x2E;pid=LED-C16;pwd=old;newpwd=new", "cmd=0x17;pwd=new");
                    Assert.True(output.Contains("cmd 0x2E LED-C16: SUCCESS"), output + string.Join("\n", h.Items("listBox_recvList")));
                    Assert.Contains("cmd 0x17 : FAILED 没有输入对应的产品ID", output);
                    Assert.Equal("new", card.Password);
                    Assert.True(h.WaitLine("listBox_send_list", "IPC请求: 命令0x2E 产品ID LED-C16"));
                }
                // one cmd_order to two cards: the packed frames are reused with each card's own MAC and password
                LedCard card2 = new LedCard { UdpPort = 40031, TcpPort = 0, Mac = "112233445566", Password = "p2", Log = s => { } };
                card2.Start();
                try
                {
                    using (FormHost h = new FormHost())
                    {
                        string output = Editor("cmd=0x17;pid=LED-C16;pwd=new;order=5", "cmd=0x17;pid=C2;port=40031;mac=112233445566;pwd=p2;order=5");
                        Assert.Contains("order 5 cmd 0x17 LED-C16: SUCCESS", output);
                        Assert.Contains("order 5 cmd 0x17 C2: SUCCESS", output);
                    }
                }
                finally { card2.Stop(); }
                Form_main.Use_INTL();
                using (FormHost h = new FormHost())
                {
                    string output = Editor("-intl", "cmd=0x17;pid=LED-C16;pwd=new;mode=tcp");
                    Assert.Contains("cmd 0x17 LED-C16: FAILED TCP连接失败", output);
                }
            }
            finally { card.Stop(); }
        }
    }
}
