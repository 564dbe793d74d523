/*
 * Reassembles framed packets from serial-port chunks passed to the rs232_recv_buf_over override,
 * keeping partial data in rbuf between calls. A frame starts with the receive head byte and an
 * accepted version byte. The version byte decides where the two-byte data length sits and how many
 * fixed bytes surround the data. A frame is complete once that many bytes are held and its last
 * byte is the end marker; it is then copied out and posted to the registered form's thread. A bad
 * length or end marker resets the state and posts a null buffer with the error flag set.
 */
using System;
using System.Windows.Forms;
using com_RS232;

using LedModel.Const;

namespace TcpUdpRsServer
{    
    public class RS232_obj_class : rs232_Form
    {
        /// <summary>
        /// comport and bt are passed through unchanged from the receive call; buf holds one whole
        /// frame, or is null when is_er_pack_flag is true.
        /// </summary>
        public delegate void Rs232RecvCallBack( string comport, string bt, byte[] buf, bool is_er_pack_flag);
        Rs232RecvCallBack m_function;
        Form m_thisptr;
        /// <summary>
        /// Stays true until set_callback_formptr runs, and is the value rs232_recv_buf_over returns
        /// on every path.
        /// </summary>
        bool is_no_set_callback_function = true;
        public void set_callback_formptr(Form _thisptr, Rs232RecvCallBack _function )
        {
            m_thisptr = _thisptr;
            m_function = _function;
            is_no_set_callback_function = false;
        }

        /// <summary>
        /// Byte indexes of the high and low halves of the data length, and the count of frame bytes
        /// that are not data; is_ver_byte_ok rewrites all three whenever a version byte matches.
        /// </summary>
        int LenH = 10;
        int LenL = 9;
        int other_len_no_datalen = 16;
        
        /// <summary>
        /// Holds the one frame in progress, 8193 bytes at most.
        /// </summary>
        byte[] rbuf = new byte[1024*8 + 1];

        int rbuf_true_len;
        int cur_data_N = -1;
        /// <summary>
        /// -1 until the length field has been read.
        /// </summary>
        int cur_calc_total_len = -1;
        /// <summary>
        /// Forgets held bytes and the length, so the next chunk is parsed as if nothing were held.
        /// </summary>
        public override void Reset_func(string erstr = "未知")
        {
            rbuf_true_len = 0;
            cur_data_N = -1;
            cur_calc_total_len = -1;
        }
        
        /// <summary>
        /// Clamps a copy so it ends inside rbuf, e.g. offset 8190 with len 10 gives 3 and the rest
        /// is dropped.
        /// </summary>
        int fit_len(int offset, int len)
        {
            return Math.Min(len, rbuf.Length - offset);
        }

        /// <summary>
        /// A match also selects the frame layout, so this must run before the length is read:
        /// versions from 0x34 up use indexes 13/14 with 20 fixed bytes, lower ones 9/10 with 16.
        /// </summary>
        bool is_ver_byte_ok(byte b)
        {
            for (int i = 0; i < LedCommunicationConst.ProtocolReceiveVersionList.Length; ++i)
            {
                if (b == LedCommunicationConst.ProtocolReceiveVersionList[i])
                {
                    if( b >= 0x34 )
                    {
                        other_len_no_datalen = 20;
                        LenH = 14;
                        LenL = 13;
                    }
                    else
                    {
                        other_len_no_datalen = 16;
                        LenH = 10;
                        LenL = 9;
                    }
                    return true;
                }
            }
            return false;
        }

