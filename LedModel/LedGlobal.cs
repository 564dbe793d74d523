/*
 * Holds process-wide static state shared through the class name: lists of cards, edge bitmaps,
 * effects, materials, mode bytes and provinces, a cloud account, and cloud server and Wi-Fi test
 * settings. No field is initialized here, so lists and references start null and flags false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LedModel.Foundation;


namespace LedModel
{
    public class LedGlobal
    {
        /// <summary>
        /// Handlers receive the content event type and the sending object.
        /// </summary>
        public delegate void LedContentEvent(LedModel.Enum.LedContentEventType type, object sender);        

        public static IList<LedCard> LedCardList;
        public static IList<Bitmap> LedEdgeList;
        public static IList<LedEffects> LedEffectsList;
        public static IList<LedMaterial> LedMaterialList;
        public static IList<byte> EntryModeList;
        public static IList<byte> ExitModeList;
        public static IList<byte> WeatherEntryModeList;
        public static IList<byte> StringEntryModeList;

        public static IList<LedProvince> LedProvinceList;  
      
        public static LedAccount CloudAccount;

        public static bool IsBmpSaveToFile;
        /// <summary>
        /// Starts at the enum's zero value until assigned.
        /// </summary>
        public static LedModel.Enum.LedCloudServerAccessMode CloudServerAccessMode;
        public static string CloudServerIPAddress;
        public static string CloudServerDomainName;
        public static bool IsWiFiProductionTest;
        public static bool IsWiFiDefaultPassword;

    }
}
