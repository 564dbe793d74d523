/*
 * Holds an on/off schedule and packs it into a byte array. The schedule is an in-use flag followed
 * by a start block and a close block, each made of a week-selection byte and four hour/minute
 * pairs. Every value is a raw byte that defaults to 0 and has no range check. GetData reads
 * whatever is set at call time and, unlike the brightness packing, writes no length prefix.
 */
using System;
using System.Collections.Generic;

namespace LedControl
{
    [Serializable]
    public class LedStartAndClose
    {
        /// <summary>
        /// isInUse has no initializer, but as a byte field it still starts at 0 like every other
        /// field here.
        /// </summary>
        private byte isInUse;

        /// <summary>
        /// The week-selection bytes are stored and packed unchanged, and nothing here interprets
        /// their bits.
        /// </summary>
        private byte startWeekSelect = 0x00;
        private byte startHour1 = 0x00;
        private byte startMinute1 = 0x00;
        private byte startHour2 = 0x00;
        private byte startMinute2 = 0x00;
        private byte startHour3 = 0x00;
        private byte startMinute3 = 0x00;
        private byte startHour4 = 0x00;
        private byte startMinute4 = 0x00;

        private byte closeWeekSelect = 0x00;
        private byte closeHour1 = 0x00;
        private byte closeMinute1 = 0x00;
        private byte closeHour2 = 0x00;
        private byte closeMinute2 = 0x00;
        private byte closeHour3 = 0x00;
        private byte closeMinute3 = 0x00;
        private byte closeHour4 = 0x00;
        private byte closeMinute4 = 0x00;

        public byte IsInUse
        {
            get { return isInUse; }
            set { isInUse = value; }
        }
        public byte StartWeekSelect
        {
            get { return startWeekSelect; }
            set { startWeekSelect = value; }
        }
        public byte StartHour1
        {
            get { return startHour1; }
            set { startHour1 = value; }
        }
        public byte StartMinute1
        {
            get { return startMinute1; }
            set { startMinute1 = value; }
        }
        public byte StartHour2
        {
            get { return startHour2; }
            set { startHour2 = value; }
        }
        public byte StartMinute2
        {
            get { return startMinute2; }
            set { startMinute2 = value; }
        }
        public byte StartHour3
        {
            get { return startHour3; }
            set { startHour3 = value; }
        }
        public byte StartMinute3
        {
            get { return startMinute3; }
            set { startMinute3 = value; }
        }
        public byte StartHour4
        {
            get { return startHour4; }
            set { startHour4 = value; }
        }
        public byte StartMinute4
        {
            get { return startMinute4; }
            set { startMinute4 = value; }
        }
        public byte CloseWeekSelect
        {
            get { return closeWeekSelect; }
            set { closeWeekSelect = value; }
        }
        public byte CloseHour1
        {
            get { return closeHour1; }
            set { closeHour1 = value; }
        }
        public byte CloseMinute1
        {
            get { return closeMinute1; }
            set { closeMinute1 = value; }
        }
        public byte CloseHour2
        {
            get { return closeHour2; }
            set { closeHour2 = value; }
        }
        public byte CloseMinute2
        {
            get { return closeMinute2; }
            set { closeMinute2 = value; }
        }
        public byte CloseHour3
        {
            get { return closeHour3; }
            set { closeHour3 = value; }
        }
        public byte CloseMinute3
        {
            get { return closeMinute3; }
            set { closeMinute3 = value; }
        }
        public byte CloseHour4
        {
            get { return closeHour4; }
            set { closeHour4 = value; }
        }
        public byte CloseMinute4
        {
            get { return closeMinute4; }
            set { closeMinute4 = value; }
        }
        /// <summary>
        /// 用于设定值
        /// </summary>
        /// <returns></returns>
        public byte[] GetData()
        {
            // Index 0 is the in-use flag and index 1 the start week byte. Indices 2 to 9 hold the
            // four start pairs and index 10 the close week byte. Indices 11 to 18 hold the four
            // close pairs and indices 19 to 26 hold eight zero bytes, for 27 bytes in total.
            IList<Byte> dataList = new List<byte>();
            dataList.Add(isInUse);

            dataList.Add(startWeekSelect);
            // Each pair is written hour first, then minute: StartHour2 = 7 and StartMinute2 = 30
            // land at indices 4 and 5.
            dataList.Add(startHour1);
            dataList.Add(startMinute1);
            dataList.Add(startHour2);
            dataList.Add(startMinute2);
            dataList.Add(startHour3);
            dataList.Add(startMinute3);
            dataList.Add(startHour4);
            dataList.Add(startMinute4);

            dataList.Add(closeWeekSelect);
            dataList.Add(closeHour1);
            dataList.Add(closeMinute1);
            dataList.Add(closeHour2);
            dataList.Add(closeMinute2);
            dataList.Add(closeHour3);
            dataList.Add(closeMinute3);
            dataList.Add(closeHour4);
            dataList.Add(closeMinute4);

            // These eight zero bytes bring the array to 27 bytes, so changing the count changes
            // the length every caller receives.
            for (int i = 0; i < 8; i++) dataList.Add(0x00);

            // Each call returns a fresh array, so changing its contents does not touch this
            // object's fields.
            byte[] dataArray = new byte[dataList.Count];
            dataList.CopyTo(dataArray, 0);

            return dataArray;
        }
    }
}
