/*
 * Renders the ultraviolet intensity as one line of label, separator and level name at the
 * element's origin. It also produces clipped page bitmaps of every entry in
 * WeatherUltravioletRayIndexes. Entry 0 of that array serves as the label, and the parsed index
 * picks the level name from the entries after it.
 */
using System.Drawing;

using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 紫外线强度
	/// </summary>
	public class LedWeatherUltravioletRayIndex : LedEWeather
	{
		public LedWeatherUltravioletRayIndex()
		{
			PageCount = LedCommonConst.WeatherUltravioletRayIndexes.Length;
			DataType = LedElementDataType.Weather_UltravioletRayIndex;
			DataFormat = LedElementDataFormat.Compression;
		}
		
		protected override byte GetDataType()
		{
			// The type code is the last decimal digit of DataType plus 20; for instance an integer
			// value of 43 gives 23.
			return (byte)(((int)DataType%10) + 20);
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="index">紫外线强度 0-弱 1-中 2-强 3-很强 4-最强</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,string index,Font font)
		{
			Graphics g = Graphics.FromImage(bmp);
			
			string strIndex = string.Empty;
			int parseIndex = -1;
			// A non-numeric index shows "-", while a number outside 1 to Length-1, including 0,
			// leaves the level name empty.
			if(int.TryParse(index,out parseIndex))
			{
				if(parseIndex > 0 && parseIndex < LedCommonConst.WeatherUltravioletRayIndexes.Length)
					strIndex = LedCommonConst.WeatherUltravioletRayIndexes[parseIndex];
			}
			else
				strIndex = "-";
			
			// Label, separator and level name are joined into one string and rendered as a single
			// bitmap.
			string info = string.Format("{0}{1}{2}",LedCommonConst.WeatherUltravioletRayIndexes[0],LedCommonConst.WeatherSeparators[0],strIndex);
			Bitmap infoBmp = LedGraphics.GetStringToBitmap(info,font,this.ForeColor);
			
			g.DrawImage(infoBmp,new Point(X,Y));
			
			g.Dispose();
			infoBmp.Dispose();
			
			g = null;
			infoBmp = null;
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
				frameList[i] = this.GetClipBitmap(LedCommonConst.WeatherUltravioletRayIndexes[i],height,Y,font);
			}
			return frameList;
		}
	}
}
