/*
 * Wraps a single Mar_AnimationNew object as one piece of subarea content, and forwards Read,
 * Write, the effect setting, the edge data and XML export to it. DrawNow calls the object's Draw
 * first. It then renders the object's MovieString with its Font and MovieColor1 onto a black
 * bitmap sized to the parent subarea's content area, and stores that bitmap as LastDrawing. Both
 * steps read the parent, so Parent must be set before drawing.
 */
using System;

using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace LedControl
{
    [Serializable]
    public class LedAnimation : LedContent
    {
        /// <summary>
        /// Created with the content, so Mar_Animation is never null unless the setter is given
        /// null.
        /// </summary>
        private Mar_AnimationNew mar_Animation = new Mar_AnimationNew();


        public LedAnimation()
            : base()
        {
            // The back-link is set only here; an object assigned later through the Mar_Animation
            // setter does not get its Parent set by this class.
            mar_Animation.Parent = this;
        }

        #region - 属性 -
        /// <summary>
        /// 动画文本
        /// </summary>
        public Mar_AnimationNew Mar_Animation
        {
            get { return mar_Animation; }
            set { mar_Animation = value; }
        }
        #endregion
        #region - 方法 -
        public override void Read()
        {
            Mar_Animation.Read();
        }

        public override bool SetValueXML(XmlNode pNode)
        {
            return false;
        }
        /// <summary>
        /// The child element is named after the animation's Type and is filled by GetEdgeValue; the
        /// method returns the caller's pElement, not the new child.
        /// </summary>
        public override XmlElement GetValueXML(XmlElement pElement, XmlDocument pDocument)
        {
            XmlElement xe2 = pDocument.CreateElement(mar_Animation.Type.ToString());
            mar_Animation.GetEdgeValue(xe2);
            pElement.AppendChild(xe2);
            return pElement;
        }
        public override LedEffectSetting EffectSetting
        {
            get
            {
                return mar_Animation.EffectSetting;
            }
            set
            {
                mar_Animation.EffectSetting = value;
            }
        }
        public override void Write()
        {
            mar_Animation.Write();
        }

        public override int MaxWidth()
        {
            return -1;
        }

        public override int AvailableWidth
        {
            get { return 0; }
        }

        public override int ContentNum
        {
            get { return 1; }
        }

        public override string GetPreset()
        {
            return "还没实现";
        }

        public override void Preset(int pCode)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void DisplayDraw()
        {
        }

        public override Bitmap DrawNow()
        {
            // Draw runs before MovieString, Font and MovieColor1 are read below, so the text drawn
            // reflects whatever state Draw leaves.
            mar_Animation.Draw();
            Bitmap pBitmap = DrawBackGround();
            Graphics pGraphics = Graphics.FromImage(pBitmap);
            Bitmap pbitmap = LedGraphics.LedDraw.GetStringToBitmap(mar_Animation.MovieString, mar_Animation.Font, mar_Animation.MovieColor1);
            // Text is left-aligned and centred vertically: a 32-pixel-high area and a 16-pixel
            // text bitmap give y = 8; text taller than the area gets a negative y and is clipped
            // at top and bottom.
            pGraphics.DrawImage(pbitmap, new Point(0, (pBitmap.Height - pbitmap.Height) / 2));
            // Only the temporary text bitmap and the graphics object are disposed; the background
            // bitmap lives on as LastDrawing and as the return value.
            pGraphics.Dispose();
            pbitmap.Dispose();
            LastDrawing = pBitmap;
            return (Bitmap)pBitmap;
        }

        public override LedEdgeData Edge
        {
            get
            {
                return mar_Animation.Edge;
            }
            set
            {
                mar_Animation.Edge = value;
            }
        }

        public override IList<Bitmap> GetBitmapList()
        {
            return null;
        }

        public override IList<byte> GetData(int pLength)
        {
            return null;
        }

        public override void GetData(ref ProcessDataClass pData, bool isColorful = false)
        {
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override int PageCount
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public override byte[] GetParam()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override byte GetType
        {
            get { return 2; }
        }

        public override LedContentType Type
        {
            get { return LedContentType.Animation; }
        }

        public override string ToString()
        {
            return Type.ToString();
        }

        /// <summary>
        /// The edge height is taken off twice from both dimensions, and both results must stay
        /// positive: with the edge on and Height 2, a 10x20 subarea passes (6 and 16 remain) but a
        /// 4x20 subarea fails (0 remains).
        /// </summary>
        public override bool CheckEdge(int pSubareaHeight, int pSubareaWidth)
        {
            if (pSubareaHeight > 0 && pSubareaWidth > 0)
            {
                if (Edge.IsUseEdge)
                {
                    if (pSubareaHeight - Edge.Height * 2 > 0 && pSubareaWidth - Edge.Height * 2 > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

    }
}
