/*
 * Defines a code range and turns it into dot-matrix glyph data plus a 12-byte header. Subclasses
 * set StartAddress and EndAddress and implement GetBmpDataBytes for a single code. ToBmpDataBytes
 * walks the whole range, concatenates each glyph's bytes and records the caller's offset. ToBytes
 * writes start, end and that offset, so ToBmpDataBytes must run first for the header to carry the
 * right offset.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using LedModel.Foundation;
using LedModel.Const;

namespace LedModel.Encoding
{
	/// <summary>
	/// 字符编码类
	/// </summary>
	[Serializable]
	public abstract class LedEncoding
	{
		public LedEncoding()
		{
			StartAddress = 0;
			EndAddress = 0;
			DataOffset = 0;
		}
		
		/// <summary>
		/// 获取对应编码的点阵数据
		/// </summary>
		/// <param name="code">编码</param>
		/// <param name="font">字体名称</param>
		/// <param name="size">字符宽高大小</param>
		/// <param name="verticalStretch">字符垂直拉伸</param>
		/// <param name="couplet">字符倍高</param>
		/// <returns></returns>
		public abstract byte[] GetBmpDataBytes(int code,Font font,Size size,int verticalStretch,bool couplet);
		
		/// <summary>
		/// 开始地址
		/// </summary>
		/// <value>开始地址</value>
		public int StartAddress{get;set;}
		
		/// <summary>
		/// 结束地址
		/// </summary>
		/// <value>结束地址</value>
		public int EndAddress{get;set;}
		
		/// <summary>
		/// 数据偏移量
		/// </summary>
		/// <value>数据偏移量</value>
		protected int DataOffset{get;set;}
		
		/// <summary>
		/// 转字节数组
		/// </summary>
		/// <returns>字节数组</returns>
		public virtual byte[] ToBytes()
		{
			List<byte> temp = new List<byte>();
			byte[] data = null;
			
			// Each of the three values is written as four bytes, least significant first; for
			// example StartAddress 0xA1A1 becomes A1 A1 00 00.
			temp.Add((byte)(this.StartAddress & 0xFF));
			temp.Add((byte)((this.StartAddress >> 8) & 0xFF));
			temp.Add((byte)((this.StartAddress >> 16) & 0xFF));
			temp.Add((byte)((this.StartAddress >> 24) & 0xFF));
			temp.Add((byte)(this.EndAddress & 0xFF));
			temp.Add((byte)((this.EndAddress >> 8) & 0xFF));
			temp.Add((byte)((this.EndAddress >> 16) & 0xFF));
			temp.Add((byte)((this.EndAddress >> 24) & 0xFF));
			temp.Add((byte)(this.DataOffset & 0xFF));
			temp.Add((byte)((this.DataOffset >> 8) & 0xFF));
			temp.Add((byte)((this.DataOffset >> 16) & 0xFF));
			temp.Add((byte)((this.DataOffset >> 24) & 0xFF));
			
			data = new byte[temp.Count];
			temp.CopyTo(data,0);
			temp.Clear();
			temp = null;
			
			return data;
		}
		
		/// <summary>
		/// 转点阵数据字节数组
		/// </summary>
		/// <param name="dataOffset">数据偏移量</param>
		/// <param name="font">字体</param>
		/// <param name="size">字符宽高大小</param>
		/// <param name="verticalStretch">字符垂直拉伸</param>
		/// <param name="couplet">字符倍高</param>
		/// <returns>点阵数据字节数组</returns>
		public virtual byte[] ToBmpDataBytes(int dataOffset,Font font,Size size,int verticalStretch,bool couplet)
		{
			IList<byte> temp = new List<byte>();
			byte[] data = null;
			
			// The range includes both ends, so ASCII's 0 to 127 gives 128 codes.
			int count = this.EndAddress - this.StartAddress + 1;
			byte[] tempData = null;
			for(int i=0;i<count;i++)
			{
				tempData = this.GetBmpDataBytes(i+this.StartAddress,font,size,verticalStretch,couplet);
				// Codes that return null or no bytes add nothing, so the output can be shorter
				// than the code count times the glyph size.
				if(tempData != null && tempData.Length > 0)
				{
					for(int k=0;k<tempData.Length;k++)
					{
						temp.Add(tempData[k]);
					}
					// The glyph array is zeroed after its bytes are copied out.
					Array.Clear(tempData,0,tempData.Length);
				}
			}
			tempData = null;
			
			// The offset is only stored for ToBytes; it does not change the data returned here.
			this.DataOffset = dataOffset;
			
			data = new byte[temp.Count];
			temp.CopyTo(data,0);
			temp.Clear();
			temp = null;
			
			return data;
		}
		
		public virtual void Copy(LedEncoding encoding)
		{
			// Only the range is copied; DataOffset keeps this instance's value.
			this.StartAddress = encoding.StartAddress;
			this.EndAddress = encoding.EndAddress;
		}
	}
}
