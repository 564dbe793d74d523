/*
 * Draws a list of disaster texts onto an LED weather bitmap, one text per stored rectangle, and
 * builds page bitmaps from LedCommonConst.WeatherDisasters. SetFrame must be given exactly as many
 * rectangles as Draw later receives texts, because Draw does nothing on any count mismatch. Draw
 * also moves Y to the top of the first rectangle, and GetBmpList clips at Y, so calling Draw first
 * changes where pages are clipped. Copy and Dispose extend the base versions to duplicate or
 * release the rectangle list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using LedModel.Element;
using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// 灾害文件元素
    /// </summary>
    public class LedWeatherDisaster : LedEWeather
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LedWeatherDisaster()
            : base()
        {
            PageCount = LedCommonConst.WeatherDisasters.Length;
            DataType = LedElementDataType.Weather_Disaster;
            DataFormat = LedElementDataFormat.Compression;
            // Created here so SetFrame can clear the list on a freshly built object.
            Frames = new List<Rectangle>();
        }

        /// <summary>
        /// 灾害矩形框列表
        /// </summary>
        private IList<Rectangle> Frames { get; set; }

        /// <summary>
        /// 设置框
        /// </summary>
        /// <param name="frame">框</param>
        public void SetFrame(Rectangle[] frame)
        {
            // Replaces the list rather than appending to it. A null or empty array leaves the list
            // empty, which also disables Draw.
            Frames.Clear();
            if (frame != null && frame.Length > 0)
            {
                for (int i = 0; i < frame.Length; i++)
                {
                    Frames.Add(frame[i]);
                }
            }
        }

        /// <summary>
        /// 拷贝函数
        /// </summary>
        /// <param name="element">元素对象</param>
        public override void Copy(LedElement element)
        {
            base.Copy(element);

            LedWeatherDisaster weatherDisaster = element as LedWeatherDisaster;

            // When the source's list is null, the current rectangles are kept as they were.
            if (weatherDisaster.Frames != null)
            {
                if (Frames == null)
                {
                    Frames = new List<Rectangle>();
                }
                else
                {
                    Frames.Clear();
                }

                foreach (Rectangle frame in weatherDisaster.Frames)
                {
                    Rectangle r = new Rectangle(frame.X, frame.Y, frame.Width, frame.Height);
                    Frames.Add(r);
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (Frames != null)
            {
                Frames.Clear();
                Frames = null;
            }
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="bmp">绘图背景图像</param>
        /// <param name="disaster">灾害列表</param>
        /// <param name="font">字体</param>
        public void Draw(Bitmap bmp, IList<string> disaster, Font font)
        {
            // An empty side or any count mismatch skips drawing entirely; for example, three
            // rectangles and two texts draw nothing.
            if (Frames != null && Frames.Count > 0 && disaster != null && disaster.Count > 0 && Frames.Count == disaster.Count)
            {
                Graphics g = Graphics.FromImage(bmp);

                for (int i = 0; i < disaster.Count; i++)
                {
                    string text = string.Format("{0}{1}", disaster[i], LedCommonConst.WeatherSeparators[0]);

                    Bitmap bt = text.GetStringToBitmap(font, ForeColor);
                    // The Rectangle overload scales each text bitmap to fill its frame instead of
                    // drawing it at natural size.
                    g.DrawImage(bt, Frames[i]);

                    bt.Dispose();
                    bt = null;

                    if (i == 0)
                    {
                        Y = Frames[i].Y;
                    }
                }

                g.Dispose();
                g = null;
            }
        }

        /// <summary>
        /// 获取图像列表
        /// </summary>
        /// <param name="height">高度</param>
        /// <param name="font">字体</param>
        /// <returns>图像列表</returns>
        public Bitmap[] GetBmpList(int height, Font font)
        {
            Bitmap[] resultArray = new Bitmap[PageCount];
            for (int i = 0; i < resultArray.Length; i++)
            {
                resultArray[i] = GetClipBitmap(LedCommonConst.WeatherDisasters[i], height, Y, font);
            }

            return resultArray;
        }
    }
}
