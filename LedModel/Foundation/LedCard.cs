/*
 * Holds the fixed capabilities of one controller card model: display size limits, flash capacity,
 * colour mode, grey level, protocol and which ports it has. Every value comes from the constructor
 * except the subarea and item limits.
 */
using LedModel.Enum;

namespace LedModel.Foundation
{
    public class LedCard
    {
        public LedCard(LedCardType cardType, int maxHeight, int maxWidth, int maxArea, int flashCapacity, LedColorMode colorMode, int gray, LedProtocolType protocolType, bool hasSerialPort, bool hasEthernetPort, bool hasUSBPort)
        {
            this.CardType = cardType;
            this.MaxHeight = maxHeight;
            this.MaxWidth = maxWidth;
            this.MaxArea = maxArea;
            this.FlashCapacity = flashCapacity;
            // These two limits are the same for every card built here, at 16 subareas and 255
            // items. Because the properties have public setters, they can be changed afterwards.
            this.MaxSubareaNum = 16;
            this.MaxItemNum = 255;
            this.ColorMode = colorMode;
            this.Gray = gray;
            this.ProtocolType = protocolType;
            this.HasSerialPort = hasSerialPort;
            this.HasEthernetPort = hasEthernetPort;
            this.HasUSBPort = hasUSBPort;
        }
        #region 属性
        public LedCardType CardType { get; set; }
        public int MaxHeight { get; set; }
        public int MaxWidth { get; set; }
        public int MaxArea { get; set; }
        public int FlashCapacity { get; set; }
        public int MaxItemNum { get; set; }
        public int MaxSubareaNum { get; set; }
        public LedColorMode ColorMode { get; set; }
        public int Gray { get; set; }
        public LedProtocolType ProtocolType { get; set; }
        public bool HasSerialPort { get; set; }
        public bool HasEthernetPort { get; set; }
        public bool HasUSBPort { get; set; }
        #endregion
    }
}
