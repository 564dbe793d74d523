/*
 * Renders each ASCII code from 0 to 127 as a half-width red-on-black glyph and converts it to
 * dot-matrix bytes. Double-height (couplet) rendering uses the full size, and verticalStretch adds
 * height.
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
	/// ASCII字符编码
	/// </summary>
	[Serializable]
	public class LedEncodingASCII : LedEncoding
	{
		public LedEncodingASCII() : base()
		{
			StartAddress = 0;
			EndAddress = 127;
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
			
			// Cells wider than this threshold reserve one pixel on each side when a glyph is
			// squeezed to fit.
			int lineWidth = 30;
			
			string info = System.Text.Encoding.ASCII.GetString(new byte[]{(byte)code});
			Bitmap orig = couplet ? LedGraphics.GetStringToBitmap(info,font,size,LedColorConst.Black,LedColorConst.Red,true) : LedGraphics.GetStringToBitmap(info,font,LedColorConst.Red);
			// The horizontally trimmed copy is taken from a clone, and orig itself is still drawn
			// in the centred branch below.
			Bitmap clear = LedGraphics.GetImageNoMarginHorizontal((Bitmap)orig.Clone(),LedColorConst.Black);
			// The cell is half the given width, so a 32x32 size gives a 16x32 cell.
			Bitmap bmp = new Bitmap(size.Width/2,size.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(LedColorConst.Black);
			// A trimmed glyph wider than the usable width is squeezed into it; with size 32x32
			// that is 14 pixels from x=1. Otherwise the untrimmed glyph is centred. Either way the
			// height grows by twice verticalStretch and stays centred: a 20-pixel glyph with
			// stretch 2 in a 32-pixel cell is drawn at y=4, 24 high.
			if(clear.Width > bmp.Width-(size.Width>lineWidth?2:0))
				g.DrawImage(clear,new Rectangle((size.Width>lineWidth?1:0),(bmp.Height-clear.Height-verticalStretch*2)/2,bmp.Width-(size.Width>lineWidth?2:0),clear.Height+verticalStretch*2));
			else
				g.DrawImage(orig,new Rectangle((bmp.Width-orig.Width)/2,(bmp.Height-orig.Height-verticalStretch*2)/2,orig.Width,orig.Height+verticalStretch*2));
			// The cell is converted to bytes with red as the lit colour.
			IList<byte> infoData = LedGraphics.GetBmpDataBytes(LedGraphics.ClipBitmap(bmp,new Size(size.Width/2,size.Height)),LedColorConst.Red,1,false,true,0);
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
			clear.Dispose();
			clear = null;
			
			return data;
		}
	}
}
