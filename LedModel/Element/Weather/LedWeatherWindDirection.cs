/*
 * Renders the wind-direction text at the element's origin and produces clipped page bitmaps of
 * each entry in WeatherWindDirections. The constructor sets the page count to that array's length.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 风向
	/// </summary>
	public class LedWeatherWindDirection : LedEWeather
	{
		public LedWeatherWindDirection()
		{
			PageCount = LedCommonConst.WeatherWindDirections.Length;
			DataType = LedElementDataType.Weather_WindDirection;
			DataFormat = LedElementDataFormat.Compression;
		}
		
		protected override byte GetDataType()
		{
			// The type code is the last decimal digit of DataType plus 10, the same rule the
			// wind-force elements use.
			return (byte)(((int)DataType%10) + 10);
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="windDirection">风向</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,string windDirection,Font font)
		{
			Graphics g = Graphics.FromImage(bmp);
			
			// A null or empty direction is drawn as "-"; any other text is drawn as given and is
			// not checked against the direction list.
			Bitmap bmpDirection = LedGraphics.GetStringToBitmap(string.IsNullOrEmpty(windDirection)?"-":windDirection,font,this.ForeColor);
			g.DrawImage(bmpDirection,new Point(X,Y));
			
			g.Dispose();
			bmpDirection.Dispose();
			
			g = null;
			bmpDirection = null;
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
				frameList[i] = this.GetClipBitmap(LedCommonConst.WeatherWindDirections[i],height,Y,font);
			}
			return frameList;
		}
	}
}
