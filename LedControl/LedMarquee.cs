/*
 * Keeps an ordered list of marquee items, one of which is selected as the current item, and
 * renders that item onto a background. AddContent, ChangeContent and RemoveContent move the
 * selection and refresh LastDrawing from the item's stored bitmap. DrawNow and
 * GetLastContentDrawing redraw it through DrawNowContent. Edge and EffectSetting are forwarded to
 * the current item when there is one. Read, Write and GetValueXML walk the whole list instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace LedControl
{
    [Serializable]
    public class LedMarquee : LedContent
    {
        /// <summary>
        /// The selected item, null before any AddContent or after the last item is removed.
        /// Drawing, Edge and EffectSetting act on it rather than on the list.
        /// </summary>
        private LedMarqueeBase content = null;
        private int nowContentIndex = 0;
        private IList<LedMarqueeBase> contentList;
        private bool hasChange = false;

        /// <summary>
        /// Used by the Edge property only while no item is selected; once an item is selected, Edge
        /// reads and writes that item's edge and this field is left as it was.
        /// </summary>
        public LedEdgeData edge = null;

        public override int ContentNum
        {
            get { return contentList.Count; }
        }

        public LedMarqueeBase Content
        {
            get
            {
                if (this.content == null)
                {
                    return null;
                }
                // Items assigned through the setter or the list directly may lack a parent, so the
                // getter attaches this marquee on first read.
                if (this.content.Parent == null)
                {
                    this.content.Parent = this;
                }
                return this.content;
            }
            set { this.content = value; }
        }

        public int NowContentIndex
        {
            get { return nowContentIndex; }
            set { nowContentIndex = value; }
        }

        public IList<LedMarqueeBase> ContentList
        {
            get { return contentList; }
            set { contentList = value; }
        }

        public bool HasChange
        {
            get { return hasChange; }
            set { hasChange = value; }
        }

        public override int MaxWidth()
        {
            return -1;
        }


        public override LedContentType Type
        {
            get { return LedContentType.Marquee; }
        }

        public override Bitmap DrawNow()
        {
            // An empty list yields a blank bitmap sized to the parent's content area, so the
            // parent must already be set here.
            if (contentList.Count == 0)
            {
                lastDrawing = new Bitmap(this.parent.ContentSize.Width, this.parent.ContentSize.Height);
                return lastDrawing;
            }
            // Items exist but none is selected: null is returned and lastDrawing keeps its
            // previous value.
            if (content == null)
            {
                return null;
            }
            try
            {
                LastDrawing = this.DrawNowContent();
                return this.lastDrawing;
            }
            catch
            {
                return null;
            }
        }

        public override void DisplayDraw()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The item redraws itself into BitData, which is pasted at the left edge of the
        /// background. A shorter bitmap is centred vertically, e.g. background 32 high and item 16
        /// high gives y = (32 - 16) / 2 = 8. An equal or taller one is placed at the top and
        /// clipped by the background.
        /// </summary>
        public Bitmap DrawNowContent()
        {
            # region 背景绘制
            Bitmap roBit = DrawBackGround();
            Graphics g = Graphics.FromImage(roBit);
            # endregion
            content.Draw(); // 绘制显示内容
            Bitmap tbit = content.BitData;

            // Errors while pasting are swallowed, so the caller still gets the background alone.
            try
            {
                if (tbit.Height < roBit.Height)
                {
                    g.DrawImage(tbit, new Point(0, (roBit.Height - tbit.Height) / 2));
                }
                else
                {
                    g.DrawImage(tbit, new Point(0, 0));
                }
            }
            catch
            {
            }
            g.Dispose();
            return roBit;
        }


        /// <summary>
        /// An empty list passes for any size. Otherwise a non-positive height or width fails. An
        /// item using an edge also fails when twice its edge height leaves no room in either
        /// dimension; the width test uses Edge.Height as well. E.g. height 16 with edge height 8
        /// gives 16 - 16 = 0, so false.
        /// </summary>
        public override bool CheckEdge(int pSubareaHeight, int pSubareaWidth)
        {
            //检查节目内容是否能顺利的按照指定边框大小来进行播放排版
            foreach (LedMarqueeBase content in contentList)
            {
                if (pSubareaHeight > 0 && pSubareaWidth > 0)
                {
                    if (content.Edge.IsUseEdge == true)
                    {
                        if (((pSubareaHeight - content.Edge.Height * 2) <= 0) || ((pSubareaWidth - content.Edge.Height * 2) <= 0))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        public override bool SetValueXML(XmlNode pNode)
        {
            return false;
        }

        public override XmlElement GetValueXML(XmlElement pElement, XmlDocument pDocument)
        {
            // Each item adds one child element named after its Type, filled by GetEdgeValue.
            // Nothing else about the marquee is written.
            for (int i = 0; i < contentList.Count; i++)
            {
                XmlElement item = pDocument.CreateElement(contentList[i].Type.ToString());
                contentList[i].GetEdgeValue(item);
                pElement.AppendChild(item);
            }
            return pElement;
        }

        public override LedEffectSetting EffectSetting
        {
            get
            {
                // With no selection a new default setting is returned, so changes made to it are
                // not kept anywhere.
                if (content == null)
                {
                    return new LedEffectSetting();
                }
                return content.EffectSetting;
            }
            set { content.EffectSetting = value; }
        }

        public override void Read()
        {
            foreach (LedMarqueeBase content in this.ContentList)
            {
                content.Read();
            }
        }

        public override void Write()
        {
            foreach (LedMarqueeBase content in this.ContentList)
            {
                content.Write();
            }
        }

        public override string GetPreset()
        {
            return "还没实现";
        }

        public override void Preset(int pCode)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override byte GetType
        {
            get { return 0X01; }
        }


        public override LedEdgeData Edge
        {
            get
            {
                if (content == null)
                {
                    return this.edge;
                }
                return content.Edge;
            }
            set
            {
                if (content == null)
                {
                    this.edge = value;
                }
                else
                {
                    content.Edge = value;
                }
            }
        }

        public override IList<byte> GetData(int pLength)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override System.Collections.Generic.IList<Bitmap> GetBitmapList()
        {
            return null;
        }

        public override void GetData(ref ProcessDataClass pData, bool isColorful = false)
        {
        }

        public override byte[] GetParam()
        {
            return null;
        }

        public override string ToString()
        {
            return this.Type.ToString();
        }

        public override int AvailableWidth
        {
            get { return 0; }
        }

        public override int PageCount
        {
            get { return 1; }
            set { }
        }

        #region 自定义方法

        /// <summary>
        /// A negative index is clamped to 0. An index past the end makes the list throw, which is
        /// swallowed and leaves the selection unchanged. LastDrawing takes the item's stored
        /// BitData without redrawing it.
        /// </summary>
        public void ChangeContent(int pIndex)
        {
            try
            {
                if (pIndex < 0)
                {
                    pIndex = 0;
                }
                content = contentList[pIndex];
                LastDrawing = content.BitData;
            }
            catch
            {
            }
        }

        public LedMarquee()
        {
            contentList = new List<LedMarqueeBase>();
        }

        /// <summary>
        /// Redraws only when an item is selected; otherwise LastDrawing is left untouched.
        /// </summary>
        public void GetLastContentDrawing()
        {
            if (content == null)
            {
                return;
            }
            LastDrawing = this.DrawNowContent();
        }

        /// <summary>
        /// Flips the current item's Opposite flag, so an item must be selected first.
        /// </summary>
        public void Reverse()
        {

            if (content.ImageSetting.Opposite == true)
            {
                content.ImageSetting.Opposite = false;
            }
            else
            {
                content.ImageSetting.Opposite = true;
            }
        }

        /// <summary>
        /// The new item is given this marquee as parent, appended at the end and becomes the
        /// selection.
        /// </summary>
        public void AddContent(LedMarqueeBase pContent)
        {
            pContent.Parent = this;
            contentList.Add(pContent);
            content = pContent;
            LastDrawing = content.BitData;
        }

        /// <summary>
        /// Removes the selected item and falls back to the first remaining one. When the list
        /// empties, both the selection and LastDrawing are cleared.
        /// </summary>
        public void RemoveContent()
        {
            contentList.Remove(content);
            if (contentList.Count > 0)
            {
                content = contentList[0];
            }
            else
            {
                content = null;
                LastDrawing = null;
            }
        }
        #endregion
    }
}
