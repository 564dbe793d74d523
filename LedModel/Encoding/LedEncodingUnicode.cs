/*
 * Renders the codes from 0x4E00 to 0x9FC2 as full-size red-on-black glyphs and converts each to
 * dot-matrix bytes. Codes up to 0x9FA5 decode directly as characters. Codes above 0x9FA5 take
 * their strings from ChinesePunctuations.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;

using LedModel.Foundation;
using LedModel.Const;

namespace LedModel.Encoding
{
	/// <summary>
	/// Unicode编码
	/// </summary>
	[Serializable]
	public class LedEncodingUnicode : LedEncoding
	{
		public LedEncodingUnicode() : base()
		{
			StartAddress = 0x4E00;
			EndAddress = 0x9FC2;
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
		public override byte[] GetBmpDataBytes(int code,Font font,Size size,int verticalStretch,bool couplet)
		{
			List<byte> temp = new List<byte>();
			byte[] data = null;
			
			// UTF-16 decoding here expects the low byte first, so 0x4E00 is passed as 00 4E.
			string info = System.Text.Encoding.GetEncoding("Unicode").GetString(new byte[]{(byte)(code&0x00FF),(byte)((code&0xFF00)>>8)});
			// Codes past 0x9FA5 index ChinesePunctuations from 0: 0x9FA6 maps to entry 0 and
			// 0x9FC2 to entry 28, so the array must hold at least 29 entries.
			if(code > 0x9FA5)
				info = LedCommonConst.ChinesePunctuations[code - 0x9FA5 - 1];
			Bitmap orig = couplet ? LedGraphics.GetStringToBitmap(info,font,size,LedColorConst.Black,LedColorConst.Red,true) : LedGraphics.GetStringToBitmap(info,font,LedColorConst.Red);
			Bitmap bmp = new Bitmap(size.Width,size.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(LedColorConst.Black);
			// The glyph is centred with its height grown by twice verticalStretch, as in the
			// GB2312 encoding.
			g.DrawImage(orig,new Rectangle((bmp.Width-orig.Width)/2,(bmp.Height-orig.Height-verticalStretch*2)/2,orig.Width,orig.Height+verticalStretch*2));
			IList<byte> infoData = LedGraphics.GetBmpDataBytes(LedGraphics.ClipBitmap(bmp,size),LedColorConst.Red,1,false,true,0);
			if(infoData != null && infoData.Count > 0)
			{
				temp.AddRange(infoData);
				infoData.Clear();
			}
			
			data = new byte[temp.Count];
			temp.CopyTo(data,0);
			temp.Clear();
			temp = null;
				
			g.Dispose();
			g = null;
			bmp.Dispose();
			bmp = null;
			orig.Dispose();
			orig = null;
			
			return data;
		}
	}
}
