using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using LedControl;
using LedController.Common;
using LedModel.Enum;
using LedModel.Factory;
using LedModel.Foundation;
using LedModel.SensitiveWord;
using LedResources;
using Xunit;

namespace LedTests
{
    // Library jobs 21 to 27 of SCOPE.md, through the public calls a caller makes.
    public class LibraryTests
    {
        /// <summary>
        /// The ParseXml methods take a node, so the text each ToXml writes is parsed here and its
        /// root element handed back.
        /// </summary>
        static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void DataSource_MySqlClientRunsSqlOnMariaDb_AndFactoryNamesEachKind()
        {
            Assert.Equal("3306", LedDataSourceFactory.CreatePort(LedDataSourceType.MySQL));
            Assert.Equal("1433", LedDataSourceFactory.CreatePort(LedDataSourceType.SQLServer));
            Assert.Equal("1521", LedDataSourceFactory.CreatePort(LedDataSourceType.Oracle));
            // The templates are format strings: the host fills {0} and the port {1}, giving
            // "db,1433" here.
            Assert.StartsWith("Data Source=db,1433;", string.Format(LedDataSourceFactory.CreateConnectionString(LedDataSourceType.SQLServer), "db", 1433, "d", "u", "p"));
            Assert.Contains("(HOST = db)(PORT = 1521)", string.Format(LedDataSourceFactory.CreateConnectionString(LedDataSourceType.Oracle), "db", 1521, "d", "u", "p"));
            // no SQL Server on this machine and no Oracle provider: each call says it failed
            LedModel.DataSource.Client.LedIClient sql = LedDataSourceFactory.CreateClient(LedDataSourceType.SQLServer, "Data Source=127.0.0.1,1;Connect Timeout=1");
            Assert.IsType<LedModel.DataSource.Client.LedSQLServerClient>(sql);
            Assert.Null(sql.ExecuteDataTable("select 1"));
            Assert.Equal(-1, sql.ExecuteSql("select 1"));
            LedModel.DataSource.Client.LedIClient oracle = LedDataSourceFactory.CreateClient(LedDataSourceType.Oracle, "Provider=none;");
            Assert.Equal(-1, oracle.ExecuteSql("select 1"));
            Assert.Null(oracle.ExecuteDataTable("select 1"));
            Assert.Equal("error", oracle.ExecuteDataReader("select 1"));

            string cs = string.Format(LedDataSourceFactory.CreateConnectionString(LedDataSourceType.MySQL), "127.0.0.1", LedDataSourceFactory.CreatePort(LedDataSourceType.MySQL), "ledtest", "led", "led");
            LedModel.DataSource.Client.LedIClient client = LedDataSourceFactory.CreateClient(LedDataSourceType.MySQL, cs);   // one client, several calls
            // Dropping first lets a rerun start from an empty table, whatever the last run left
            // behind.
            client.ExecuteSql("drop table if exists t_led");
            client.ExecuteSql("create table t_led (id int primary key, txt varchar(32))");
            // ExecuteSql returns the affected row count, 2 for this two-row insert.
            Assert.Equal(2, client.ExecuteSql("insert into t_led values (1, '屏一'), (2, 'two')"));
            // ExecuteDataReader gives the single selected value back as a string.
            Assert.Equal("屏一", client.ExecuteDataReader("select txt from t_led where id = 1"));
            DataTable dt = client.ExecuteDataTable("select * from t_led order by id");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("two", dt.Rows[1]["txt"]);
            Assert.Equal("error", client.ExecuteDataReader("select * from no_such_table"));
            Assert.Equal(-1, client.ExecuteSql("insert into no_such_table values (1)"));
            Assert.Null(client.ExecuteDataTable("select * from no_such_table"));
        }

