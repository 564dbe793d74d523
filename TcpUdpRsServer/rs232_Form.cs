/*
 * Opens a serial port (8 data bits, no parity, one stop bit) and reads it on a background thread.
 * Each chunk read goes to the virtual rs232_recv_buf_over, and status texts go to the virtual
 * Reset_func on open, failure, read error, send error and close. Open calls Close first, so each
 * instance has at most one port and one reader thread.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace com_RS232
{
    /// <summary>
    /// 串口基类：按名称和波特率打开串口，把读到的每一块数据交给 rs232_recv_buf_over
    /// </summary>
    public class rs232_Form
    {
        SerialPort sp;
        Thread read_thread;
        volatile bool is_rq_close;
        public string comport_name;
        public string bt;

        public virtual void Reset_func(string erstr = "未知")
        {
        }

        public virtual bool rs232_recv_buf_over(string comport, string bt, byte[] buf)
        {
            return true;
        }

        public bool Open(string comport, string baud)
        {
            Close();
            Reset_func("打开串口");
            comport_name = comport;
            bt = baud;
            try
            {
                // A baud text that is not a number throws inside the try, so Open returns false.
                sp = new SerialPort(comport, int.Parse(baud), Parity.None, 8, StopBits.One);
                // The 100 ms timeout lets the read loop wake and check is_rq_close; timeouts just
                // repeat the loop.
                sp.ReadTimeout = 100;
                sp.Open();
            }
            catch (Exception)
            {
                sp = null;
                Reset_func("打开串口失败");
                return false;
            }
            is_rq_close = false;
            read_thread = new Thread(read_loop) { IsBackground = true };
            read_thread.Start();
            return true;
        }

        void read_loop()
        {
            byte[] buf = new byte[2048];
            // Kept in a local because Close sets sp to null; once the port is closed, the loop
            // ends through the exception from Read.
            SerialPort p = sp;
            while (!is_rq_close)
            {
                int n;
                try
                {
                    // Read returns as soon as any bytes are available, so chunks need not match
                    // message boundaries.
                    n = p.Read(buf, 0, buf.Length);
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception)
                {
                    // When Close caused the failure, is_rq_close is set and no error is reported.
                    if (!is_rq_close)
                        Reset_func("串口读出错");
                    break;
                }
                byte[] chunk = new byte[n];
                Array.Copy(buf, chunk, n);
                rs232_recv_buf_over(comport_name, bt, chunk);
            }
        }

        public bool Send(byte[] buf)
        {
            try
            {
                // Before any Open, or after Close, sp is null; the exception is caught and
                // reported as a send error.
                sp.Write(buf, 0, buf.Length);
                return true;
            }
            catch (Exception)
            {
                Reset_func("串口发送出错");
                return false;
            }
        }

        public void Close()
        {
            is_rq_close = true;
            if (sp != null)
            {
                try { sp.Close(); } catch (Exception) { }
                sp = null;
                Reset_func("关闭串口");
            }
            // The Join is skipped when Close runs on the reader thread itself, for example from a
            // handler, because that thread would wait on itself. Otherwise the wait is at most 500
            // ms.
            if (read_thread != null && read_thread != Thread.CurrentThread)
                read_thread.Join(500);
            read_thread = null;
        }
    }
}
