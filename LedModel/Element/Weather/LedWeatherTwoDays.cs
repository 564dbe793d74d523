/*
 * Renders a two-day weather summary onto a caller's bitmap and produces page bitmaps of the day
 * labels. Draw takes one string array per day and builds a line of label, separator, weather type
 * and temperature range for each. It places the first line at the element's origin and the second
 * at the right or bottom edge, depending on the line style. It then resizes the element to the
 * first day label. GetBmpList renders each entry of WeatherTwoDays as a clipped bitmap.
 */
using System.Drawing;
using System.Collections.Generic;

using LedModel.Foundation;
using LedModel.Enum;
using LedModel.Const;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 两天
	/// </summary>
	public class LedWeatherTwoDays : LedEWeather
	{
		public LedWeatherTwoDays()
		{
			// PageCount follows the number of day labels, so GetBmpList yields one page per label.
			PageCount = LedCommonConst.WeatherTwoDays.Length;
			DataType = LedElementDataType.Weather_TwoDays;
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="twoDaysInfo">天气信息[0][0:类型 1:最低温度 2:最高温度][1]</param>
		/// <param name="lineStyle">排列样式</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,IList<string[]> twoDaysInfo,LedWeatherLineStyle lineStyle,Font font)
		{
			// Exactly two entries are required; any other count draws nothing and leaves Width and
			// Height unchanged.
			if(twoDaysInfo == null || twoDaysInfo.Count != 2)
				return;
			Graphics g = Graphics.FromImage(bmp);
			
			string minTemp = string.Empty;
			string maxTemp = string.Empty;
			string type = string.Empty;
			
			string[] info;
			if(twoDaysInfo != null && twoDaysInfo.Count > 0)
			{
				info = twoDaysInfo[0];
				if(info != null)
				{
					if(info.Length > 0)
						type = info[0];
					if(info.Length > 1)
						minTemp = info[1];
					if(info.Length > 2)
						maxTemp = info[2];
				}
			}
			// Missing or empty fields show as "-"; for example {"Sunny","",null} gives type Sunny
			// with both temperatures shown as "-".
			if(string.IsNullOrEmpty(type))
				type = "-";
			if(string.IsNullOrEmpty(minTemp))
				minTemp = "-";
			if(string.IsNullOrEmpty(maxTemp))
				maxTemp = "-";
			
			// Each temperature is followed by a unit: entry 0 of WeatherTemperatureUnits after the
			// low value and entry 2 after the high value; entry 1 is not used here.
			string temp = string.Format("{0} {1}{2}{3}{4}",type,minTemp,LedCommonConst.WeatherTemperatureUnits[0],maxTemp,LedCommonConst.WeatherTemperatureUnits[2]);
			string info1 = string.Format("{0}{1}{2}",LedCommonConst.WeatherTwoDays[0],LedCommonConst.WeatherSeparators[0],temp);
			Bitmap info1Bmp = LedGraphics.GetStringToBitmap(info1,font,this.ForeColor);
			g.DrawImage(info1Bmp,new Point(X,Y));
			
			// Fields are reset so the second day never inherits values from the first when its
			// array is shorter or null.
			type = string.Empty;
			minTemp = string.Empty;
			maxTemp = string.Empty;
			
			if(twoDaysInfo != null && twoDaysInfo.Count > 1)
			{
				info = twoDaysInfo[1];
				if(info != null)
				{
					if(info.Length > 0)
						type = info[0];
					if(info.Length > 1)
						minTemp = info[1];
					if(info.Length > 2)
						maxTemp = info[2];
				}
			}
			if(string.IsNullOrEmpty(type))
				type = "-";
			if(string.IsNullOrEmpty(minTemp))
				minTemp = "-";
			if(string.IsNullOrEmpty(maxTemp))
				maxTemp = "-";
			
			temp = string.Format("{0} {1}{2}{3}{4}",type,minTemp,LedCommonConst.WeatherTemperatureUnits[0],maxTemp,LedCommonConst.WeatherTemperatureUnits[2]);
			string info2 = string.Format("{0}{1}{2}",LedCommonConst.WeatherTwoDays[1],LedCommonConst.WeatherSeparators[0],temp);
			Bitmap info2Bmp = LedGraphics.GetStringToBitmap(info2,font,this.ForeColor);
			
			// The second line is right-aligned for Horizontal and bottom-aligned otherwise,
			// against the Width and Height in place before this call; they are only replaced
			// below.
			if(lineStyle == LedWeatherLineStyle.Horizontal)
				g.DrawImage(info2Bmp,new Point(X + Width - info2Bmp.Width,Y));
			else
				g.DrawImage(info2Bmp,new Point(X,Y + Height - info2Bmp.Height));
			
			// Width and Height become the size of the first day label alone, and the next Draw
			// call aligns its second line against this new size.
			Bitmap frame = LedGraphics.GetStringToBitmap(LedCommonConst.WeatherTwoDays[0],font,this.ForeColor);
			this.Width = frame.Width;
			this.Height = frame.Height;
			
			g.Dispose();
			info1Bmp.Dispose();
			info2Bmp.Dispose();
			frame.Dispose();
			
			g = null;
			info1Bmp = null;
			info2Bmp = null;
			frame = null;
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
				frameList[i] = this.GetClipBitmap(LedCommonConst.WeatherTwoDays[i],height,Y,font);
			}
			return frameList;
		}
	}
}
