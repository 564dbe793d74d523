/*
 * Groups a type tag, an address index and separate parameter and data byte lists, and ParAndDatLen
 * recounts both lists on every read.
 */
using System.Collections.Generic;

namespace LedControl
{
    /// <summary>
    /// 动态节目数据类
    /// DataAddrIndex从0开始是第一组节目数据
    /// </summary>
    public class ProcessDataClass
    {
        public ProcessDataType DataType;
        public int DataAddrIndex;
        public IList<byte> ParamByteList;
        public IList<byte> DataByteList;
        public int ParAndDatLen
        {
            get 
            {
                 return this.ParamByteList.Count+DataByteList.Count;
            }
        }
        /// <summary>
        /// Both lists start empty, so ParAndDatLen is 0 at first; setting either list to null makes
        /// that getter throw.
        /// </summary>
        public ProcessDataClass()
        {
            DataType = ProcessDataType.nul;
            DataAddrIndex = 0;
            ParamByteList = new List<byte>();
            DataByteList = new List<byte>();
        }
    }
}