        public override bool rs232_recv_buf_over(string comport, string bt, byte[] buf)
        {
            bool is_recv_end_flag = false;
            // Nothing held and a one-byte chunk: it is kept only if it is the head byte, otherwise
            // dropped.
            if (rbuf_true_len == 0 && buf.Length == 1)
            {
                if (buf[0] == LedCommunicationConst.ProtocolReceiveHead)
                {
                    rbuf[0] = buf[0];
                    rbuf_true_len = 1;
                }
            }
            else if (rbuf_true_len == 1)
            {
                // Only the head is held, so the first byte of this chunk must be the version.
                if (is_ver_byte_ok(buf[0]))
                {
                    int n = fit_len(1, buf.Length);
                    Array.Copy(buf, 0, rbuf, 1, n);
                    rbuf_true_len += n;

                    if (rbuf_true_len >= (LenH+1))
                    {
                        // Big-endian length, e.g. in the lower layout rbuf[10]=0x01 and
                        // rbuf[9]=0x02 give N=258 and total 274, so the end marker is checked at
                        // index 273.
                        cur_data_N = ((rbuf[LenH] << 8) | rbuf[LenL]);
                        cur_calc_total_len = cur_data_N + other_len_no_datalen;
                        // An oversized length is rejected at once instead of waiting for more
                        // bytes.
                        if (cur_data_N > LedCommunicationConst.FrameLength)
                        {
                            Reset_func("实际读出的长度出错");
                            call_CB_async(comport, bt, null, true);
                            return is_no_set_callback_function;
                        }
                        if (rbuf_true_len >= cur_calc_total_len)
                        {
                            if (rbuf[cur_calc_total_len - 1] == LedCommunicationConst.ProtocolEnd)
                            {
                                is_recv_end_flag = true;
                            }
                            else
                            {
                                Reset_func("尾部标志不正确1");
                                call_CB_async(comport, bt, null, true);
                                return is_no_set_callback_function;
                            }
                        }
                    }


                }
                else
                {
                    Reset_func("版本字节不正确");
                    // After the reset the same chunk is parsed again from scratch, so a head byte
                    // inside it can still start a frame.
                    return rs232_recv_buf_over(comport, bt, buf);
                }
            }
            else if (rbuf_true_len == 0 && buf.Length >= 2)
            {
                // Scans for a head byte followed by an accepted version; bytes before it are
                // discarded, and a chunk with no such pair is dropped whole, including one whose
                // head is its final byte.
                int tmplen = buf.Length - 1;
                for (int i = 0; i < tmplen; ++i)
                {
                    if (buf[i] == LedCommunicationConst.ProtocolReceiveHead && is_ver_byte_ok(buf[i + 1]))
                    {
                        int n = fit_len(0, buf.Length - i);
                        Array.Copy(buf, i, rbuf, 0, n);
                        rbuf_true_len = n;

                        if (rbuf_true_len >= (LenH + 1))
                        {
                            cur_data_N = ((rbuf[LenH] << 8) | rbuf[LenL]);
                            cur_calc_total_len = cur_data_N + other_len_no_datalen;
                            if (cur_data_N > LedCommunicationConst.FrameLength)
                            {
                                Reset_func("实际读出的长度出错");
                                call_CB_async(comport, bt, null, true);
                                return is_no_set_callback_function;
                            }
                            if (rbuf_true_len >= cur_calc_total_len)
                            {
                                if (rbuf[cur_calc_total_len - 1] == LedCommunicationConst.ProtocolEnd)
                                {
                                    is_recv_end_flag = true;
                                }
                                else
                                {
                                    Reset_func("尾部标志不正确2");
                                    call_CB_async(comport, bt, null, true);
                                    return is_no_set_callback_function;
                                }
                            }
                        }
                        // Only the first pair is used; a later frame start in the same chunk is
                        // copied along as part of this frame's bytes.
                        break;
                    }
                }
            }
            else if (rbuf_true_len >= 2 && rbuf_true_len < (LenH+1) )
            {
                int n = fit_len(rbuf_true_len, buf.Length);
                Array.Copy(buf, 0, rbuf, rbuf_true_len, n);
                rbuf_true_len += n;

                if (rbuf_true_len >= (LenH + 1))
                {
                    cur_data_N = ((rbuf[LenH] << 8) | rbuf[LenL]);
                    cur_calc_total_len = cur_data_N + other_len_no_datalen;
                    if (cur_data_N > LedCommunicationConst.FrameLength)
                    {
                        Reset_func("实际读出的长度出错");
                        call_CB_async(comport, bt, null, true);
                        return is_no_set_callback_function;
                    }
                    if (rbuf_true_len >= cur_calc_total_len)
                    {
                        if (rbuf[cur_calc_total_len - 1] == LedCommunicationConst.ProtocolEnd)
                        {
                            is_recv_end_flag = true;
                        }
                        else
                        {
                            Reset_func("尾部标志不正确3");
                            call_CB_async(comport, bt, null, true);
                            return is_no_set_callback_function;
                        }
                    }
                }
            }
            else if ( rbuf_true_len >=  (LenH+1) )
            {
                int n = fit_len(rbuf_true_len, buf.Length);
                Array.Copy(buf, 0, rbuf, rbuf_true_len, n);
                rbuf_true_len += n;

                if (rbuf_true_len >= cur_calc_total_len)
                {
                    if (rbuf[cur_calc_total_len - 1] == LedCommunicationConst.ProtocolEnd)
                    {
                        is_recv_end_flag = true;
                    }
                    else
                    {
                        Reset_func("尾部标志不正确4");
                        call_CB_async(comport, bt, null, true);
                        return is_no_set_callback_function;
                    }
                }
            }
            if (is_recv_end_flag)
            {
                // Copies exactly one frame out; bytes in the chunk after the end marker are thrown
                // away by the reset.
                byte[] return_buf = new byte[cur_calc_total_len];
                Array.Copy(rbuf, 0, return_buf, 0, cur_calc_total_len);
                Reset_func("is_recv_end_flag");

                call_CB_async(comport, bt, return_buf, false);
                return is_no_set_callback_function;
            }
            else
            {
                return is_no_set_callback_function;
            }
        }
        /// <summary>
        /// Does nothing until a callback is registered.
        /// </summary>
        void call_CB_async(string comport, string bt, byte[] return_buf, bool is_er_pack_flag)
        {
            if (!is_no_set_callback_function)
            {
                // BeginInvoke queues the call on the form's thread and returns at once; return_buf
                // is a fresh array, so later reuse of rbuf cannot change what the callback sees.
                m_thisptr.BeginInvoke(new MethodInvoker(() => { m_function(comport, bt, return_buf, is_er_pack_flag); }));
            }
        }
    }
}