        [Fact]
        public void Settings_SavedAsXmlAndReadBack()
        {
            // Italic and Strikeout stay false, so the round trip checks the defaults as well as
            // the flags that were set.
            LedFont font = new LedFont { FamilyName = "宋体", Size = 10.5f, Bold = true, Underline = true };
            LedFont f2 = LedFont.ParseXml(Node(font.ToXml()));
            Assert.Equal(new object[] { "宋体", 10.5f, true, false, true, false }, new object[] { f2.FamilyName, f2.Size, f2.Bold, f2.Italic, f2.Underline, f2.Strikeout });

            LedAnimationEffectsSetting a = new LedAnimationEffectsSetting { Name = "flash", Kerning = 3 };
            LedAnimationEffectsSetting a2 = LedAnimationEffectsSetting.ParseXml(Node(a.ToXml()));
            Assert.Equal("flash", a2.Name);
            Assert.Equal(3, a2.Kerning);

            // The entry holds characters that XML must escape, so equality after parsing shows
            // ToXml escapes them and ParseXml restores them.
            LedSensitiveWord w = new LedSensitiveWord { Enabled = true, WordEntry = "abc|<d&e>" };
            LedSensitiveWord w2 = LedSensitiveWord.ParseXml(Node(w.ToXml()));
            Assert.True(w2.Enabled);
            Assert.Equal("abc|<d&e>", w2.WordEntry);
        }

        [Fact]
        public void DeviceData_Decoded()
        {
            // A 36-byte heartbeat: the network ID text from offset 0, zero-padded to 32 bytes,
            // then on/off at 32, signal at 33, and the item number low byte first at 34, so 0x34,
            // 0x12 gives 0x1234.
            byte[] hb = new byte[36];
            System.Text.Encoding.UTF8.GetBytes("C16-0001").CopyTo(hb, 0);
            hb[32] = 1; hb[33] = 80; hb[34] = 0x34; hb[35] = 0x12;
            LedHeartbeat h = LedHeartbeat.Parse(hb);
            Assert.Equal("C16-0001", h.NetworkID);
            Assert.Equal(1, h.OnOffState);
            Assert.Equal(80, h.SignalStrength);
            Assert.Equal(0x1234, h.PlayingItemNo);

            // Little-endian fields: 03 01 gives 3 + 256 = 259 frames, 00 04 gives 1024, and 10 27
            // gives 0x2710 = 10000.
            LedReadback r = LedReadback.Parse(new byte[] { 3, 1, 0, 0, 0, 4, 0x10, 0x27, 0, 0 });
            Assert.Equal(259, r.TotalFrames);
            Assert.Equal(1024, r.FrameLength);
            Assert.Equal(10000, r.DataLength);

            LedLunarDateTime l = LedLunarDateTime.Parse("2026-10-23");
            Assert.Equal(new[] { 2026, 10, 23 }, new[] { l.Year, l.Month, l.Day });
            // A slash-separated string is not read as a date here: its Year equals that of a
            // default instance.
            Assert.Equal(new LedLunarDateTime().Year, LedLunarDateTime.Parse("2026/10/23").Year);
        }

        [Fact]
        public void ControlBytes_RoutingRoundTripLuminanceStartAndClose()
        {
            LedRoutingSetting rs = new LedRoutingSetting { ScanTypeIndex = 1, RoutingIndex = 0 };
            // DefaultSetting fills the block from the scan type and routing indexes, so the fields
            // set next override those defaults.
            rs.DefaultSetting();
            rs.AbcdAsOE = 1; rs.AbcdOEValue = 2; rs.DataDirection = 1; rs.LtPolarity = 3;
            byte[] data = rs.GetData();
            Assert.Equal(93, data.Length);
            Assert.NotEqual(data[88], data[91]);
            LedRoutingSetting back = new LedRoutingSetting();
            back.SetData(data);
            // SetData followed by GetData reproduces all 93 bytes, so every field written is also
            // read back.
            Assert.Equal(data, back.GetData());
            foreach (int routing in new[] { 24, 27, 28, 29 })
            {
                LedRoutingSetting p = new LedRoutingSetting { ScanTypeIndex = 4, RoutingIndex = routing };
                p.DefaultSetting();
                // Each code is 15 with a different one of its low four bits cleared, one per row.
                Assert.Equal(new byte[] { 14, 13, 11, 7 }, p.GetData().Skip(68).Take(4));     // one line-select code per scan row
            }
            LedRoutingSetting r15 = new LedRoutingSetting { ScanTypeIndex = 4, RoutingIndex = 15 };
            r15.DefaultSetting();
            // Sorting makes this a permutation check: bytes 4 to 11 may hold the eight column
            // numbers in any order.
            Assert.Equal(new byte[] { 0, 1, 8, 9, 16, 17, 24, 25 }, r15.GetData().Skip(4).Take(8).OrderBy(x => x));   // each column once

            LedLuminance lum = new LedLuminance { LuminanceType = 1, ManualLuminance = 9, Hour1 = 7, Luminance8 = 3 };
            byte[] lv = lum.GetValue();
            // The first byte holds the array's own length.
            Assert.Equal(lv.Length, lv[0]);
            // Then come LuminanceType, a zero byte, ManualLuminance and Hour1; Luminance8 lands at
            // offset 27.
            Assert.Equal(new byte[] { 1, 0, 9, 7 }, new[] { lv[1], lv[2], lv[3], lv[4] });
            Assert.Equal(3, lv[27]);

            byte[] sc = new LedStartAndClose { IsInUse = 1, StartHour1 = 8, CloseMinute4 = 30 }.GetData();
            Assert.Equal(27, sc.Length);
            // IsInUse sits at offset 0, StartHour1 at 2 and CloseMinute4 at 18 of the 27 bytes.
            Assert.Equal(new byte[] { 1, 8, 30 }, new[] { sc[0], sc[2], sc[18] });
        }

