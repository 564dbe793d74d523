/*
 * Builds and checks the binary frames of the LED device protocol: a header, payload, two status
 * bytes, a CRC-16 and an end byte, optionally preceded by a 10-byte MAC-and-password prefix for
 * network links. Send_Pack turns a payload (raw bytes, or an object with a public parameterless
 * ToBytes method) into numbered frames through Pack_Frame. Check_Pack validates a received frame
 * and extracts its fields. Head_Len gives both sides the same field layout, which grows when the
 * version byte is 0x34 or higher.
 */
using System;
using System.Collections.Generic;
using LedModel.Const;

namespace LedCommunication
{
    /// <summary>
    /// 单条命令的封包/解包：帧头(0x78发送/0x79应答)、版本、地址(2，版本>=0x34时再加4字节地址偏移)、命令、
    /// 帧号(4)、长度(2)、数据(<=1024)、状态(2)、CRC低、CRC高、0xA5；网络通讯时帧前加10字节MAC和密码前缀
    /// </summary>
    public class protocol_single_cmd
    {
        public const int PREFIX_LEN = 10;

        /// <summary>CRC-16 (0xFFFF, 0xA001)</summary>
        public static ushort CRC16(byte[] buf, int offset, int count)
        {
            // Initial value 0xFFFF with the reflected polynomial 0xA001, shifted right bit by bit,
            // matches CRC-16/MODBUS; callers store the low byte first.
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= buf[i];
                for (int j = 0; j < 8; j++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// 11 bytes cover head, version, two address bytes, command, four frame-number bytes and
        /// two length bytes; newer versions insert AddressOffsetLength bytes after the address,
        /// which Pack_Frame leaves zero, so later fields are located by counting back from this
        /// length.
        /// </summary>
        public static int Head_Len(byte version)
        {
            return version >= 0x34 ? 11 + LedCommunicationConst.AddressOffsetLength : 11;
        }

        /// <summary>
        /// 10字节前缀：MAC(6)、密码校验(2)、前8字节的CRC
        /// </summary>
        public static byte[] MacandPassword_Prefix(string mac, string pwd)
        {
            byte[] prefix = new byte[PREFIX_LEN];
            // Separators are stripped and the string is left-padded with 'F', so a null or empty
            // MAC becomes six 0xFF bytes; only the first 12 characters are read, and a non-hex
            // character makes Convert.ToByte throw.
            string m = (mac ?? "").Replace("-", "").Replace(":", "").PadLeft(12, 'F');
            for (int i = 0; i < 6; i++)
                prefix[i] = Convert.ToByte(m.Substring(i * 2, 2), 16);
            ushort p = Password_Code(pwd);
            // The password code goes high byte first, while the prefix CRC below goes low byte
            // first.
            prefix[6] = (byte)(p >> 8);
            prefix[7] = (byte)p;
            ushort crc = CRC16(prefix, 0, 8);
            prefix[8] = (byte)crc;
            prefix[9] = (byte)(crc >> 8);
            return prefix;
        }

        public static ushort Password_Code(string pwd)
        {
            if (string.IsNullOrEmpty(pwd))
                return 0;
            byte[] b = System.Text.Encoding.ASCII.GetBytes(pwd);
            return CRC16(b, 0, b.Length);
        }

        public static byte[] Pack_Frame(byte head, byte version, int address, byte cmd, int frame, byte[] data, int offset, int len, ushort status)
        {
            int hl = Head_Len(version);
            // Five trailing bytes follow the payload: two status bytes, two CRC bytes and the end
            // marker.
            byte[] f = new byte[hl + len + 5];
            f[0] = head;
            f[1] = version;
            f[2] = (byte)address;
            f[3] = (byte)(address >> 8);
            // With an 11-byte header the command is at index 4, the frame number at 5 to 8 and the
            // length at 9 and 10, all little-endian; frame 0x01020304 is written 04 03 02 01.
            f[hl - 7] = cmd;
            for (int i = 0; i < 4; i++)
                f[hl - 6 + i] = (byte)(frame >> (8 * i));
            f[hl - 2] = (byte)len;
            f[hl - 1] = (byte)(len >> 8);
            if (len > 0)
                Array.Copy(data, offset, f, hl, len);
            f[hl + len] = (byte)status;
            f[hl + len + 1] = (byte)(status >> 8);
            ushort crc = CRC16(f, 0, hl + len + 2);
            f[hl + len + 2] = (byte)crc;
            f[hl + len + 3] = (byte)(crc >> 8);
            f[hl + len + 4] = LedCommunicationConst.ProtocolEnd;
            return f;
        }

        public static IList<byte[]> Send_Pack(int address, int frame, LedModel.Enum.LedCmdType cmd, object sendData, bool withPrefix, string mac, string pwd, byte version)
        {
            byte[] data;
            if (sendData == null)
                data = new byte[0];
            else if (sendData is byte[])
                data = (byte[])sendData;
            else
            {
                // Without a ToBytes method no frames are built and null is returned; a null result
                // from ToBytes counts as an empty payload.
                System.Reflection.MethodInfo mi = sendData.GetType().GetMethod("ToBytes", Type.EmptyTypes);
                if (mi == null)
                    return null;
                data = (byte[])mi.Invoke(sendData, null) ?? new byte[0];
            }
            byte[] prefix = withPrefix ? MacandPassword_Prefix(mac, pwd) : new byte[0];
            List<byte[]> list = new List<byte[]>();
            int pos = 0;
            // The do-while yields at least one frame, so an empty payload still produces one frame
            // of length 0.
            do
            {
                // Chunks are at most FrameLength bytes and numbered consecutively from frame; a
                // payload 2.5 times FrameLength gives three frames, the last half full, each with
                // the same prefix.
                int n = Math.Min(LedCommunicationConst.FrameLength, data.Length - pos);
                byte[] f = Pack_Frame(LedCommunicationConst.ProtocolSendHead, version, address, (byte)cmd, frame + list.Count, data, pos, n, 0);
                byte[] one = new byte[prefix.Length + f.Length];
                prefix.CopyTo(one, 0);
                f.CopyTo(one, prefix.Length);
                list.Add(one);
                pos += n;
            } while (pos < data.Length);
            return list;
        }

        /// <summary>
        /// 检查一帧(不含前缀)：帧头、版本、长度、尾、CRC；正确时给出命令、帧号、数据、状态
        /// </summary>
        public static bool Check_Pack(byte[] buf, int offset, out byte cmd, out int frame, out byte[] data, out ushort status)
        {
            cmd = 0; frame = 0; data = null; status = 0;
            // 16 bytes is the smallest frame with an 11-byte header and no payload; outputs stay
            // zero or null on every false return.
            if (buf == null || buf.Length - offset < 16)
                return false;
            byte version = buf[offset + 1];
            if ((buf[offset] != LedCommunicationConst.ProtocolSendHead && buf[offset] != LedCommunicationConst.ProtocolReceiveHead)
                || Array.IndexOf(LedCommunicationConst.ProtocolSendVersionList, version) < 0)
                return false;
            int hl = Head_Len(version);
            if (buf.Length - offset < hl + 5)
                return false;
            int len = buf[offset + hl - 2] | (buf[offset + hl - 1] << 8);
            // A length over FrameLength is rejected before further indexing, and the end marker
            // must sit right after the CRC.
            if (len > LedCommunicationConst.FrameLength || buf.Length - offset < hl + len + 5 || buf[offset + hl + len + 4] != LedCommunicationConst.ProtocolEnd)
                return false;
            ushort crc = CRC16(buf, offset, hl + len + 2);
            if (buf[offset + hl + len + 2] != (byte)crc || buf[offset + hl + len + 3] != (byte)(crc >> 8))
                return false;
            cmd = buf[offset + hl - 7];
            frame = BitConverter.ToInt32(buf, offset + hl - 6);
            data = new byte[len];
            Array.Copy(buf, offset + hl, data, 0, len);
            status = (ushort)(buf[offset + hl + len] | (buf[offset + hl + len + 1] << 8));
            return true;
        }
    }
}
