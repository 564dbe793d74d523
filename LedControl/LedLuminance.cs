/*
 * Stores a brightness configuration and packs it into a flat byte array. The configuration is a
 * type, a timer switch, a manual level, eight time points each with its own level, and sensor
 * settings. Every field is a single byte behind a plain property with no range checks, so any
 * value from 0 to 255 goes straight into the packed array. GetValue reads the field values at the
 * moment it is called, so the properties must be set first.
 */
using System;
using System.Collections.Generic;

namespace LedControl
{
    /// <summary>
    /// 亮度设置
    /// </summary>
    [Serializable]
    public class LedLuminance
    {
        private byte luminanceType;
        private byte luminanceTimerEnable;
        private byte hour1;
        private byte minute1;
        private byte hour2;
        private byte minute2;
        private byte hour3;
        private byte minute3;
        private byte hour4;
        private byte minute4;
        private byte hour5;
        private byte minute5;
        private byte hour6;
        private byte minute6;
        private byte hour7;
        private byte minute7;
        private byte hour8;
        private byte minute8;
        /// <summary>
        /// The manual level and all eight slot levels start at 15 (0x0F), so a new object packs
        /// nonzero levels even if only the times are set. The type, timer, hour, minute and sensor
        /// bytes start at 0.
        /// </summary>
        private byte manualLuminance = 0x0F;
        private byte luminance1 = 0x0f;
        private byte luminance2 = 0x0f;
        private byte luminance3 = 0x0f;
        private byte luminance4 = 0x0f;
        private byte luminance5 = 0x0f;
        private byte luminance6 = 0x0f;
        private byte luminance7 = 0x0f;
        private byte luminance8 = 0x0f;
        private byte sensorCode = 0;
        private byte sensorMaxValue = 0;
        private byte sensorMinValue = 0;

        public byte LuminanceType
        {
            get { return luminanceType; }
            set { luminanceType = value; }
        }
        public byte LuminanceTimerEnable
        {
            get { return luminanceTimerEnable; }
            set { luminanceTimerEnable = value; }
        }
        public byte ManualLuminance
        {
            get { return manualLuminance; }
            set { manualLuminance = value; }
        }
        /// <summary>
        /// Hours and minutes are stored as raw bytes with no check that they form a valid time;
        /// Hour1 = 25, for example, is accepted and packed unchanged.
        /// </summary>
        public byte Hour1
        {
            get { return hour1; }
            set { hour1 = value; }
        }
        public byte Minute1
        {
            get { return minute1; }
            set { minute1 = value; }
        }
        public byte Hour2
        {
            get { return hour2; }
            set { hour2 = value; }
        }
        public byte Minute2
        {
            get { return minute2; }
            set { minute2 = value; }
        }
        public byte Hour3
        {
            get { return hour3; }
            set { hour3 = value; }
        }
        public byte Minute3
        {
            get { return minute3; }
            set { minute3 = value; }
        }
        public byte Hour4
        {
            get { return hour4; }
            set { hour4 = value; }
        }
        public byte Minute4
        {
            get { return minute4; }
            set { minute4 = value; }
        }
        public byte Hour5
        {
            get { return hour5; }
            set { hour5 = value; }
        }
        public byte Minute5
        {
            get { return minute5; }
            set { minute5 = value; }
        }
        public byte Hour6
        {
            get { return hour6; }
            set { hour6 = value; }
        }
        public byte Minute6
        {
            get { return minute6; }
            set { minute6 = value; }
        }
        public byte Hour7
        {
            get { return hour7; }
            set { hour7 = value; }
        }
        public byte Minute7
        {
            get { return minute7; }
            set { minute7 = value; }
        }
        public byte Hour8
        {
            get { return hour8; }
            set { hour8 = value; }
        }
        public byte Minute8
        {
            get { return minute8; }
            set { minute8 = value; }
        }
        public byte Luminance1
        {
            get { return luminance1; }
            set { luminance1 = value; }
        }
        public byte Luminance2
        {
            get { return luminance2; }
            set { luminance2 = value; }
        }
        public byte Luminance3
        {
            get { return luminance3; }
            set { luminance3 = value; }
        }
        public byte Luminance4
        {
            get { return luminance4; }
            set { luminance4 = value; }
        }
        public byte Luminance5
        {
            get { return luminance5; }
            set { luminance5 = value; }
        }
        public byte Luminance6
        {
            get { return luminance6; }
            set { luminance6 = value; }
        }
        public byte Luminance7
        {
            get { return luminance7; }
            set { luminance7 = value; }
        }
        public byte Luminance8
        {
            get { return luminance8; }
            set { luminance8 = value; }
        }
        public byte SensorCode
        {
            get { return sensorCode; }
            set { sensorCode = value; }
        }
        public byte SensorMaxValue
        {
            get { return sensorMaxValue; }
            set { sensorMaxValue = value; }
        }
        public byte SensorMinValue
        {
            get { return sensorMinValue; }
            set { sensorMinValue = value; }
        }
        /// <summary>
        /// 用于设定值
        /// </summary>
        /// <returns></returns>
        public byte[] GetValue()
        {
            // Bytes are appended in a fixed order, so adding, removing or reordering any Add
            // shifts every later offset and changes the length byte.
            IList<Byte> dataList = new List<byte>();
            // This is a placeholder for the length byte, which is overwritten below once every
            // byte is in the list. It must stay first so that the index-0 assignment lands on it.
            dataList.Add(0x00);
            dataList.Add(luminanceType);
            dataList.Add(luminanceTimerEnable);
            dataList.Add(manualLuminance);
            // The eight slots are packed as interleaved triples of hour, minute and level, unlike
            // the property order. Slot 1 sits at indices 4 to 6, and slot n starts at 4 + 3(n-1),
            // so slot 8 sits at indices 25 to 27.
            dataList.Add(hour1);
            dataList.Add(minute1);
            dataList.Add(luminance1);
            dataList.Add(hour2);
            dataList.Add(minute2);
            dataList.Add(luminance2);
            dataList.Add(hour3);
            dataList.Add(minute3);
            dataList.Add(luminance3);
            dataList.Add(hour4);
            dataList.Add(minute4);
            dataList.Add(luminance4);
            dataList.Add(hour5);
            dataList.Add(minute5);
            dataList.Add(luminance5);
            dataList.Add(hour6);
            dataList.Add(minute6);
            dataList.Add(luminance6);
            dataList.Add(hour7);
            dataList.Add(minute7);
            dataList.Add(luminance7);
            dataList.Add(hour8);
            dataList.Add(minute8);
            dataList.Add(luminance8);
            // The sensor code goes at index 28 and is followed by four zero bytes at indices 29 to
            // 32.
            dataList.Add(sensorCode);
            dataList.Add(0x00);
            dataList.Add(0x00);
            dataList.Add(0x00);
            dataList.Add(0x00);


            // The length byte counts itself: 1 placeholder + 3 header bytes + 24 slot bytes + 1
            // sensor byte + 4 zero bytes = 33. Index 0 therefore holds 33 (0x21) as long as the
            // Add calls above stay as they are.
            dataList[0] = (byte)dataList.Count;
            // A new array is built on every call, so later property changes do not alter an array
            // that was already returned.
            byte[] dataArray = new byte[dataList.Count];
            dataList.CopyTo(dataArray, 0);
            return dataArray;            
        }


    }
}
