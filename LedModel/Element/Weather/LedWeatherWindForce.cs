/*
 * Renders the wind-force text at the element's origin and produces ten page bitmaps, one for each
 * digit.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 风力
	/// </summary>
	public class LedWeatherWindForce : LedEWeather
	{
		public LedWeatherWindForce()
		{
			// There are ten pages because GetBmpList renders the digits 0 to 9 from the loop
			// index.
			PageCount = 10;
			DataType = LedElementDataType.Weather_WindForce;
		}
		
		protected override byte GetDataType()
		{
			// The type code is the last decimal digit of DataType plus 10, as in the other wind
			// elements.
			return (byte)(((int)DataType%10) + 10);
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="windForce">风力</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,string windForce,Font font)
		{
			Graphics g = Graphics.FromImage(bmp);
			
			// A null or empty force shows "-"; other text, including multi-digit values, is drawn
			// unchanged.
			Bitmap bmpForce = LedGraphics.GetStringToBitmap(string.IsNullOrEmpty(windForce)?"-":windForce,font,this.ForeColor);
			g.DrawImage(bmpForce,new Point(X,Y));
			
			g.Dispose();
			bmpForce.Dispose();
			
			g = null;
			bmpForce = null;
		}
		
		/// <summary>
		/// 获取数据类型编码列表
		/// </summary>
		/// <param name="height">高度</param>
		/// <param name="font">矩阵字体</param>
		/// <returns>数据类型编码列表</returns>
		public Bitmap[] GetBmpList(int height,Font font)
		{
			Bitmap[] frameList = new Bitmap[PageCount];
			for(int i=0;i<frameList.Length;i++)
			{
				// 获取裁剪过后的图片
				frameList[i] = this.GetClipBitmap(i.ToString(),height,Y,font);
			}
			return frameList;
		}
	}
}
