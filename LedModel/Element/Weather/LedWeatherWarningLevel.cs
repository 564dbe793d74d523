/*
 * Renders warning-level text lines, each scaled into its own rectangle, and keeps those rectangles
 * as the element's line layout. SetFrame must be called with one rectangle per line before Draw,
 * because Draw paints only when the rectangle count equals the line count. The base frame takes
 * the first rectangle's size at the origin. Copy duplicates the rectangles and Dispose drops them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using LedModel.Const;
using LedModel.Foundation;
using LedModel.Enum;

namespace LedModel.Element.Weather
{
	/// <summary>
	/// 预警级别
	/// </summary>
	public class LedWeatherWarningLevel : LedEWeather
	{
		public LedWeatherWarningLevel()
		{
			PageCount = LedCommonConst.WeatherWarningLevels.Length;
			DataType = LedElementDataType.Weather_WarningLevel;
			Frames = new List<Rectangle>();
		}
		
		/// <summary>
		/// 文本分行列表
		/// </summary>
		private IList<Rectangle> Frames{get;set;}
		
		/// <summary>
		/// 设置显示文本分行位置及大小
		/// </summary>
		/// <param name="frame">显示文本分行位置及大小</param>
		public void SetFrame(Rectangle[] frame)
		{
			Frames.Clear();
			// The base frame is reset first, so a null or empty array leaves a zero-sized frame
			// and no lines.
			base.SetFrame(new Rectangle());
			if(frame != null && frame.Length > 0)
			{
				for(int i=0;i<frame.Length;i++)
				{
					Frames.Add(frame[i]);
				}
				// Only the first rectangle's size is kept on the base frame, and its position is
				// set to the origin.
				base.SetFrame(new Rectangle(new Point(),frame[0].Size));
			}
		}
		
		public override void Copy(LedElement element)
		{
			base.Copy(element);

			LedWeatherWarningLevel tempElement = element as LedWeatherWarningLevel;
			
			// The rectangles are added to this element's own list instead of sharing the source's
			// list.
			if(tempElement.Frames != null)
			{
				if(this.Frames == null)
					this.Frames = new List<Rectangle>();
				this.Frames.Clear();
				
				Rectangle rectp;
				foreach(Rectangle rect in tempElement.Frames)
				{
					rectp = new Rectangle(rect.X,rect.Y,rect.Width,rect.Height);
					this.Frames.Add(rectp);
				}
			}
		}
		
		public override void Dispose()
		{
			base.Dispose();
			
			if(this.Frames != null)
			{
				this.Frames.Clear();
				this.Frames = null;
			}
		}
		
		/// <summary>
		/// 绘制
		/// </summary>
		/// <param name="bmp">绘图区域</param>
		/// <param name="warningLevel">预警级别</param>
		/// <param name="font">矩阵字体</param>
		public void Draw(Bitmap bmp,IList<string> warningLevel,Font font)
		{
			// Nothing is drawn unless there is at least one line and exactly as many rectangles as
			// lines; for example three lines with two rectangles draws nothing.
			if(this.Frames != null && this.Frames.Count > 0 && warningLevel != null && warningLevel.Count > 0 && this.Frames.Count == warningLevel.Count)
			{
				Graphics g = Graphics.FromImage(bmp);
				
				for(int i=0;i<warningLevel.Count;i++)
				{
					string info = string.Format("{0}",warningLevel[i]);
					Bitmap bmpInfo = LedGraphics.GetStringToBitmap(info,font,this.ForeColor);
					// Each line's bitmap is stretched or shrunk to fill its rectangle.
					g.DrawImage(bmpInfo,this.Frames[i]);
					
					bmpInfo.Dispose();
					bmpInfo = null;
					
					// After drawing, Y holds the top of the first rectangle.
					if(i == 0)
						this.Y = this.Frames[i].Y;
				}
				
				g.Dispose();
				g = null;
			}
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
				frameList[i] = this.GetClipBitmap(LedCommonConst.WeatherWarningLevels[i],height,Y,font);
			}
			return frameList;
		}
	}
}
