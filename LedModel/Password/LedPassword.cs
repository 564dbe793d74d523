/*
 * Serializes password settings into fixed-width byte blocks. The base class writes two 32-byte
 * ASCII fields, send password first and then receive password. The user variant puts an enable
 * flag before them, and the Wi-Fi variant keeps the base layout.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LedModel.Password
{
    [Serializable]
    // 密碼類別
    public class LedPassword
    {
        // 建構元
        public LedPassword()
        {
            // Empty strings keep ToBytes from handing null to the encoder, and an empty password
            // becomes 32 zero bytes.
            SourcePassword = string.Empty;
            DestinationPassword = string.Empty;
        }

        // 傳送密碼
        public string SourcePassword { get; set; }

        // 接收密碼
        public string DestinationPassword { get; set; }

        // 轉換成byte
        public virtual byte[] ToBytes()
        {
            IList<byte> bytes = new List<byte>();
            byte[] retn = null;

            // 傳送密碼
            byte[] sourcePassword = System.Text.Encoding.ASCII.GetBytes(SourcePassword);
            // Shorter passwords are zero-padded to 32 bytes, while longer ones are not resized and
            // only their first 32 bytes are read below; for example "abc" gives 61 62 63 followed
            // by 29 zeros.
            if (sourcePassword.Length < 32) Array.Resize(ref sourcePassword, 32);
            // Forcing byte 31 to zero keeps each field terminated, so at most 31 characters
            // survive and a 40-character password loses its last 9.
            sourcePassword[31] = 0;
            for (int i = 0; i < 32; i++) bytes.Add(sourcePassword[i]);
            // Wipes the temporary copy of the password once its bytes are appended.
            Array.Clear(sourcePassword, 0, sourcePassword.Length);
            sourcePassword = null;

            // 接收密碼
            byte[] destinationPassword = System.Text.Encoding.ASCII.GetBytes(DestinationPassword);
            if (destinationPassword.Length < 32) Array.Resize(ref destinationPassword, 32);
            destinationPassword[31] = 0;
            for (int i = 0; i < 32; i++) bytes.Add(destinationPassword[i]);
            Array.Clear(destinationPassword, 0, destinationPassword.Length);
            destinationPassword = null;

            // 轉成byte陣列
            retn = new byte[bytes.Count];
            bytes.CopyTo(retn, 0);
            bytes.Clear();
            bytes = null;

            return retn;
        }
    }

    [Serializable]
    // 使用者密碼類別
    public class LedUserPassword : LedPassword
    {
        // 建構元
        public LedUserPassword()
        {
            Enabled = true;
        }

        // 啟用密碼
        public bool Enabled { get; set; }

        // 轉成byte陣列
        public override byte[] ToBytes()
        {
            IList<byte> bytes = new List<byte>();
            byte[] retn = null;

            // 啟用密碼
            bytes.Add(Convert.ToByte(Enabled));

            // 轉成byte陣列
            byte[] password = base.ToBytes();
            if (password != null && password.Length > 0)
            {
                for (int i = 0; i < password.Length; i++)
                    bytes.Add(password[i]);
                Array.Clear(password, 0, password.Length);
            }
            password = null;

            // 轉成byte陣列
            retn = new byte[bytes.Count];
            bytes.CopyTo(retn, 0);
            bytes.Clear();
            bytes = null;

            return retn;
        }
    }

    [Serializable]
    // Wi-fi密碼類別
    public class LedWiFiPassword : LedPassword
    {
        // 建構元
        public LedWiFiPassword() { }
    }
}
