/*
 * Renders text into fixed-size LED page bitmaps and passes each page to
 * LedGraphics.RtfToBmpTool.WriteImageToFile. RtfToBmpsWithSpace loads RTF into a
 * RichTextBoxPrintCtrl, takes its plain text, font and selection color, and picks one of three
 * layouts from PageSet.LineMode. GetTextBitmapList then asks GetTextList for line items, each an
 * object array of Point, Size and text, and paints pages from them. Unspaced, unrotated text is
 * drawn as whole runs through GetTextBitmap, other text glyph by glyph through
 * GetSingleTextBitmap, and both crop blank columns with GetMargin. The static AllPage, NowPage,
 * AllWidth and NotCompleteDraw carry page counters and the partial-draw flag between these calls
 * and out to callers, while drawwidthspace with getStringWidthBySingleWord is a separate, simpler
 * pager for a plain string with a fixed gap.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Gold.NET;
using LedResources;
using LedCommonLib;
using LedGraphics;
using System.Collections.Generic;
using Gallevo.Ldts.MetaFile;

namespace LedControl
{
    /// <summary>
    /// Holds only static members, so every caller shares the counters below; RtfToBmpsWithSpace
    /// resets AllPage and reloads NowPage and NotCompleteDraw on each call, while AllWidth is
    /// overwritten only by the single-line and multi-line layouts when they have items.
    /// </summary>
    public class RtfToBmpToolWithSpace
    {
        /// <summary>
        /// Index of the next page slot written by RtfToBmpsWithSpace; after a full draw it equals
        /// the number of bitmaps written, after a partial draw it equals NowPage + 1 because blank
        /// pages fill the slots before the drawn one.
        /// </summary>
        public static int AllPage = 0;
        /// <summary>
        /// Receives the total content extent in pixels from GetTextBitmapList: the measured line
        /// width in single-line mode or the bottom of the last line in multi-line mode; list mode
        /// leaves it unchanged.
        /// </summary>
        public static int AllWidth = 0;
        /// <summary>
        /// Page the caller wants drawn, copied from the marquee and clamped in GetTextBitmapList to
        /// the last existing page, so after a call it can be smaller than pMar.NowPage; in list
        /// mode with no items it becomes -1.
        /// </summary>
        public static int NowPage = 0;
        /// <summary>
        /// When true, only the page at NowPage is rendered (GetTextBitmapList receives the negation
        /// as isNeedFullDraw) and the slots before it are written as blank bitmaps.
        /// </summary>
        public static bool NotCompleteDraw = true;
        /// <summary>
        /// Scales each character's measured width in drawwidthspace and getStringWidthBySingleWord;
        /// a glyph measured at 20 px advances (int)(20 * 0.78) = 15 px before the gap is added.
        /// </summary>
        public static float disWidth = 0.78F;
        /// <summary>
        /// Splits str greedily into pages whose scaled width fits PageSet.Width, draws each page
        /// centered with space pixels between characters, writes page n to slot n with offset 0 and
        /// returns the page count. A character too wide on its own still gets a page to itself, so
        /// every pass advances by at least one character; an empty string gives 0 pages.
        /// </summary>
        public static int drawwidthspace(string str, int space, LedGraphics.ToBmpSeting PageSet, Font pFont, LedMarqueeBase pMar, Color pColor)
        {
            int pagecount = 0;

            // The scratch bitmap only supplies a Graphics for measuring; nothing is drawn on it.
            Bitmap tempcbit = new Bitmap(100, 100);
            Graphics tempg = Graphics.FromImage(tempcbit);
            string a = "";

            Brush brush = new SolidBrush(pColor);
            int i = 0;
            int step = 0;
            while (i < str.Length)
            {
                // j is the candidate number of characters for this page; it grows one at a time
                // until the scaled width passes the page width, matches it exactly, or the string
                // runs out.
                int j = 0;
                while (true)
                {
                    j++;
                    // Past the end, j is one larger than what is left, but a still holds the
                    // remainder from the previous pass, and the extra step only ends the outer
                    // loop.
                    if (step + j > str.Length)
                        break;
                    a = str.Substring(step, j);
                    int allLength = getStringWidthBySingleWord(a, space, pFont, tempg);
                    if (allLength > PageSet.Width)
                    {
                        // Keeping j at 1 for a single oversized character makes sure i still moves
                        // forward instead of staying on the same character.
                        if (j <= 1)
                        {
                            break;
                        }
                        else
                        {
                            // Back off the character that overflowed; the page keeps only what
                            // fit.
                            j--;
                            a = str.Substring(step, j);
                            break;
                        }
                    }
                    else
                    {
                        // An exact fit ends the page with this character included.
                        if (allLength == PageSet.Width)
                            break;
                    }
                }

                // i and step always move together; both now mark the first character of the next
                // page.
                i = i + j;
                step = step + j;

                // Width of the final page text, used for centering. Example: glyphs measured 20
                // and 18 with space 2 give 15 + 14 + 2 = 31, so on a 64 px page startleft = (64 -
                // 31) / 2 = 16.
                int a_length = getStringWidthBySingleWord(a, space, pFont, tempg);

                Bitmap bit = new Bitmap(PageSet.Width, PageSet.Height);
                int startleft = (PageSet.Width - a_length) / 2;
                // Vertical centering uses the unscaled MeasureString height of the whole page
                // text, then shifts by PageSet.OffsetY.
                int starttop = (PageSet.Height - (int)tempg.MeasureString(a, pFont).Height) / 2 + PageSet.OffsetY;
                Graphics g = Graphics.FromImage(bit);
                g.Clear(PageSet.BackColor);
                // Characters are drawn one by one so each advance can use the scaled width plus
                // space, the same quantities getStringWidthBySingleWord summed when the page was
                // chosen.
                for (int p = 0; p < a.Length; p++)
                {
                    g.DrawString(a.Substring(p, 1), pFont, brush, new Point(startleft, starttop));
                    float a_single_width = g.MeasureString(a.Substring(p, 1), pFont).Width;
                    // Truncating the scaled width per character keeps the drawn positions
                    // identical to the measured width, so the centered text ends where the
                    // measurement predicted.
                    startleft = startleft + space + (int)(a_single_width * disWidth);
                }

                // Each page goes to slot pagecount with a zero offset; this path does not touch
                // AllPage.
                LedGraphics.RtfToBmpTool.WriteImageToFile(bit, pagecount, 0, pMar);
                pagecount = pagecount + 1;
            }
            return pagecount;
        }

        /// <summary>
        /// Sums each character's MeasureString width scaled by disWidth and truncated, then adds
        /// space between neighbours, which is (Length - 1) * space; for an empty string the result
        /// is -space.
        /// </summary>
        public static int getStringWidthBySingleWord(string str, int space, Font pFont, Graphics g)
        {
            int a_length = 0;
            for (int p = 0; p < str.Length; p++)
            {
                float a_single_width = g.MeasureString(str.Substring(p, 1), pFont).Width;

                // Truncation happens per character, so many narrow glyphs can lose up to one pixel
                // each compared with scaling the total once.
                a_length = a_length + (int)(a_single_width * disWidth);
            }

            return a_length + str.Length * space - space;
        }

        #region 转成Bmp并把Bmp写入文件
        /// <summary>
        /// Renders the RTF into page bitmaps by PageSet.LineMode, writes them through
        /// RtfToBmpTool.WriteImageToFile at indices counted by AllPage with pOffSet, and records on
        /// pMar whether a full draw is still pending. Returns null when pMar is null, an empty list
        /// for an unknown line mode, and otherwise the bitmaps GetTextBitmapList produced.
        /// </summary>
        public static IList<Bitmap> RtfToBmpsWithSpace(string rtf, ToBmpSeting PageSet, int pOffSet, int wordSpace, bool trans901, LedMarqueeBase pMar)
        {
            if (pMar == null)
            {
                return null;
            }
            IList<Bitmap> bmps = new List<Bitmap>();
            AllPage = 0;
            // Copied into the static field so it can be passed by reference and clamped by
            // GetTextBitmapList; the clamped value then decides how many blank pages precede the
            // drawn one.
            NowPage = pMar.NowPage;
            // The flag follows LedGraphics.RtfToBmpTool on every call rather than keeping a
            // setting of its own here.
            NotCompleteDraw = LedGraphics.RtfToBmpTool.NotCompleteDraw;//强制完整绘制
            #region original code
            // The control is used only to turn RTF into plain text, one font and the selection
            // color; per-character formatting inside the RTF is not carried into the drawing.
            RichTextBoxPrintCtrl rtfPrinter = new RichTextBoxPrintCtrl();
            rtfPrinter.DetectUrls = false;
            rtfPrinter.Rtf = rtf;
            rtfPrinter.BackColor = PageSet.BackColor;
            rtfPrinter.BorderStyle = BorderStyle.None;
            // RichTextBox reports a null SelectionFont when the selection mixes fonts, in which
            // case the control's default font is used.
            Font font = rtfPrinter.SelectionFont == null ? rtfPrinter.Font : rtfPrinter.SelectionFont;
            bool isRotate = trans901;
            // A face name starting with '@' is the Windows naming of a vertical font, so such
            // fonts switch rotation on even when trans901 is false.
            if (!isRotate && !string.IsNullOrEmpty(font.OriginalFontName) && font.OriginalFontName.StartsWith("@"))
            {
                isRotate = true;
            }

            #region OWOC颜色列表
            List<Color> used_color = new List<Color>();
            // Per-character colors are used only when OWOC is on and at least one color is listed;
            // otherwise the list stays empty and everything is drawn in the selection color.
            if (PageSet.IsOWOC && PageSet.Colors.Count > 0)
            {
                used_color = PageSet.Colors;
            }
            #endregion

            //生成多图
            switch (PageSet.LineMode)
            {
                // LineMode maps to entryType: SingleLine makes each laid-out line its own page
                // (2), AllSingle scrolls one long line across pages (0), and VerticalContinuous
                // stacks wrapped lines and pages them vertically (1); NowPage and AllWidth come
                // back through ref.
                case RtfLineMode.SingleLine: bmps = GetTextBitmapList(rtfPrinter.Text, font, PageSet.PageSize, PageSet.BackColor, rtfPrinter.SelectionColor, used_color, wordSpace, isRotate, PageSet.OffsetY, PageSet.StretchY, 2, ref NowPage, !NotCompleteDraw, ref AllWidth); break;
                case RtfLineMode.AllSingle: bmps = GetTextBitmapList(rtfPrinter.Text, font, PageSet.PageSize, PageSet.BackColor, rtfPrinter.SelectionColor, used_color, wordSpace, isRotate, PageSet.OffsetY, PageSet.StretchY, 0, ref NowPage, !NotCompleteDraw, ref AllWidth); break;
                case RtfLineMode.VerticalContinuous: bmps = GetTextBitmapList(rtfPrinter.Text, font, PageSet.PageSize, PageSet.BackColor, rtfPrinter.SelectionColor, used_color, wordSpace, isRotate, PageSet.OffsetY, PageSet.StretchY, 1, ref NowPage, !NotCompleteDraw, ref AllWidth); break;
                // Any other mode leaves bmps empty, so nothing is written and NeedFullDraw ends up
                // false.
                default: break;
            }
            // Only its text, font and color were needed, and those have been read.
            rtfPrinter.Dispose();
            //将生成的多个Bmp写入文件

            if (bmps.Count > 0)
            {
                if (NotCompleteDraw)//强制完整绘制
                {
                    // In partial mode GetTextBitmapList returned only the page at NowPage, so
                    // earlier slots get blank bitmaps of the page size to keep indices aligned;
                    // with NowPage 2, slots 0 and 1 are blank and slot 2 holds bmps[0].
                    for (int i = 0; i < NowPage; i++)
                    {
                        Size tempA = PageSet.PageSize;
                        LedGraphics.RtfToBmpTool.WriteImageToFile(new Bitmap(tempA.Width, PageSet.PageSize.Height), AllPage, pOffSet, pMar);
                        AllPage += 1;

                    }
                    LedGraphics.RtfToBmpTool.WriteImageToFile(bmps[0], AllPage, pOffSet, pMar);
                    AllPage += 1;

                    // Tells the marquee that the remaining pages still need a full draw.
                    pMar.NeedFullDraw = true;
                    return bmps;
                }
                // Full mode writes every bitmap in order, starting at 0 because AllPage was reset
                // above.
                for (int i = 0; i < bmps.Count; i++)
                {
                    LedGraphics.RtfToBmpTool.WriteImageToFile(bmps[i], AllPage, pOffSet, pMar);
                    AllPage += 1;

                }
            }


            #endregion
            // Reached after a full draw and also when no bitmap was produced.
            pMar.NeedFullDraw = false;
            return bmps;
        }

        /// <summary>
        /// 获取文字列表图
        /// </summary>
        /// <param name="rtfText">文字</param>
        /// <param name="rtfFont">字体</param>
        /// <param name="size">显示屏大小</param>
        /// <param name="backColor">背景色</param>
        /// <param name="foreColor">前景色</param>
        /// <param name="wordSpace">体间距</param>
        /// <param name="isRotate">是否旋转字体</param>
        /// <param name="offset">偏移</param>
        /// <param name="stretchY">在显示屏纵向上多余拉长值</param>
        /// <param name="entryType">入口类型0－单行，1－多行，2－列表</param>
        /// <param name="page">需要绘制的页数</param>
        /// <param name="isNeedFullDraw">是否需要绘制所有列表图bool？</param>
        /// <returns></returns>
        private static List<Bitmap> GetTextBitmapList(string rtfText, Font rtfFont, Size size,
            Color backColor, Color foreColor,
            List<Color> colors, int wordSpace, bool isRotate, int offset, int stretchY,
            int entryType, ref int page, bool isNeedFullDraw, ref int bmpAllLength)
        {
            // Builds the page bitmaps for one of three layouts from GetTextList's items. With
            // isNeedFullDraw false only page index page is added; with it true every page is. Text
            // is drawn in rtfFont, and foreColor is replaced per character from colors when that
            // list is not empty and the glyph-by-glyph path is taken.
            List<Bitmap> bmplist = new List<Bitmap>();
            // Layout is always computed with isNeedFullDraw true, so the whole text is laid out
            // even when one page is drawn and page numbers are the same in both modes.
            List<object[]> glist = GetTextList(rtfText, rtfFont, size,
                backColor, foreColor, wordSpace, isRotate, stretchY, entryType, true);

            #region OWOC颜色
            bool is_owoc = false;
            Color now_color = Color.Black;
            int used_color_len = 0;
            // of_text_length counts characters of all items handled so far, including the current
            // one, so of_text_length - text.Length + j is the overall index of character j and the
            // color cycle continues across lines and pages.
            int of_text_length = 0;

            if (colors != null && colors.Count > 0)
            {
                is_owoc = true;
                used_color_len = colors.Count;
            }
            #endregion

            // List mode: each item from GetTextList becomes one page.
            if (entryType == 2)//入口类型为列表
            {
                #region 单行列表

                // Clamp the requested page to the last item so a too-large page number still
                // yields the final page.
                if (page > glist.Count - 1)
                {
                    page = glist.Count - 1;
                }
                for (int i = 0; i < glist.Count; i++)
                {
                    // Counted before the page test so color indices are the same whether or not
                    // earlier pages are drawn.
                    of_text_length += ((string)glist[i][2]).Length;
                    if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                    {
                        Bitmap bmp = new Bitmap(size.Width, size.Height);
                        Graphics g = Graphics.FromImage(bmp);
                        g.Clear(backColor);
                        // Nearest-neighbour stretching, half-pixel offset and 1-bit text keep
                        // every pixel either foreground or background with no blended edges.
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;
                        g.PixelOffsetMode = PixelOffsetMode.Half;
                        g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                        object[] item = glist[i];
                        Point location = (Point)item[0];
                        Size mSize = (Size)item[1];
                        string text = (string)item[2];
                        int left = location.X;
                        int top = 0;
                        // Without spacing or rotation the whole line is rendered once and
                        // centered; otherwise glyphs are placed one at a time from the item's X so
                        // gaps and turned glyphs can be inserted.
                        if (wordSpace == 0 && !isRotate)
                        {
                            #region
                            // A null bitmap skips this item, and no page is added for it.
                            Bitmap curBmp = GetTextBitmap(text, rtfFont, size, backColor, foreColor);
                            if (curBmp == null)
                            {
                                continue;
                            }
                            left = (size.Width - curBmp.Width) / 2;
                            // The glyph is stretched by stretchY at top and bottom and centered:
                            // page height 32, glyph height 16 and stretchY 2 give top = (32 - 16 -
                            // 4) / 2 = 6 plus offset, and a drawn height of 20.
                            top = (size.Height - curBmp.Height - stretchY * 2) / 2 + offset;
                            g.DrawImage(curBmp, new Rectangle(left, top, curBmp.Width, curBmp.Height + stretchY * 2),
                                new Rectangle(0, 0, curBmp.Width, curBmp.Height), GraphicsUnit.Pixel);
                            left += curBmp.Width;
                            curBmp.Dispose();
                            #endregion
                        }
                        else
                        {
                            #region
                            for (int j = 0; j < text.Length; j++)
                            {
                                #region 翻转颜色
                                if (is_owoc)
                                {
                                    // Overall character index modulo the color count picks the
                                    // color; with 3 colors the fifth character overall (index 4)
                                    // gets colors[1].
                                    int into_color = (of_text_length - text.Length + j) % used_color_len;
                                    if (into_color < 0)
                                    {
                                        into_color = 0;
                                    }
                                    if (into_color > used_color_len - 1)
                                    {
                                        into_color = used_color_len - 1;
                                    }
                                    foreColor = colors[into_color];
                                }
                                #endregion

                                Bitmap curBmp = GetSingleTextBitmap(text.Substring(j, 1), rtfFont, size, backColor, foreColor, isRotate);
                                if (curBmp != null)
                                {
                                    top = (size.Height - curBmp.Height - stretchY * 2) / 2 + offset;
                                    g.DrawImage(curBmp, new Rectangle(left, top, curBmp.Width, curBmp.Height + stretchY * 2),
                                        new Rectangle(0, 0, curBmp.Width, curBmp.Height), GraphicsUnit.Pixel);
                                    // Each glyph advances by its bitmap width plus wordSpace on
                                    // both sides, hence wordSpace * 2.
                                    left += curBmp.Width + wordSpace * 2;
                                    curBmp.Dispose();
                                }
                            }
                            #endregion
                        }
                        g.Dispose();
                        bmplist.Add(bmp);
                    }
                }

                #endregion
            }
            else//入口类型为单行或多行
            {

                #region 单行或多行
                int page_all = 0;
                if (glist.Count > 0)
                {
                    // Single-line mode: the one item holds the whole text, and its width is cut
                    // into page-width windows; a character crossing a page edge is shown partly on
                    // both pages.
                    if (entryType == 0)//入口类型为单行
                    {
                        #region 单行
                        object[] item = glist[0];
                        Point location = (Point)item[0];
                        Size mSize = (Size)item[1];
                        string text = (string)item[2];

                        //定义页面内所有字符信息
                        int pageCharAll = 0;
                        // pageCharStart and pageCharAll mark the first character of the current
                        // page, which may be only partly visible; pageCharNum counts characters
                        // taken onto this page.
                        int pageCharStart = 0;
                        int pageCharNum = 0;
                        int preOutText = 0;
                        // cutWidth is where the next glyph starts on this page (spaced mode) or
                        // the visible width of the run so far (plain mode); preOutText keeps its
                        // previous value.
                        int cutWidth = 0;
                        int tempHeight = 0;
                        // firstCutWidth is how many columns of the page's first character were
                        // already shown on the previous page and must be cropped; cutSingle is the
                        // width that character added to the previous page's run.
                        int firstCutWidth = 0;
                        int pageCutWidth = 0;
                        int cutSingle = 0;
                        // isbreak is set once the last character has been placed; later pages then
                        // stay background only.
                        bool isbreak = false;
                        //页数相关--开始
                        int bmpAllWidth = mSize.Width;
                        // Reported back through ref, which is AllWidth in RtfToBmpsWithSpace.
                        bmpAllLength = bmpAllWidth;
                        // Width rounded up to whole pages: 200 px on a 64 px screen gives 3 full
                        // pages plus a remainder, so 4 pages; a zero width gives 0 pages.
                        page_all = bmpAllWidth / size.Width + (bmpAllWidth % size.Width == 0 ? 0 : 1);
                        if (page > page_all - 1)
                        {
                            page = page_all - 1;
                        }
                        //页数相关--结束

                        for (int i = 0; i < page_all; i++)
                        {
                            Bitmap bmp = new Bitmap(size.Width, size.Height);
                            Graphics g = Graphics.FromImage(bmp);
                            g.Clear(backColor);
                            g.InterpolationMode = InterpolationMode.NearestNeighbor;
                            g.PixelOffsetMode = PixelOffsetMode.Half;
                            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                            cutWidth = 0;
                            preOutText = 0;
                            pageCharNum = 0;
                            // Each page restarts from the straddling character with the crop left
                            // pending from the page before.
                            pageCharStart = pageCharAll;
                            pageCutWidth = firstCutWidth;
                            if (!isbreak)
                            {
                                #region 拼凑布局图
                                for (int j = pageCharAll; j < text.Length; j++)
                                {
                                    int curwidth = 0;
                                    Bitmap curBmp = null;
                                    if (wordSpace == 0 && !isRotate)
                                    {
                                        // In plain mode the run from pageCharAll is rendered again
                                        // with one more character each step, so curwidth is the
                                        // width of the whole run so far, not of one character.
                                        curBmp = GetTextBitmap(text.Substring(pageCharAll, pageCharNum = pageCharNum + 1), rtfFont, size, backColor, foreColor);
                                    }
                                    else
                                    {
                                        #region 翻转颜色
                                        if (is_owoc)
                                        {
                                            // Single-line mode has one item, so j is already the
                                            // overall color index.
                                            int into_color = j % used_color_len;
                                            if (into_color < 0)
                                            {
                                                into_color = 0;
                                            }
                                            if (into_color > used_color_len - 1)
                                            {
                                                into_color = used_color_len - 1;
                                            }
                                            foreColor = colors[into_color];
                                        }
                                        #endregion

                                        curBmp = GetSingleTextBitmap(text.Substring(j, 1), rtfFont, size, backColor, foreColor, isRotate);
                                    }

                                    if (curBmp != null)
                                    {

                                        curwidth = curBmp.Width;
                                        tempHeight = (size.Height - curBmp.Height - stretchY * 2) / 2 + offset;
                                        if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                                        {

                                            // Spaced or rotated glyphs are drawn right away at
                                            // cutWidth, the first one cropped by firstCutWidth on
                                            // its left; plain runs are drawn once after the loop.
                                            if (wordSpace != 0 || isRotate)
                                            {
                                                g.DrawImage(curBmp, new Rectangle(cutWidth, tempHeight, curBmp.Width - firstCutWidth, curBmp.Height + stretchY * 2),
                                                    new Rectangle(firstCutWidth, 0, curBmp.Width - firstCutWidth, curBmp.Height), GraphicsUnit.Pixel);
                                            }

                                        }
                                        if (wordSpace == 0 && !isRotate)//没体间距
                                        {
                                            // On the first character of a later page,
                                            // firstCutWidth is rebased: the part shown on the
                                            // previous page, minus the width that character added
                                            // to the old run, plus its width alone; when those two
                                            // widths agree it stays the shown part.
                                            if (j == pageCharAll && pageCharAll != 0)
                                            {
                                                firstCutWidth = firstCutWidth - cutSingle + curwidth;
                                                pageCutWidth = firstCutWidth;
                                            }
                                            preOutText = cutWidth;
                                            cutWidth = curwidth - firstCutWidth;

                                        }
                                        else
                                        {
                                            // Advance by the visible part of this glyph plus the
                                            // gap; only a page's first glyph is cropped, so
                                            // firstCutWidth is cleared afterwards.
                                            cutWidth = cutWidth + curwidth - firstCutWidth + wordSpace * 2;
                                            firstCutWidth = 0;
                                        }

                                        curBmp.Dispose();
                                        // The page is full when the content, not counting the
                                        // trailing gap, passes the right edge; the current
                                        // character then also starts the next page.
                                        if (cutWidth - wordSpace * 2 > size.Width)
                                        {
                                            pageCharAll = j;
                                            if (wordSpace == 0 && !isRotate)
                                            {
                                                cutSingle = cutWidth - preOutText;
                                                // Columns of the straddling character that fit here.
                                                // Example: 64 px page, preOutText 58, cutWidth 70:
                                                // cutSingle is 12 and firstCutWidth = 12 - 6 = 6, so
                                                // the next page crops 6 columns from it.
                                                firstCutWidth = cutWidth - preOutText - (cutWidth - size.Width);

                                                break;
                                            }
                                            else
                                            {
                                                // Example: 64 px page, glyph width 10, wordSpace 1,
                                                // cutWidth 60 before the glyph: cutWidth becomes 72,
                                                // 72 - 2 - 64 = 6 columns overflow, so 10 - 6 = 4
                                                // columns show here and are cropped on the next
                                                // page.
                                                firstCutWidth = curwidth - (cutWidth - (wordSpace * 2) - size.Width);

                                                break;
                                            }
                                        }
                                        else if (j == text.Length - 1)//如果小于选定宽度并且是最后一个字符
                                        {
                                            // Reaching the last character without overflow marks
                                            // the text as finished.
                                            isbreak = true;
                                        }
                                    }

                                }
                                #endregion

                                #region 获取页内保存字符序列的标识
                                if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                                {
                                    if (wordSpace == 0 && !isRotate)
                                    {
                                        // Plain mode draws the collected run at x = 0, cropping
                                        // pageCutWidth columns from its left so the straddling
                                        // character continues where the previous page cut it; a
                                        // null render skips adding this page.
                                        Bitmap tempBmp = GetTextBitmap(text.Substring(pageCharStart, pageCharNum), rtfFont, size, backColor, foreColor);
                                        if (tempBmp == null)
                                        {
                                            continue;
                                        }
                                        g.DrawImage(tempBmp, new Rectangle(0, tempHeight, tempBmp.Width - pageCutWidth, tempBmp.Height + stretchY * 2),
                                            new Rectangle(pageCutWidth, 0, tempBmp.Width - pageCutWidth, tempBmp.Height), GraphicsUnit.Pixel);
                                        tempBmp.Dispose();
                                        pageCutWidth = 0;
                                    }
                                }
                                #endregion
                            }

                            g.Dispose();
                            if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                            {
                                bmplist.Add(bmp);
                                // In partial mode nothing after the requested page is needed.
                                if (!isNeedFullDraw)
                                {
                                    break;
                                }
                            }
                        }
                        #endregion
                    }
                    else//入口类型为多行
                    {
                        #region 多行
                        // Multi-line mode: items carry Y positions stacked by GetTextList, so the
                        // last item's bottom is the total height, paged by screen height; a line
                        // crossing the bottom edge is repeated at the top of the next page,
                        // shifted up by the rows already shown.
                        object[] item = glist[glist.Count - 1];
                        Point lastPot = (Point)item[0];
                        Size lastSize = (Size)item[1];
                        int pageCharAllM = 0;
                        int cutHeight = 0;
                        int bmpAllHeight = lastPot.Y + lastSize.Height;
                        bmpAllLength = bmpAllHeight;
                        int preOutText = 0;
                        //页数相关--开始
                        page_all = bmpAllHeight / size.Height + (bmpAllHeight % size.Height == 0 ? 0 : 1);
                        if (page > page_all - 1)
                        {
                            page = page_all - 1;
                        }
                        //页数相关--结束
                        for (int i = 0; i < page_all; i++)
                        {
                            // cutHeight is where the next line starts on this page.
                            cutHeight = 0;
                            Bitmap bmp = new Bitmap(size.Width, size.Height);
                            Graphics g = Graphics.FromImage(bmp);
                            g.Clear(backColor);
                            g.InterpolationMode = InterpolationMode.NearestNeighbor;
                            g.PixelOffsetMode = PixelOffsetMode.Half;
                            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

                            for (int u = pageCharAllM; u < glist.Count; u++)
                            {
                                object[] itemu = glist[u];
                                Point location1 = (Point)itemu[0];
                                Size mSize1 = (Size)itemu[1];
                                string text = (string)itemu[2];
                                // Added before drawing and taken back when the line moves to the
                                // next page, so a repeated line keeps the same color indices.
                                of_text_length += text.Length;
                                int basicHeight = mSize1.Height;
                                int left = (size.Width - mSize1.Width) / 2;
                                if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                                {
                                    if (wordSpace == 0 && !isRotate)
                                    {
                                        Bitmap curBmp = GetTextBitmap(text, rtfFont, size, backColor, foreColor);
                                        if (curBmp == null)
                                        {
                                            continue;
                                        }
                                        left = (size.Width - curBmp.Width) / 2;
                                        // Drawn at cutHeight + offset - preOutText: on the first
                                        // line of a continued page, preOutText lifts it by the
                                        // rows already shown so only its remainder appears.
                                        g.DrawImage(curBmp, new Rectangle(left, cutHeight + offset - preOutText, curBmp.Width, curBmp.Height + stretchY * 2),
                                            new Rectangle(0, 0, curBmp.Width, curBmp.Height), GraphicsUnit.Pixel);
                                        curBmp.Dispose();
                                    }
                                    else
                                    {

                                        for (int j = 0; j < text.Length; j++)
                                        {
                                            #region 翻转颜色
                                            if (is_owoc)
                                            {
                                                int into_color = (of_text_length - text.Length + j) % used_color_len;
                                                if (into_color < 0)
                                                {
                                                    into_color = 0;
                                                }
                                                if (into_color > used_color_len - 1)
                                                {
                                                    into_color = used_color_len - 1;
                                                }
                                                foreColor = colors[into_color];
                                            }
                                            #endregion
                                            Bitmap curBmp = GetSingleTextBitmap(text.Substring(j, 1), rtfFont, size, backColor, foreColor, isRotate);
                                            if (curBmp != null)
                                            {
                                                g.DrawImage(curBmp, new Rectangle(left, cutHeight + offset - preOutText, curBmp.Width, curBmp.Height + stretchY * 2),
                                                    new Rectangle(0, 0, curBmp.Width, curBmp.Height), GraphicsUnit.Pixel);
                                                left += curBmp.Width + wordSpace * 2;
                                                curBmp.Dispose();
                                            }
                                        }
                                    }
                                }
                                cutHeight = cutHeight + basicHeight - preOutText;
                                preOutText = 0;
                                if (cutHeight > size.Height)
                                {
                                    preOutText = basicHeight - (cutHeight - size.Height);
                                    // The crossing line becomes the first line of the next page.
                                    pageCharAllM = u;
                                    of_text_length -= text.Length;
                                    break;
                                }
                            }
                            g.Dispose();

                            if (isNeedFullDraw || (!isNeedFullDraw && page == i))
                            {
                                bmplist.Add(bmp);
                                if (!isNeedFullDraw)
                                {
                                    break;
                                }
                            }
                        }

                        #endregion
                    }
                }
                #endregion
            }
            return bmplist;
        }

        /// <summary>
        /// 获取单行的文字列表
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="font">字体</param>
        /// <param name="size">显示屏大小</param>
        /// <param name="backColor">背景色</param>
        /// <param name="foreColor">前景色</param>
        /// <param name="wordSpace">字体间距</param>
        /// <param name="isRotate">是否旋转类型</param>
        /// <param name="stretchY">在显示屏纵向上多余拉长值</param>
        /// <param name="entryType">入口类型0－单行，1－多行，2－列表</param>
        /// <returns></returns>
        private static List<object[]> GetTextList(string text, Font font, Size size,
            Color backColor, Color foreColor, int wordSpace, bool isRotate, int stretchY, int entryType, bool isNeedFullDraw)
        {
            // Lays out text into items of location, size and text for the three entry types. Plain
            // text is measured as growing runs with MeasureString, spaced or rotated text glyph by
            // glyph with GetSingleTextBitmap; characters that measure zero or fail to render are
            // skipped. A new item starts at each newline and, except in single-line mode, when the
            // next character would pass size.Width.
            List<object[]> list = new List<object[]>();
            if (entryType == 0)
            {
                // Single-line mode drops line breaks so all text forms one item.
                text = text.Replace("\r", "").Replace("\n", "");
                if (wordSpace == 0 && !isRotate)
                {
                    // Plain single lines are measured at once with the same crop-as-you-go
                    // arithmetic the single-line pager uses to cut pages.
                    Size singleLineSize = MeasureStringAllSingle(text, font, size, backColor, foreColor);
                    list.Add(new object[] { new Point(0, 0), singleLineSize, text });
                    return list;
                }
            }
            //处理换行符\r
            string item = string.Empty;//等效于null
            int mWidth = 0;
            int mHeight = 0;
            int strLen = text.Length;
            int basicWidth = 0;//记录当前记录的起始偏移值
            // basicHeight is the tallest character height in the current line, stretch included.
            int basicHeight = 0;
            int start = 0;//记录列表的开始项
            int basicMaxHeight = 0;//记录偏移值+当前最大高度
            // isMy stays true unless isNeedFullDraw is false, so with the true value
            // GetTextBitmapList passes, the height limits below never end the loop.
            bool isMy = true;//每个循环处理一个字符
            for (int i = 0; i < strLen; i++)//从每个字符开始组合序列，每添加一个字符根据生成的Bitmap宽度、高度进行列表是否增加动作
            {
                bool isBack = false;
                Size charWidthHeight = new Size(0, 0);
                item = text.Substring(i, 1);
                if (wordSpace == 0 && !isRotate)
                {
                    // In plain mode the run since the line start is measured as a whole, so mWidth
                    // is the running line width; that is why basicWidth is cleared after each
                    // fitted character and set to mWidth on a wrap.
                    charWidthHeight = MeasureString(text.Substring(start, i - start + 1), font, size);
                    if (charWidthHeight.Width == 0)
                    {
                        continue;
                    }
                    if (charWidthHeight.Height == 0)
                    {
                        continue;
                    }
                }
                else
                {
                    Bitmap tempBmp = GetSingleTextBitmap(item, font, size, backColor, foreColor, isRotate);
                    if (tempBmp == null)
                    {
                        continue;
                    }
                    charWidthHeight = new Size(tempBmp.Width, tempBmp.Height);
                    tempBmp.Dispose();
                }
                mWidth = charWidthHeight.Width;
                // Height includes stretchY above and below, matching how GetTextBitmapList
                // stretches each glyph.
                mHeight = charWidthHeight.Height + stretchY * 2;
                // The gap of wordSpace on both sides is added for every character but the first of
                // a line; single-line mode adds it to the first as well.
                if (start != i || entryType == 0)
                {
                    mWidth += wordSpace * 2;
                }
                if (item == "\n")//换行符
                {
                    #region 换行符
                    if ((basicMaxHeight + mHeight > size.Height && !isMy && entryType != 1) || (basicMaxHeight > size.Height && !isMy && entryType == 1))
                    {
                        break;
                    }
                    // A newline closes the line; its item includes the '\n' and takes the
                    // newline's own height as line height.
                    list.Add(new object[] {
                                            new Point((size.Width - basicWidth) / 2, basicMaxHeight),
                                            new Size(basicWidth,mHeight),
                                            text.Substring(start,i-start+1)
                                }
                    );
                    start = i + 1;
                    basicWidth = 0;
                    // Each newline advances the next line's Y by that height in all entry types.
                    basicMaxHeight += mHeight;
                    mWidth = 0;
                    mHeight = 0;
                    basicHeight = 0;
                    if (!isNeedFullDraw)
                    {
                        isMy = false;
                    }
                    #endregion
                }
                else
                {
                    if (basicWidth + mWidth > size.Width)
                    {
                        #region 换行
                        if ((basicMaxHeight + mHeight > size.Height && !isMy && entryType != 1) || (basicMaxHeight > size.Height && !isMy && entryType == 1))
                        {
                            break;
                        }
                        // With full draw, single-line mode never splits: the width keeps growing
                        // past the screen and the whole text becomes one item at the last
                        // character, paged horizontally later; without full draw only the first
                        // screenful is kept.
                        if (entryType == 0)
                        {
                            if (!isNeedFullDraw)
                            {
                                list.Add(new object[] {
                                            new Point( 0,(size.Height - basicHeight)/2 ),
                                            new Size(basicWidth+mWidth,basicHeight),
                                            text.Substring(start,i-start+1)
                                });
                                break;
                            }

                            if (wordSpace == 0 && !isRotate)//没体间距
                            {
                                basicWidth = mWidth;
                            }
                            else
                            {
                                basicWidth += mWidth;
                            }
                            if (basicHeight < mHeight)
                            {
                                basicHeight = mHeight;
                            }
                            if (i == strLen - 1)//最后一个字符
                            {
                                list.Add(new object[] {
                                            new Point( 0,(size.Height - basicHeight)/2 ),
                                            new Size(basicWidth,basicHeight),
                                            text.Substring(start,i-start+1)
                                });
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else//入口类型为多行
                        {
                            // In plain mode mWidth already is the run width from start through
                            // this character.
                            if (wordSpace == 0 && !isRotate && i != 0)//没体间距
                            {
                                basicWidth = mWidth;
                            }
                            if (basicHeight < mHeight)
                            {
                                basicHeight = mHeight;
                            }
                            // basicWidth is 0 when nothing was gathered for this line (in plain
                            // mode also at the text's first character), and then this character
                            // alone becomes an item.
                            if (basicWidth == 0)
                            {
                                list.Add(new object[] {
                                            new Point((size.Width - mWidth)/2,basicMaxHeight),
                                            new Size(mWidth,basicHeight),
                                            text.Substring(i,1)
                                });
                            }
                            else
                            {
                                // If the line also overflows vertically and holds no earlier
                                // character, only the start character is emitted; otherwise the
                                // line ends before the current character and isBack has it
                                // processed again.
                                if (basicMaxHeight + mHeight > size.Height && i - start < 1)
                                {
                                    list.Add(new object[] {
                                            new Point((size.Width - basicWidth)/2,basicMaxHeight),
                                            new Size(basicWidth,basicHeight),
                                            text.Substring(start,1)
                                    });
                                }
                                else
                                {
                                    list.Add(new object[] {
                                            new Point((size.Width - basicWidth)/2,basicMaxHeight),
                                            new Size(basicWidth,basicHeight),
                                            text.Substring(start,i-start)
                                    });
                                    isBack = true;
                                }
                            }
                        }
                        start = i;
                        basicWidth = 0;
                        // Only multi-line mode advances Y on a wrap; list mode keeps Y, which
                        // GetTextBitmapList ignores because it centers each page vertically.
                        if (entryType == 1)
                        {
                            basicMaxHeight += basicHeight;
                        }
                        mWidth = 0;
                        mHeight = 0;
                        basicHeight = 0;
                        if (isBack)
                        {
                            // Step back so the character that did not fit is measured again as the
                            // first of the new line, now without the leading gap.
                            i--;
                        }
                        if (!isNeedFullDraw)
                        {
                            isMy = false;
                        }
                        #endregion

                    }
                    else
                    {
                        #region 没有大于已用宽度
                        basicWidth += mWidth;
                        // Plain mode measures the run again from start next time, so the
                        // accumulated width is not kept.
                        if (wordSpace == 0 && !isRotate)//没体间距
                        {
                            basicWidth = 0;
                        }
                        if (basicHeight < mHeight)
                        {
                            basicHeight = mHeight;
                        }
                        if (i == strLen - 1)//最后一个字符
                        {
                            // With the full-draw flag set the final line is always emitted; the
                            // other conditions matter only when isNeedFullDraw is false.
                            if ((basicMaxHeight + mHeight <= size.Height && entryType != 1) ||
                                (basicMaxHeight <= size.Height && entryType == 1) ||
                                (basicWidth <= size.Width && entryType == 0) || isNeedFullDraw)
                            {
                                if (wordSpace == 0 && !isRotate)//没体间距
                                {
                                    // In plain mode mWidth is the width of the whole final run.
                                    basicWidth = mWidth;
                                }
                                list.Add(new object[] {
                                            new Point((size.Width - basicWidth) / 2,basicMaxHeight),
                                            new Size(basicWidth,basicHeight),
                                            text.Substring(start,i-start+1)
                                });
                            }
                        }
                        #endregion
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// 获取字符串在指定的纸张大小内的大小(取消)
        /// </summary>
        /// <param name="text">要度量的文本</param>
        /// <param name="font">字体</param>
        /// <param name="size">纸张大小</param>
        /// <returns>一组文本的大小</returns>
        private static Size MeasureString(string text, Font font, Size size)
        {
            // Measures text with GDI+ on a scratch bitmap of the screen size and truncates both
            // sides; any exception gives 0 x 0, which GetTextList treats as a character to skip.
            Size measureSize = new Size(0, 0);
            try
            {
                Bitmap bit = new Bitmap(size.Width, size.Height);
                Graphics g = Graphics.FromImage(bit);
                SizeF tsize = g.MeasureString(text, font);
                g.Dispose();
                bit.Dispose();
                measureSize = new Size((int)tsize.Width, (int)tsize.Height);
            }
            catch (Exception e)
            {
                measureSize = new Size(0, 0);
            }
            return measureSize;
        }


        /// <summary>
        /// 获取一组连续的文本在指定的纸张大小内的大小
        /// </summary>
        /// <param name="text">要度量的文本</param>
        /// <param name="font">字体</param>
        /// <param name="size">纸张大小</param>
        /// <param name="backColor">背景颜色</param>
        /// <param name="foreColor">前景颜色</param>
        /// <returns>一组文本的大小</returns>
        private static Size MeasureStringAllSingle(string text, Font font, Size size, Color backColor, Color foreColor)
        {
            text += "$";//补给末尾不生成空白位图用，如果直接加""会出异常

            // Computes the width a plain single line spans when cut into screen-width pages: each
            // break adds a full size.Width, the last page adds its visible run width, and the
            // sentinel's trimmed width is taken off at the end. The height is that of the last
            // rendered run; any exception yields 0 x 0, which leads to zero pages.
            Size measureSize = new Size(0, 0);
            try
            {
                int curwidth = 0;
                int pre_cutwidth = 0;
                int first_cutwidth = 0;
                int just_width = 0;
                int just_num = 0;
                int pageCharAll = 0;
                int pageCharNum = 0;
                int maxH = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    int tempwidth = 0;
                    // The run grows by one character per step from pageCharAll; just_num is its
                    // length and restarts at each break.
                    Bitmap curBmp = GetTextBitmap(text.Substring(pageCharAll, just_num = just_num + 1), font, size, backColor, foreColor);
                    if (curBmp != null)
                    {
                        tempwidth = curBmp.Width;
                        maxH = curBmp.Height;
                        // Same rebasing of the first character's crop as in the single-line pager.
                        if (i == pageCharAll && pageCharAll != 0)
                        {
                            first_cutwidth = first_cutwidth - just_width + tempwidth;
                        }
                        pre_cutwidth = curwidth;
                        curwidth = tempwidth - first_cutwidth;
                        curBmp.Dispose();
                        // Here a break happens once the visible width reaches the screen width,
                        // and i-- repeats the crossing character. Example: screen 64, previous
                        // visible width 58, new 70: just_width 12, first_cutwidth = 12 - 6 = 6,
                        // and 64 is added to the total.
                        if (curwidth >= size.Width)
                        {
                            pageCharAll = i;
                            just_width = curwidth - pre_cutwidth;

                            first_cutwidth = curwidth - pre_cutwidth - (curwidth - size.Width);
                            pageCharNum += size.Width;
                            curwidth = 0;

                            pre_cutwidth = 0;
                            just_num = 0;
                            i--;
                        }
                        else if (i == text.Length - 1)
                        {
                            // Last run: add its visible width, then remove the width of '$'
                            // rendered alone so the sentinel does not count.
                            pageCharNum += curwidth;
                            Bitmap tempBmp = GetTextBitmap(text.Substring(i, 1), font, size, backColor, foreColor);
                            if (tempBmp != null)
                            {
                                pageCharNum -= tempBmp.Width;
                                tempBmp.Dispose();
                            }
                        }
                    }
                }
                measureSize = new Size(pageCharNum, maxH);
            }
            catch (Exception e)
            {
                measureSize = new Size(0, 0);
            }
            return measureSize;
        }


        /// <summary>
        /// 获取Bitmap图片的边距
        /// </summary>
        /// <param name="bmp">Bitmap图片</param>
        /// <param name="color">指要去除的颜色</param>
        /// <param name="left">左边距</param>
        /// <param name="top">顶边距</param>
        /// <param name="right">右边距</param>
        /// <param name="bottom">底边距</param>
        private static void GetMargin(Bitmap bmp, Color color, ref int left, ref int top, ref int right, ref int bottom)
        {
            // Reports how many columns or rows at each side hold only color, reading pixels as
            // 32bpp ARGB bytes in B, G, R, A order and scanning inward from each edge; all four
            // channels must match exactly. If no pixel differs the ref values stay as passed, and
            // every caller here passes 0, so nothing is trimmed.
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            int pixelSize = 4;//每一个像素4个Byte
            // Four bytes per pixel; a 32bpp row needs no padding, so this equals the locked
            // stride.
            int nobmpStep = pixelSize * rect.Width;
            int B = color.B, G = color.G, R = color.R, A = color.A;
            byte[] bmpRect = new byte[bmp.Height * nobmpStep];
            // LockBits converts to Format32bppArgb, so any source format is read the same way; the
            // bytes are copied out and the lock released before scanning.
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            IntPtr ptr = bmpData.Scan0;  // 获得缓冲区的首地址
            System.Runtime.InteropServices.Marshal.Copy(ptr, bmpRect, 0, bmpRect.Length);
            bmp.UnlockBits(bmpData);

            #region 从左往右遍历像素直到不是背景色
            for (int j = 0; j < rect.Width; j++)
            {
                bool IsForebreak = false;
                for (int i = 0; i < rect.Height; i++)
                {
                    int curpixel = i * nobmpStep + j * pixelSize;
                    int tempb = bmpRect[curpixel];
                    int tempg = bmpRect[curpixel + 1];
                    int tempr = bmpRect[curpixel + 2];
                    int tempa = bmpRect[curpixel + 3];
                    if (!(tempb == B && tempg == G && tempr == R && tempa == A))
                    {
                        left = j;
                        IsForebreak = true;
                        break;
                    }
                }
                if (IsForebreak)
                {
                    break;
                }
            }
            #endregion

            #region 从右往左遍历像素直到不是背景色
            for (int j = rect.Width - 1; j > -1; j--)
            {
                bool IsForebreak = false;
                for (int i = 0; i < rect.Height; i++)
                {
                    int curpixel = i * nobmpStep + j * pixelSize;
                    int tempb = bmpRect[curpixel];
                    int tempg = bmpRect[curpixel + 1];
                    int tempr = bmpRect[curpixel + 2];
                    int tempa = bmpRect[curpixel + 3];
                    if (!(tempb == B && tempg == G && tempr == R && tempa == A))
                    {
                        // Stored as a margin from the right edge: a last ink column of 45 in a 50
                        // px bitmap gives right = 4.
                        right = bmp.Width - 1 - j;
                        IsForebreak = true;
                        break;
                    }
                }
                if (IsForebreak)
                {
                    break;
                }
            }
            #endregion

            #region 从上往下遍历像素直到不是背景色
            for (int i = 0; i < rect.Height; i++)
            {
                bool IsForebreak = false;
                for (int j = 0; j < rect.Width; j++)
                {
                    int curpixel = i * nobmpStep + j * pixelSize;
                    int tempb = bmpRect[curpixel];
                    int tempg = bmpRect[curpixel + 1];
                    int tempr = bmpRect[curpixel + 2];
                    int tempa = bmpRect[curpixel + 3];
                    if (!(tempb == B && tempg == G && tempr == R && tempa == A))
                    {
                        top = i;
                        IsForebreak = true;
                        break;
                    }
                }
                if (IsForebreak)
                {
                    break;
                }
            }
            #endregion

            #region 从下往上遍历像素直到不是背景色
            for (int i = rect.Height - 1; i > -1; i--)
            {
                bool IsForebreak = false;
                for (int j = 0; j < rect.Width; j++)
                {
                    int curpixel = i * nobmpStep + j * pixelSize;
                    int tempb = bmpRect[curpixel];
                    int tempg = bmpRect[curpixel + 1];
                    int tempr = bmpRect[curpixel + 2];
                    int tempa = bmpRect[curpixel + 3];
                    if (!(tempb == B && tempg == G && tempr == R && tempa == A))
                    {
                        // Stored as a margin from the bottom edge, counted like right.
                        bottom = bmp.Height - 1 - i;
                        IsForebreak = true;
                        break;
                    }
                }
                if (IsForebreak)
                {
                    break;
                }
            }
            #endregion
        }


        /// <summary>
        /// 获取文字的位图
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="font">字体</param>
        /// <param name="size">显示屏大小</param>
        /// <param name="backColor">背景色</param>
        /// <param name="foreColor">前景色</param>
        /// <returns>文字的位图</returns>
        private static Bitmap GetTextBitmap(string text, Font font, Size size,
            Color backColor, Color foreColor)
        {

            // Renders text in one piece with 1-bit glyphs, so pixels are exactly foreColor or
            // backColor and GetMargin can compare them, crops empty columns at both sides and
            // centers the ink vertically in a bitmap of full measured height. Returns null if any
            // step throws, for example when the measured width is zero and the Bitmap constructor
            // rejects it.
            Bitmap useBmp = null;
            try
            {
                // This bitmap only provides a Graphics for MeasureString.
                Bitmap bit = new Bitmap(size.Width, size.Height);
                Graphics g = Graphics.FromImage(bit);
                SizeF tsize = g.MeasureString(text, font);
                Size canSize = new Size((int)tsize.Width, (int)tsize.Height);
                Size drawSize = canSize;
                Point p = new Point(0, 0);
                Bitmap bmp = new Bitmap(drawSize.Width, drawSize.Height);
                Graphics mg = Graphics.FromImage(bmp);
                mg.Clear(backColor);

                mg.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                mg.DrawString(text, font, new SolidBrush(foreColor), p);

                int left = 0;
                int right = 0;
                int top = 0;
                int bottom = 0;
                GetMargin(bmp, backColor, ref left, ref top, ref right, ref bottom);
                useBmp = new Bitmap(canSize.Width - left - right, canSize.Height);
                Graphics mg1 = Graphics.FromImage(useBmp);
                mg1.Clear(backColor);
                // Example: measured height 20 with 3 empty rows on top and 5 at the bottom: the 12
                // ink rows land at y = (20 - 12) / 2 = 4.
                mg1.DrawImage(bmp, new Rectangle(0, (useBmp.Height - (drawSize.Height - top - bottom)) / 2, drawSize.Width - left - right, drawSize.Height - top - bottom),
                    new Rectangle(left, top, drawSize.Width - left - right, drawSize.Height - top - bottom), GraphicsUnit.Pixel);
                mg.Dispose();
                mg1.Dispose();
                g.Dispose();
                bmp.Dispose();
                bit.Dispose();
            }
            catch
            {
                useBmp = null;
            }
            return useBmp;


        }


        /// <summary>
        /// 获取文字的位图
        /// </summary>
        /// <param name="text">文字</param>
        /// <param name="font">字体</param>
        /// <param name="size">显示屏大小</param>
        /// <param name="backColor">背景色</param>
        /// <param name="foreColor">前景色</param>
        /// <param name="isRotate">是旋转</param>
        /// <returns>文字的位图</returns>
        private static Bitmap GetSingleTextBitmap(string text, Font font, Size size,
            Color backColor, Color foreColor, bool isRotate)
        {
            // Renders one glyph as its own bitmap, optionally turned, sized by TextRenderer's
            // padding-free measurement. When that measurement is square the GDI+ box plus one
            // pixel is drawn instead and the ink is cropped at the sides and centered into the
            // square size. Turned glyphs get a square canvas and, outside the square case,
            // abcsplit padding on both sides; any exception returns null.
            Bitmap useBmp = null;
            try
            {
                Bitmap bit = new Bitmap(size.Width, size.Height);
                Graphics g = Graphics.FromImage(bit);
                SizeF tsize = g.MeasureString(text, font);
                Size canSize = new Size((int)tsize.Width + 1, (int)tsize.Height + 1);
                #region
                Size tsize1 = TextRenderer.MeasureText(g, text, font, new Size(0, 0), TextFormatFlags.NoPadding); //考虑到 sizeF 不能准确测量长宽..所以综合考虑，再判断调用方法。MeasureString获取的大小数据
                bool isLarge960 = false;
                // A square TextRenderer result sets isLarge960, and the GDI+ box is then kept for
                // drawing.
                if (tsize1.Width == tsize1.Height)
                {
                    isLarge960 = true;
                }
                if (!isLarge960)
                {
                    canSize = tsize1;

                }
                #endregion
                Size drawSize = new Size(canSize.Width, canSize.Height);
                if (isRotate)
                {
                    if (canSize.Height < canSize.Width)
                    {
                        // Rotation needs a square canvas of the larger side so the turned glyph
                        // still fits: a 12 x 20 box becomes 20 x 20.
                        drawSize = new Size(drawSize.Width, drawSize.Width);
                    }
                    else
                    {
                        drawSize = new Size(drawSize.Height, drawSize.Height);
                    }

                }
                Point p = new Point(0, 0);
                if (!isLarge960)
                {
                    // With the TextRenderer size, the GDI+ box is centered on the canvas; when
                    // that box is larger, the offset is negative and pushes its padding off the
                    // canvas.
                    p = new Point((drawSize.Width - ((int)tsize.Width)) / 2, (drawSize.Height - ((int)tsize.Height)) / 2);//高暂时不考虑
                }
                Bitmap bmp = new Bitmap(drawSize.Width, drawSize.Height);
                Graphics mg = Graphics.FromImage(bmp);
                mg.Clear(backColor);
                if (isRotate)
                {
                    // Maps (x, y) to (y + dx, dy - x), a quarter turn that makes left-to-right
                    // text run upward; on a square canvas of side D, dx is 0 and dy is D, so (0,
                    // 0) goes to (0, D) and the glyph stays inside.
                    Matrix mx = new Matrix(0, -1, 1, 0, (drawSize.Width - drawSize.Height) / 2, (drawSize.Width + drawSize.Height) / 2);
                    mg.Transform = mx;
                }
                mg.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                mg.DrawString(text, font, new SolidBrush(foreColor), p);

                int left = 0;
                int right = 0;
                int top = 0;
                int bottom = 0;
                int abcsplit = 0;
                if (isLarge960)
                {
                    GetMargin(bmp, backColor, ref left, ref top, ref right, ref bottom);
                    // Only side margins are used; top and bottom are reset so the full height is
                    // kept, and unrotated, the rows by which the GDI+ height exceeds the
                    // TextRenderer height are dropped from the bottom.
                    top = 0;
                    bottom = 0;
                    if (!isRotate)
                    {
                        bottom = canSize.Height > tsize1.Height ? canSize.Height - tsize1.Height : 0;
                    }
                    canSize = tsize1;
                }
                if (isRotate && !isLarge960)
                {
                    GetMargin(bmp, backColor, ref left, ref top, ref right, ref bottom);
                    top = 0;
                    bottom = 0;
                    // Side padding proportional to font size: 8 px at size 30, (int)(8 * 15 / 30)
                    // = 4 px at size 15.
                    abcsplit = (int)(8 * (font.Size / 30.0f));
                }
                if (isRotate)
                {
                    // An empty or space glyph has no ink, so its width comes from the measured box
                    // plus one abcsplit rather than from cropped ink.
                    if (string.IsNullOrEmpty(text) || text == " ")
                    {
                        useBmp = new Bitmap(canSize.Width + abcsplit, drawSize.Height);
                    }
                    else
                    {
                        if (!isLarge960)
                        {
                            // Cropped ink width plus abcsplit on both sides, with the square
                            // canvas height.
                            useBmp = new Bitmap(drawSize.Width - left - right + abcsplit * 2, drawSize.Height);
                        }
                        else
                        {
                            useBmp = new Bitmap(canSize.Width, canSize.Height);
                        }
                    }
                }
                else
                {
                    useBmp = new Bitmap(canSize.Width, canSize.Height);
                }
                Graphics mg1 = Graphics.FromImage(useBmp);
                mg1.Clear(backColor);
                // Copies the cropped region centered into the result; margins that were not
                // computed stay 0, so then the whole canvas is copied.
                mg1.DrawImage(bmp, new Rectangle((useBmp.Width - (drawSize.Width - left - right)) / 2, (useBmp.Height - (drawSize.Height - top - bottom)) / 2, drawSize.Width - left - right, drawSize.Height - top - bottom),
                    new Rectangle(left, top, drawSize.Width - left - right, drawSize.Height - top - bottom), GraphicsUnit.Pixel);

                mg.Dispose();
                mg1.Dispose();
                g.Dispose();
                bmp.Dispose();
                bit.Dispose();
            }
            catch
            {
                useBmp = null;
            }
            return useBmp;

        }
        /// <summary>
        /// 判断颜色相等 不判断颜色相等，是当前字体颜色的位置
        /// </summary>
        /// <param name="colorA"></param>
        /// <param name="colorB"></param>
        /// <returns></returns>
        public static bool EqualsColor(Color colorA, Color colorB)
        {
            // Compares only the four ARGB channels, so two colors with equal values match however
            // they were defined, whereas Color's own equality also considers how the color was
            // created, such as by name.
            bool isTru = false;
            if (colorA.R == colorB.R && colorA.G == colorB.G && colorA.B == colorB.B && colorA.A == colorB.A)
            {
                isTru = true;
            }
            return isTru;
        }
    }
    #endregion
}
