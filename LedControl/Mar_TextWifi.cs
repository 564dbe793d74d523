/*
 * A marquee item whose pages are whatever bitmaps BmpList already holds. LedMarqueeBase.GetData
 * routes WifiText items to GetWifiData, which builds one LedDataElement from those bitmaps and the
 * edge, then adds its data to pData using the owning panel's colour list. The drawing, XML and
 * cache overrides do nothing, so no type-specific state is saved or restored.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using LedResources;
namespace LedControl
{
    public class Mar_TextWifi : LedMarqueeBase
    {
        #region Methods

        public void GetWifiData(ref ProcessDataClass pData)
        {
            IList<LedDataElement> elementList = new List<LedDataElement> { };
            // The list is copied into an array because LedDataElement takes a Bitmap[]; the array
            // holds the same bitmap objects, not copies.
            var bmp = new Bitmap[BmpList.Count];
            BmpList.CopyTo(bmp, 0);
            try
            {
                elementList.Add(new LedDataElement(0, 0, 0, bmp, 1, Edge));
            }
            catch
            {
                elementList.Add(new LedDataElement(0, 0, 0, bmp, 1, Edge));

            }
    LedSystemConst.GetDataFromElementList(elementList, ref pData, Parent.Parent.Parent.ParentPanel.ColorList);

        }

        #endregion

        public override void Draw()
        {
           
        }
        public override XmlElement GetXmlValue(XmlElement pElement)
        {
            return pElement;
        }
        public override void ReDraw()
        {
        }
        public override bool SetXmlValue(XmlNode pNode)
        {
            return false;
        }
        public override void Write()
        {
           
        }

        public override LedmarqueeContentType Type
        {
            get
            {
                return LedmarqueeContentType.WifiText;
            }
        }
        public override void Read()
        {

        }
    }

}
