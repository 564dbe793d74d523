/*
 * Pairs a command's bytes with user password bytes. ToBytes joins them into one array, command
 * first and password after. Dispose zeroes both arrays in place and drops them.
 */
using System;
using System.Collections.Generic;

namespace LedModel.Data
{
    [Serializable]
    public class ProcessSingleCommand
    {
        public ProcessSingleCommand()
        {
            this.SingleCommandBytes = null;
            this.UserPasswordBytes = null;
        }

        public byte[] SingleCommandBytes
        {
            get;
            set;
        }
        public byte[] UserPasswordBytes
        {
            get;
            set;
        }

        public byte[] ToBytes()
        {
            // Gathers bytes in a list and copies them out, so either part may be null or empty.
            // With 6 command bytes and 4 password bytes the result has 10 bytes, with the command
            // at indexes 0-5 and the password at 6-9.
            IList<byte> listRes = new List<byte>();
            byte[] byRes = null;

            if (this.SingleCommandBytes != null && this.SingleCommandBytes.Length > 0)
            {
                for (int i = 0; i < this.SingleCommandBytes.Length; i++)
                {
                    listRes.Add(this.SingleCommandBytes[i]);
                }
            }

            if (this.UserPasswordBytes != null && this.UserPasswordBytes.Length > 0)
            {
                for (int i = 0; i < this.UserPasswordBytes.Length; i++)
                {
                    listRes.Add(this.UserPasswordBytes[i]);
                }
            }

            // When both parts are null or empty, the method returns null rather than an empty
            // array.
            if (listRes.Count > 0)
            {
                byRes = new byte[listRes.Count];
                listRes.CopyTo(byRes, 0);
            }

            listRes.Clear();
            listRes = null;

            return byRes;
        }

        /// <summary>
        /// Non-empty arrays are zeroed in place, so any caller still holding the same array sees
        /// zeros. Zero-length arrays are left assigned.
        /// </summary>
        public void Dispose()
        {
            if (this.SingleCommandBytes != null && this.SingleCommandBytes.Length > 0)
            {
                Array.Clear(this.SingleCommandBytes, 0, this.SingleCommandBytes.Length);
                this.SingleCommandBytes = null;
            }
            if (this.UserPasswordBytes != null && this.UserPasswordBytes.Length > 0)
            {
                Array.Clear(this.UserPasswordBytes, 0, this.UserPasswordBytes.Length);
                this.UserPasswordBytes = null;
            }
        }
    }
}
