/*
 * Image-conversion options carried by each marquee item; of these, LedMarqueeBase writes and reads
 * only Opposite in its XML.
 */
using System;

namespace LedControl
{
    [Serializable]
    public class LedMarqueeImageInfo
    {
        private bool opposite;
        /// <summary>
        /// Defaults to 100. The XML written by LedMarqueeBase leaves out this value and Whirl.
        /// </summary>
        private int threshold = 100;
        private int whirl;

        public bool Opposite
        {
            get
            {
                return opposite;
            }
            set
            {
                opposite = value;
            }
        }
        public int Threshold
        {
            get
            {
                return threshold;
            }
            set
            {
                threshold = value;
            }
        }
        public int Whirl
        {
            get
            {
                return whirl;
            }
            set
            {
                whirl = value;
            }
        }
    }
}
