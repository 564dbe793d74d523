/*
 * Holds one effect's type, name, images, raw bytes and XML text as a [Serializable] record, and
 * gathers such records in order inside a list wrapper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LedControl
{
    [Serializable]
    public class EffectData
    {
        private string effectType;
        private string name;
        private Image gifImage;
        public Image staticImage;
        private string xml = "";
        private byte[] data;
        public string EffectType { get { return effectType; } set { effectType = value; } }
        public string Name { get { return name; } set { name = value; } }
        public Image GifImage { get { return gifImage; } set { gifImage = value; } }
        public byte[] Data { get { return data; } set { data = value; } }
        public string Xml { get { return xml; } set { xml = value; } }
    }


    [Serializable]
    public class EffectDataList
    {
        private IList<EffectData> effectList = new List<EffectData>();
        public IList<EffectData> EffectList { get { return effectList; } set { effectList = value; } }
        /// <summary>
        /// Add appends to whatever list EffectList currently holds, so replacing it through the
        /// setter redirects later Adds, and a null list makes Add throw.
        /// </summary>
        public void Add(EffectData pEffect)
        {
            effectList.Add(pEffect);
        }
    }
}
