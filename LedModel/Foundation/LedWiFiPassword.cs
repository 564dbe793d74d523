/*
 * Packs an old and a new Wi-Fi password into one 64-byte block. Each password is ASCII-encoded
 * into its own 32-byte field: old first, new second.
 */
using System;
using System.Collections.Generic;

namespace LedModel.Foundation
{
    [Serializable]
    public class LedWiFiPassword
    {
        public LedWiFiPassword()
        {
            OldPassword = string.Empty;
            NewPassword = string.Empty;
        }

        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public byte[] ToBytes()
        {
            IList<byte> buffer = new List<byte>();

            byte[] temp = null;

            byte[] tempOldPassword = System.Text.Encoding.ASCII.GetBytes(this.OldPassword);
            // Shorter input is zero-padded to 32 bytes. Longer input keeps its length, and only
            // the first 32 bytes are copied. For example, a 40-character password keeps 31
            // characters plus a zero.
            if (tempOldPassword.Length < 32)
            {
                Array.Resize(ref tempOldPassword, 32);
            }
            // Byte 31 is always zeroed, so each field ends in a zero byte even when the input
            // fills or exceeds it.
            tempOldPassword[31] = 0;

            for (int j = 0; j < 32; j++)
            {
                buffer.Add(tempOldPassword[j]);
            }
            Array.Clear(tempOldPassword, 0, tempOldPassword.Length);
            tempOldPassword = null;

            byte[] tempNewPassword = System.Text.Encoding.ASCII.GetBytes(this.NewPassword);
            if (tempNewPassword.Length < 32)
            {
                Array.Resize(ref tempNewPassword, 32);
            }
            // The new password gets the same treatment and fills offsets 32 to 63.
            tempNewPassword[31] = 0;
            for (int j = 0; j < 32; j++)
            {
                buffer.Add(tempNewPassword[j]);
            }
            Array.Clear(tempNewPassword, 0, tempNewPassword.Length);
            tempNewPassword = null;

            temp = new byte[buffer.Count];
            buffer.CopyTo(temp, 0);
            buffer.Clear();
            buffer = null;

            return temp;
        }
    }
}