        [Fact]
        public void XmlHelper_ReadInsertUpdateDelete()
        {
            // A fixed name in the temp folder, overwritten at the start of each run.
            string path = Path.Combine(Path.GetTempPath(), "led_xmlhelper_test.xml");
            File.WriteAllText(path, "<root><lang name=\"zh\">中文</lang></root>");
            Assert.Equal("中文", XmlHelper.Read(path, "root/lang", ""));
            Assert.Equal("zh", XmlHelper.Read(path, "root/lang", "name"));
            // An element name with an empty attribute appends a child element holding the text; an
            // empty element name with an attribute name adds that attribute to the node at the
            // path, and Read likewise returns inner text for an empty attribute.
            XmlHelper.Insert(path, "root", "item", "", "v1");
            XmlHelper.Insert(path, "root/lang", "", "code", "2052");
            Assert.Equal("v1", XmlHelper.Read(path, "root/item", ""));
            Assert.Equal("2052", XmlHelper.Read(path, "root/lang", "code"));
            XmlHelper.Update(path, "root/item", "", "v2");
            Assert.Equal("v2", XmlHelper.Read(path, "root/item", ""));
            XmlHelper.Delete(path, "root/lang", "code");
            XmlHelper.Delete(path, "root/item", "");
            // After Delete, reading a missing attribute or node gives "" rather than throwing.
            Assert.Equal("", XmlHelper.Read(path, "root/lang", "code"));
            Assert.Equal("", XmlHelper.Read(path, "root/item", ""));
        }

        [Fact]
        public void AppInfo_FallsBackToRegistryWhenWmiIsSilent()
        {
            // WMI reports no board serial on this machine, so the app info has to come from the
            // registry.
            Assert.Equal("", SystemTool.GetMainBoardSerialNumber());
            // The key must exist before GetAppInfo runs; the second call returning the same GUID
            // shows that the first call's value was kept, not generated again.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Led Control System V6\V6").Close();
            string info = SystemTool.GetAppInfo();
            Assert.True(Guid.TryParse(info, out Guid _), info);
            Assert.Equal(info, SystemTool.GetAppInfo());
        }

        [Fact]
        public void UdpListener_PrintsBroadcastReceivedOn1514()
        {
            TextWriter old = Console.Out;
            StringWriter sw = new StringWriter();
            // Synchronized because the listener thread writes while this thread reads sw.
            Console.SetOut(TextWriter.Synchronized(sw));
            try
            {
                // Main runs on a background thread so it does not keep the test process alive.
                new Thread(() => LedCommunication.UDPListener.Main()) { IsBackground = true }.Start();
                using (UdpClient u = new UdpClient())
                {
                    u.EnableBroadcast = true;
                    // Sends up to 50 times, 100 ms apart, until the text shows up, because
                    // datagrams sent before the listener has bound port 1514 are lost.
                    for (int i = 0; i < 50 && !sw.ToString().Contains("hello led"); i++)
                    {
                        u.Send(System.Text.Encoding.ASCII.GetBytes("hello led"), 9, new IPEndPoint(IPAddress.Broadcast, 1514));
                        Thread.Sleep(100);
                    }
                }
            }
            finally { Console.SetOut(old); }
            Assert.Contains("Received broadcast from", sw.ToString());
            Assert.Contains("hello led", sw.ToString());
        }
    }
}
