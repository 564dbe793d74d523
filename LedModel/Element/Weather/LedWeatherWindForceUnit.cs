/*
 * Renders a fixed wind-force unit string and produces clipped page bitmaps of each entry in
 * WeatherWindForceUnits. Draw takes no value and always shows the last entry of that array.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 风力单位
	/// </summary>
	public class LedWeatherWindForceUnit : LedEWeather
	{
		public LedWeatherWindForceUnit()
		{
			PageCount = LedCommonConst.WeatherWindForceUnits.Length;
			DataType = LedElementDataType.Weather_WindForceUnit;
			DataFormat = LedElementDataFormat.Compression;
		}
		
		protected override byte GetDataType()
		{
			// The type code is the last decimal digit of DataType plus 10.
			return (byte)(((int)DataType%10) + 10);
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,Font font)
		{
			Graphics g = Graphics.FromImage(bmp);
			
			// PageCount equals the array length, so this index selects the final unit; an empty
			// array would make the index -1.
			string force = LedCommonConst.WeatherWindForceUnits[PageCount-1];
			Bitmap bmpForce = LedGraphics.GetStringToBitmap(force,font,this.ForeColor);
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
				frameList[i] = this.GetClipBitmap(LedCommonConst.WeatherWindForceUnits[i],height,Y,font);
			}
			return frameList;
		}
	}
}
