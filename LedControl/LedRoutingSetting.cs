/*
 * Holds one LED module routing configuration as byte fields and two byte tables, fills them from a
 * built-in preset picked by a scan index and a routing index, and packs them into or out of a
 * fixed byte block. DefaultSetting rebuilds unitData and abcdData and stores the two indices in
 * unitData[64] and unitData[65], so they travel at offsets 66 and 67 of the block GetData builds.
 * SetData reads those two offsets back, runs DefaultSetting to rebuild the preset, then restores
 * the polarity and clock bytes from the block, so only some stored bytes survive a round trip. To
 * emit a block for a new preset, set ScanTypeIndex and RoutingIndex, call DefaultSetting, then
 * call GetData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace LedControl
{
    /// <summary>
    /// Marked [Serializable], so runtime serializers copy every private field below, including
    /// scanTypeIndex, routingIndex, unitWidth, rowOrder and the select fields, which GetData leaves
    /// out of its byte block.
    /// </summary>
    [Serializable]
    public class LedRoutingSetting
    {
        /// <summary>
        /// scanType is the value a preset assigns and GetData emits at byte 0, while scanTypeIndex
        /// only selects the preset; the two are equal after every branch of DefaultSetting except
        /// the final else.
        /// </summary>
        private byte scanType;
        private byte dataRows;
        private byte unitWidth;
        private byte have138Code;
        private byte abcdAsOE;
        /// <summary>
        /// No preset in DefaultSetting assigns abcdOEValue, so it keeps whatever was set through
        /// its property or read by SetData, and goes out at byte 86.
        /// </summary>
        private byte abcdOEValue;
        private byte oePolarity;
        private byte dataPolarity;
        /// <summary>
        /// Clock and latch polarity default to 1 through initializers; SetData later forces
        /// ltPolarity back to 1 when the stored byte is 0 or above 4.
        /// </summary>
        private byte ckPolarity = 1;
        private byte ltPolarity = 1;
        private byte abcdPolarity;
        private LedRoutingSetingType selelctType;
        /// <summary>
        /// Starts at 4, with routingIndex at 0, so DefaultSetting called before either changes
        /// picks the scan 4, routing 0 preset.
        /// </summary>
        private int scanTypeIndex = 4;
        private int routingIndex;
        private byte rowOrder;
        private string selectTypeString;
        /// <summary>
        /// The first 64 entries hold a preset table and DefaultSetting stores scanTypeIndex and
        /// routingIndex in entries 64 and 65. GetData and SetData assume this length of 66, and
        /// abcdData's 16, for the fixed offsets of their block.
        /// </summary>
        private byte[] unitData = new byte[66];
        private byte[] abcdData = new byte[16];
        private byte dataDirection;
        /// <summary>
        /// When true, GetData writes 3 into the clock polarity byte instead of ckPolarity; SetData
        /// sets it to true when it reads 3 there.
        /// </summary>
        private bool rgConnect = false;

        public byte ScanType
        {
            get { return scanType; }
            set { scanType = value; }
        }

        public byte DataRows
        {
            get { return dataRows; }
            set { dataRows = value; }
        }
        public byte UnitWidth
        {
            get { return unitWidth; }
            set { unitWidth = value; }
        }
        public byte Have138Code
        {
            get { return have138Code; }
            set { have138Code = value; }
        }
        public byte AbcdAsOE
        {
            get { return abcdAsOE; }
            set { abcdAsOE = value; }
        }
        public byte AbcdOEValue
        {
            get { return abcdOEValue; }
            set { abcdOEValue = value; }
        }
        public byte OePolarity
        {
            get { return oePolarity; }
            set { oePolarity = value; }
        }
        public byte DataPolarity
        {
            get { return dataPolarity; }
            set { dataPolarity = value; }
        }
        public byte CkPolarity
        {
            get { return ckPolarity; }
            set { ckPolarity = value; }
        }
        public byte LtPolarity
        {
            get { return ltPolarity; }
            set { ltPolarity = value; }
        }
        public byte AbcdPolarity
        {
            get { return abcdPolarity; }
            set { abcdPolarity = value; }
        }
        public LedRoutingSetingType SelelctType
        {
            get { return selelctType; }
            set { selelctType = value; }
        }
        /// <summary>
        /// Changing this or ScanTypeIndex alters neither table nor GetData's output until
        /// DefaultSetting runs, because only DefaultSetting copies the indices into unitData and
        /// applies the matching preset.
        /// </summary>
        public int RoutingIndex
        {
            get { return routingIndex; }
            set { routingIndex = value; }
        }
        public int ScanTypeIndex
        {
            get { return scanTypeIndex; }
            set { scanTypeIndex = value; }
        }
        public byte RowOrder
        {
            get { return rowOrder; }
            set { rowOrder = value; }
        }
        /// <summary>
        /// Returns an empty string instead of null when nothing was assigned, so callers can use
        /// the result without a null check.
        /// </summary>
        public string SelectTypeString
        {
            get { return selectTypeString == null ? "" : selectTypeString; }
            set { selectTypeString = value; }
        }
        public byte DataDirection
        {
            get { return dataDirection; }
            set { dataDirection = value; }
        }
        /// <summary>
        /// The setter stores the caller's array reference, so later writes through either reference
        /// are shared; an array of another length shifts every offset GetData writes after it, and
        /// DefaultSetting replaces it with a new 66-entry array.
        /// </summary>
        public byte[] UnitData
        {
            get { return unitData; }
            set { unitData = value; }
        }
        public bool RgConnect
        {
            get { return rgConnect; }
            set { rgConnect = value; }
        }
        /// <summary>
        /// Same as UnitData: the reference is stored as given, its length moves the later GetData
        /// offsets, and DefaultSetting replaces it with a new 16-entry array.
        /// </summary>
        public byte[] AbcdData
        {
            get { return abcdData; }
            set { abcdData = value; }
        }
        /// <summary>
        /// Sets OE and data polarity to 1; with the initializers for clock and latch polarity, a
        /// new object has all four at 1, while abcdPolarity stays 0 and both tables stay zero until
        /// DefaultSetting runs.
        /// </summary>
        public LedRoutingSetting()
        {
            oePolarity = 1;
            dataPolarity = 1;
        }

        /// <summary>
        /// Rebuilds both tables and most scalar fields from a preset picked by the pair written
        /// here as (scan, routing) = (scanTypeIndex, routingIndex), testing the else-if chain in
        /// order until a pair matches. Each branch sets scanType, dataRows, have138Code, the
        /// polarities it lists, rowOrder, unitWidth and the leading entries of both tables. Fields
        /// a branch does not list keep their earlier value: abcdOEValue always, ltPolarity in all
        /// but one branch, and abcdAsOE and dataDirection in the branches that do not name them.
        /// </summary>
        public void DefaultSetting()
        {
            // Fresh zeroed arrays mean any table slot a branch does not write reads as 0, so each
            // branch lists only its leading entries. This also discards any array assigned through
            // the setters and any values SetData copied in before calling this method.
            UnitData = new byte[66];
            abcdData = new byte[16];
            // The indices are stored before the chain runs, so they hold the values on entry; the
            // cast keeps only the low 8 bits, so for example 260 would be stored as 4. These two
            // slots land at offsets 66 and 67 of GetData's block, where SetData reads them back.
            unitData[64] = (byte)scanTypeIndex;
            UnitData[65] = (byte)routingIndex;

            // (0, 0) gets the same values as (4, 0) and also moves scanTypeIndex to 4;
            // unitData[64] was already written above, so for this call it still holds 0.
            if (scanTypeIndex == 0 && routingIndex == 0)
            {
                scanType = 4;
                dataRows = 16;
                scanTypeIndex = 4;
                have138Code = 1;
                oePolarity = 1;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                // In every branch unitData[0] repeats unitWidth and unitData[1] equals the number
                // of entries that follow it: here 4, followed by 12, 8, 4 and 0.
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 12; unitData[3] = 8; unitData[4] = 4; unitData[5] = 0;
                // For scan types 3, 4, 5, 6, 8 and 16 a branch fills as many abcdData entries as
                // scanType; the remaining entries stay 0 from the new array.
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (scanTypeIndex == 4 && routingIndex == 0)
            {
                // Same values as the (0, 0) branch and the final else; of the three, only (0, 0)
                // also rewrites scanTypeIndex.
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 1;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 12; unitData[3] = 8; unitData[4] = 4; unitData[5] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;

            }
            else if (scanTypeIndex == 4 && routingIndex == 1)
            {
                // From here most scan 4 presets set OE and data polarity to 0; SetData replaces
                // both with bytes 88 and 89 of its input afterwards, so these preset values only
                // last when DefaultSetting is called on its own.
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 4; unitData[3] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (scanTypeIndex == 4 && routingIndex == 2)
            {
                // One of the presets that clear have138Code; it uses the 14, 13, 11, 7 abcdData
                // row that routing indexes 24, 27, 28, 29 and 31 also use, while 20, 23 and 30
                // clear have138Code but keep 0 to 3.
                scanType = 4;
                dataRows = 8;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 8; unitData[3] = 9; unitData[4] = 0; unitData[5] = 1;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (scanTypeIndex == 4 && routingIndex == 3)
            {
                // A 32-wide unit: unitData[1] is 16 and entries 2 to 17 hold sixteen values, the
                // longest run any branch writes, shared with routing indexes 6, 9, 10, 11, 18 and
                // 19.
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 48;
                unitData[3] = 32; unitData[4] = 49; unitData[5] = 33;
                unitData[6] = 50; unitData[7] = 34; unitData[8] = 51; unitData[9] = 35;
                unitData[10] = 16; unitData[11] = 0; unitData[12] = 17; unitData[13] = 1;
                unitData[14] = 18; unitData[15] = 2; unitData[16] = 19; unitData[17] = 3;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 4)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 0; unitData[3] = 8; unitData[4] = 1; unitData[5] = 9;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 5)
            {
                // Twelve data rows with a width of 24; unitData[1] is 9 and nine values follow. OE
                // and data polarity stay 1 here, unlike most scan 4 presets.
                scanType = 4;
                dataRows = 12;
                have138Code = 1;
                oePolarity = 1;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 24;
                unitData[0] = 24; unitData[1] = 9; unitData[2] = 24; unitData[3] = 12;
                unitData[4] = 0; unitData[5] = 25; unitData[6] = 13;
                unitData[7] = 1; unitData[8] = 26; unitData[9] = 14; unitData[10] = 2;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 6)
            {
                // Scan 4 branches with routing indexes 6 to 31 also reset abcdAsOE and
                // dataDirection to 0; routing indexes 0 to 5, 32 and 34 leave both as they were.
                // Routing index 9 writes exactly the same values as this branch.
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 32; unitData[3] = 48;
                unitData[4] = 33; unitData[5] = 49; unitData[6] = 34; unitData[7] = 50; unitData[8] = 35; unitData[9] = 51;
                unitData[10] = 0; unitData[11] = 16; unitData[12] = 1; unitData[13] = 17; unitData[14] = 2; unitData[15] = 18; unitData[16] = 3; unitData[17] = 19;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 7)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                // The zero writes to entries 6 to 17 repeat what the fresh array already holds, so
                // the table ends the same as if they were left out.
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 0; unitData[3] = 4; unitData[4] = 8; unitData[5] = 12;
                unitData[6] = 0; unitData[7] = 0; unitData[8] = 0; unitData[9] = 0; unitData[10] = 0; unitData[11] = 0;
                unitData[12] = 0; unitData[13] = 0; unitData[14] = 0; unitData[15] = 0; unitData[16] = 0; unitData[17] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 8)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                // unitData[1] is 2 but only one value is written after it; the second entry,
                // unitData[3], is 0 from the new array.
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 9)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 32; unitData[3] = 48;
                unitData[4] = 33; unitData[5] = 49; unitData[6] = 34; unitData[7] = 50; unitData[8] = 35; unitData[9] = 51;
                unitData[10] = 0; unitData[11] = 16; unitData[12] = 1; unitData[13] = 17; unitData[14] = 2; unitData[15] = 18; unitData[16] = 3; unitData[17] = 19;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 10)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                // Lists the same sixteen values as routing index 6 in a different order; routing
                // index 11 uses the same set in yet another order.
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 3; unitData[3] = 19;
                unitData[4] = 2; unitData[5] = 18; unitData[6] = 1; unitData[7] = 17; unitData[8] = 0; unitData[9] = 16;
                unitData[10] = 35; unitData[11] = 51; unitData[12] = 34; unitData[13] = 50; unitData[14] = 33; unitData[15] = 49; unitData[16] = 32; unitData[17] = 48;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 11)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 16; unitData[3] = 0;
                unitData[4] = 17; unitData[5] = 1; unitData[6] = 18; unitData[7] = 2; unitData[8] = 19; unitData[9] = 3;
                unitData[10] = 48; unitData[11] = 32; unitData[12] = 49; unitData[13] = 33; unitData[14] = 50; unitData[15] = 34; unitData[16] = 51; unitData[17] = 35;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 12)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                // The only scan 4 preset with OE polarity 1 and data polarity 0.
                oePolarity = 1;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 24; unitData[3] = 16; unitData[4] = 25; unitData[5] = 17;
                unitData[6] = 8; unitData[7] = 0; unitData[8] = 9; unitData[9] = 1;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 13)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 24; unitData[3] = 17; unitData[4] = 25; unitData[5] = 0;
                unitData[6] = 8; unitData[7] = 1; unitData[8] = 9; unitData[9] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 14)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 8; unitData[3] = 0;
                unitData[4] = 9; unitData[5] = 1; unitData[6] = 24; unitData[7] = 16; unitData[8] = 25; unitData[9] = 17;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 15)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 0; unitData[3] = 8; unitData[4] = 1; unitData[5] = 9;
                unitData[6] = 16; unitData[7] = 24; unitData[8] = 17; unitData[9] = 25;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 16)
            {
                // Routing index 20 repeats this table and differs only by have138Code 0; routing
                // indexes 17 and 21 write identical values to each other.
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 24; unitData[3] = 25; unitData[4] = 16; unitData[5] = 17;
                unitData[6] = 8; unitData[7] = 9; unitData[8] = 0; unitData[9] = 1;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 17)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 0; unitData[3] = 1; unitData[4] = 8; unitData[5] = 9;
                unitData[6] = 16; unitData[7] = 17; unitData[8] = 24; unitData[9] = 25;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 18)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                // Routing indexes 18 and 19 list the same sixteen values, grouped in fours, in
                // opposite group order.
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 48; unitData[3] = 49;
                unitData[4] = 50; unitData[5] = 51; unitData[6] = 32; unitData[7] = 33;
                unitData[8] = 34; unitData[9] = 35; unitData[10] = 16; unitData[11] = 17;
                unitData[12] = 18; unitData[13] = 19; unitData[14] = 0; unitData[15] = 1;
                unitData[16] = 2; unitData[17] = 3;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 19)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 16; unitData[2] = 0; unitData[3] = 1; unitData[4] = 2; unitData[5] = 3;
                unitData[6] = 16; unitData[7] = 17; unitData[8] = 18; unitData[9] = 19; unitData[10] = 32;
                unitData[11] = 33; unitData[12] = 34; unitData[13] = 35; unitData[14] = 48;
                unitData[15] = 49; unitData[16] = 50; unitData[17] = 51;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 20)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 24; unitData[3] = 25;
                unitData[4] = 16; unitData[5] = 17; unitData[6] = 8; unitData[7] = 9; unitData[8] = 0; unitData[9] = 1;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 21)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 8; unitData[2] = 0; unitData[3] = 1; unitData[4] = 8; unitData[5] = 9;
                unitData[6] = 16; unitData[7] = 17; unitData[8] = 24; unitData[9] = 25;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 22)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                // Routing index 24 shares this table but clears have138Code and uses the 14, 13,
                // 11, 7 abcdData row; routing indexes 1 and 23 list the two entries as 4, 0
                // instead.
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 0; unitData[3] = 4;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 23)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 4; unitData[3] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 24)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 0; unitData[3] = 4;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 25)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 8;
                unitData[3] = 9; unitData[4] = 0; unitData[5] = 1;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 26)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 0; unitData[3] = 1; unitData[4] = 8; unitData[5] = 9;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 27)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 0;
                unitData[3] = 1; unitData[4] = 8; unitData[5] = 9;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 28)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                // The only branch that assigns ltPolarity, and it sets 1; every other preset keeps
                // the latch polarity the object already had. Its unitData table matches routing
                // index 0.
                ltPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 12; unitData[3] = 8; unitData[4] = 4; unitData[5] = 0;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 29)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 0; unitData[3] = 4; unitData[4] = 8; unitData[5] = 12;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 30)
            {
                scanType = 4;
                dataRows = 16;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 8; unitData[3] = 12; unitData[4] = 0; unitData[5] = 4;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (ScanTypeIndex == 4 && routingIndex == 31)
            {
                scanType = 4;
                dataRows = 8;
                have138Code = 0;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                abcdAsOE = 0;
                dataDirection = 0;
                rowOrder = 0;
                unitWidth = 32;
                // A 32-wide unit with only 8 data rows; unitData[1] is 8 and eight values follow.
                unitData[0] = 32; unitData[1] = 8; unitData[2] = 16; unitData[3] = 17; unitData[4] = 0;
                unitData[5] = 1; unitData[6] = 18; unitData[7] = 19; unitData[8] = 2; unitData[9] = 3;
                abcdData[0] = 14; abcdData[1] = 13; abcdData[2] = 11; abcdData[3] = 7;
            }
            else if (scanTypeIndex == 4 && routingIndex == 32)
            {
                // Same values as routing index 0 except dataRows 8. Routing index 33 has no branch
                // of its own and reaches the final else.
                scanType = 4;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 1;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 12; unitData[3] = 8; unitData[4] = 4; unitData[5] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (scanTypeIndex == 4 && routingIndex == 34)
            {
                scanType = 4;
                // The only preset with 32 data rows; unitData[1] is 8, with eight values after it.
                dataRows = 32;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 8; unitData[2] = 24; unitData[3] = 28; unitData[4] = 16;
                unitData[5] = 20; unitData[6] = 8; unitData[7] = 12; unitData[8] = 0; unitData[9] = 4;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
            else if (scanTypeIndex == 8 && routingIndex == 0)
            {
                // Scan 8 presets use OE polarity 0 with data polarity 1 and fill abcdData entries
                // 0 to 7; routing indexes 1 to 6 also reset abcdAsOE, but none of the scan 8
                // branches touches dataDirection.
                scanType = 8;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 1; unitData[2] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 1)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 16;
                // Routing indexes 1 and 2 list 0, 1, 16, 17 with the two halves swapped; 3 and 4,
                // and 5 and 6, pair up the same way.
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 0; unitData[3] = 1;
                unitData[4] = 16; unitData[5] = 17;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 2)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 16;
                unitData[0] = 16; unitData[1] = 4; unitData[2] = 16; unitData[3] = 17;
                unitData[4] = 0; unitData[5] = 1;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 3)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 8; unitData[3] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 4)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 0; unitData[3] = 8;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 5)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 8; unitData[2] = 32; unitData[3] = 33;
                unitData[4] = 34; unitData[5] = 35; unitData[6] = 0; unitData[7] = 1; unitData[8] = 2; unitData[9] = 3;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 8 && routingIndex == 6)
            {
                scanType = 8;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdAsOE = 0;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 32;
                unitData[0] = 32; unitData[1] = 8; unitData[2] = 0; unitData[3] = 1;
                unitData[4] = 2; unitData[5] = 3; unitData[6] = 32; unitData[7] = 33;
                unitData[8] = 34; unitData[9] = 35;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
            }
            else if (scanTypeIndex == 16 && routingIndex == 0)
            {
                scanType = 16;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 1; unitData[2] = 0;
                // Scan 16 fills all sixteen abcdData entries, here with 0 to 15 in order.
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
                abcdData[4] = 4; abcdData[5] = 5; abcdData[6] = 6; abcdData[7] = 7;
                abcdData[8] = 8; abcdData[9] = 9; abcdData[10] = 10; abcdData[11] = 11;
                abcdData[12] = 12; abcdData[13] = 13; abcdData[14] = 14; abcdData[15] = 15;
            }
            else if (scanTypeIndex == 16 && routingIndex == 1)
            {
                scanType = 16;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 1; unitData[2] = 0;
                // Same as routing index 0 except that abcdData starts with 8 to 15 and then holds
                // 0 to 7.
                abcdData[0] = 8; abcdData[1] = 9; abcdData[2] = 10; abcdData[3] = 11;
                abcdData[4] = 12; abcdData[5] = 13; abcdData[6] = 14; abcdData[7] = 15;
                abcdData[8] = 0; abcdData[9] = 1; abcdData[10] = 2; abcdData[11] = 3;
                abcdData[12] = 4; abcdData[13] = 5; abcdData[14] = 6; abcdData[15] = 7;
            }
            else if (ScanTypeIndex == 6 && routingIndex == 0)
            {
                scanType = 6;
                dataRows = 12;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 2; unitData[2] = 6;
                unitData[3] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3; abcdData[4] = 4; abcdData[5] = 5;
            }
            else if (ScanTypeIndex == 3 && routingIndex == 0)
            {
                scanType = 3;
                dataRows = 12;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 9; unitData[3] = 6; unitData[4] = 3; unitData[5] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2;
            }
            else if (ScanTypeIndex == 1 && routingIndex == 0)
            {
                scanType = 1;
                dataRows = 8;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 4;
                unitData[0] = 4; unitData[1] = 8; unitData[2] = 0; unitData[3] = 1; unitData[4] = 2; unitData[5] = 3;
                unitData[6] = 4; unitData[7] = 5; unitData[8] = 6; unitData[9] = 7;
                // Scan type 1 writes three zero abcdData entries, which leave the fresh array
                // unchanged; unitData[0] is 4 and the count 8 is followed by 0 to 7.
                abcdData[0] = 0; abcdData[1] = 0; abcdData[2] = 0;
            }
            else if (ScanTypeIndex == 5 && routingIndex == 0)
            {
                // Ten data rows and a width of 20; unitData[1] is 10 and ten values follow. Scan
                // indexes 1, 3, 5 and 6 have a branch only for routing index 0, so any other
                // routing index reaches the else below.
                scanType = 5;
                dataRows = 10;
                have138Code = 1;
                oePolarity = 0;
                dataPolarity = 0;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 20;
                unitData[0] = 20; unitData[1] = 10; unitData[2] = 0; unitData[3] = 25;
                unitData[4] = 1; unitData[5] = 2; unitData[6] = 26; unitData[7] = 27; unitData[8] = 3;
                unitData[9] = 4; unitData[10] = 28; unitData[11] = 29;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3; abcdData[4] = 4;
            }
            else
            {
                // Catches every pair without a branch, such as (8, 7), (16, 2) or (4, 33), and
                // applies the (4, 0) values while leaving scanTypeIndex and routingIndex
                // unchanged, so unitData[64] and unitData[65] still report the requested pair.
                scanType = 4;
                dataRows = 16;
                have138Code = 1;
                oePolarity = 1;
                dataPolarity = 1;
                ckPolarity = 1;
                abcdPolarity = 1;
                rowOrder = 0;
                unitWidth = 8;
                unitData[0] = 8; unitData[1] = 4; unitData[2] = 12; unitData[3] = 8; unitData[4] = 4; unitData[5] = 0;
                abcdData[0] = 0; abcdData[1] = 1; abcdData[2] = 2; abcdData[3] = 3;
            }
        }
        /// <summary>
        /// Flattens the fields into one block in a fixed order: scanType, dataRows, all of
        /// unitData, all of abcdData, then have138Code, abcdAsOE, abcdOEValue, dataDirection, the
        /// OE, data and abcd polarities, the clock byte and ltPolarity. With tables of 66 and 16
        /// entries that is 93 bytes, indexes 0 to 92, with the indices stored by DefaultSetting at
        /// 66 and 67. unitWidth, rowOrder and the select fields are not written.
        /// </summary>
        public byte[] GetData()
        {
            IList<byte> temp = new List<byte>();
            temp.Add(scanType);
            temp.Add(dataRows);
            // Copies whatever length unitData has; an array of another length moves every later
            // byte away from the fixed offsets SetData reads.
            for (int i = 0; i < unitData.Length; i++)
            {
                temp.Add(unitData[i]);
            }
            for (int i = 0; i < abcdData.Length; i++)
            {
                temp.Add(abcdData[i]);
            }
            // With the usual table lengths these seven bytes land at offsets 84 to 90, in this
            // order.
            temp.Add(have138Code);
            temp.Add(AbcdAsOE);
            temp.Add(abcdOEValue);
            temp.Add(dataDirection);
            temp.Add(oePolarity);
            temp.Add(dataPolarity);
            temp.Add(abcdPolarity);
            // Byte 91 carries 3 whenever RgConnect is true, whatever ckPolarity holds; otherwise
            // it carries ckPolarity as stored.
            if (RgConnect)
            {
                temp.Add(3);
            }
            else
            {
                temp.Add(ckPolarity);
            }
            // ltPolarity is last, at offset 92 with the usual table lengths.
            temp.Add(ltPolarity);
            // The array is sized to the list's count, so the block length follows the two table
            // lengths.
            byte[] data = new byte[temp.Count];

            temp.CopyTo(data, 0);
            return data;
        }
        /// <summary>
        /// Expects a block in GetData's layout of at least 93 bytes; a shorter one throws
        /// IndexOutOfRangeException at the first missing index. Most values copied in the first
        /// part are overwritten when DefaultSetting runs, so the result is the preset picked by
        /// bytes 66 and 67 plus abcdOEValue, the OE, data, clock and latch polarity bytes, and
        /// abcdAsOE and dataDirection where that preset does not reset them.
        /// </summary>
        public void SetData(byte[] pData)
        {
            int i = 0;
            // Every preset sets scanType and dataRows, so the two values read here are replaced
            // once DefaultSetting runs.
            scanType = pData[i]; i++;
            dataRows = pData[i];
            i++;

            // Copies into the current unitData array, which needs at least 66 entries;
            // DefaultSetting swaps in a new array a few steps later, so these values, and the
            // abcdData values below, do not outlast the call.
            for (int j = 0; j < 66; j++)
            {
                unitData[j] = pData[i];
                i++;
            }
            for (int k = 0; k < 16; k++)
            {
                abcdData[k] = pData[i];
                i++;
            }
            // Bytes 84 to 87 in order; every preset resets have138Code and none resets
            // abcdOEValue, while abcdAsOE is reset only by scan 4 routing 6 to 31 and scan 8
            // routing 1 to 6, and dataDirection only by scan 4 routing 6 to 31.
            have138Code = pData[i];
            i++;
            abcdAsOE = pData[i];
            i++;
            abcdOEValue = pData[i];
            i++;

            dataDirection = pData[i];
            i++;
            i++;
            // Every DefaultSetting branch sets abcdPolarity to 1, so after SetData returns it is 1
            // whatever this byte held.
            abcdPolarity = pData[i];
            i++;

            // Read before DefaultSetting; only the scan 4, routing 28 preset assigns ltPolarity,
            // setting 1, and the range check at the end handles out-of-range stored values.
            ltPolarity = pData[92];

            // Offsets 66 and 67 are where GetData put unitData[64] and unitData[65], so a block
            // built after DefaultSetting selects the same preset again when read back. They must
            // be assigned before DefaultSetting, which takes its preset from them.
            scanTypeIndex = pData[66];
            routingIndex = pData[67];
            // Rebuilds both tables and the scalar fields from the preset, overwriting scanType,
            // dataRows, have138Code, the polarities and the table values read above.
            DefaultSetting();
            // Read after DefaultSetting so the stored clock byte replaces the preset's 1; a stored
            // 3 stays in ckPolarity and also sets rgConnect below.
            ckPolarity = pData[91];
            // rgConnect is only ever set to true here; any other clock byte leaves it as it was,
            // so an object reused for several blocks stays true once a block with 3 has been read.
            if (ckPolarity == 3)
            {
                rgConnect = true;
            }

            // Read after DefaultSetting so the stored OE and data polarity replace the preset
            // values; for example a block for (4, 2) with byte 88 set to 1 ends with oePolarity 1,
            // though that preset sets 0.
            oePolarity = pData[88];
            dataPolarity = pData[89];
            // Keeps latch polarity in the range 1 to 4: a stored 0 or any value from 5 to 255
            // becomes 1, so a stored 7 is read back as 1 while a stored 3 stays 3.
            if (ltPolarity == 0 || ltPolarity > 4)
            {
                ltPolarity = 1;
            }



        }
    }
}
