/*
 * Turns an ordinary LED panel into one bound to a cloud server and writes it back to XML. The
 * constructor sets Ethernet cloud-server defaults and an empty group list. Parse copies a base
 * panel field by field, turns its separator-joined group string into a list, creates the save
 * folder and points item backgrounds and item parents at the new panel. ParseXml reads a base
 * panel from XML, attaches public texts and data sources, then hands it to Parse.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using LedModel;
using LedModel.Enum;
using LedModel.Const;
using LedModel.Common;
using LedModel.DataSource;
using LedModel.StringLibrary;
using LedModel.Public;
using System.IO;

namespace LedModel.Cloud
{
    [Serializable]
    /// <summary>
    /// 云端节目类
    /// </summary>
    public class LedPanelCloud : LedPanel
    {
        public LedPanelCloud()
            : base()
        {
            this.CardType = LedCardType.ZH_E1L;
            this.ProtocolVersion = 0x34;
            this.PortType = LedPortType.Ethernet;
            this.EthernetCommunicaitonMode = LedEthernetCommunicationMode.CloudServer;
            this.CloudServerMode = LedCloudServerMode.Enabled;
            Group = new List<string>();
            LastUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// 组
        /// </summary>
        public IList<string> Group { get; set; }

        /// <summary>
        /// 最后一次更新时间
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        public override string GetSaveDirectory()
        {
            // The path depends on CloudServerUserName and ID, so it is only meaningful once both
            // are set; Parse calls it after copying ID.
            return LedCommonConst.ProjectSaveDirectory + @"\Cloud\" + CloudServerUserName + @"\" + ID + @"\";
        }

        public override string ToXml()
        {
            string x = base.ToXml();
            // The cast requires Group to hold a List<string>, as the constructor and Parse assign.
            // For example, items "A" and "B" give <Group>A, separator, B</Group>.
            string groupXml = @"<Group>" + string.Join(LedCommonConst.StringSeparator, ((List<string>)this.Group).ToArray()) + @"</Group>";
            int groupStart = x.IndexOf(@"<Group>");
            int groupEnd = x.IndexOf(@"</Group>");
            // If the base output lacks either tag, the group list is not written at all.
            if (groupStart > -1 && groupEnd > -1)
            {
                // The 8 is the length of "</Group>", so the whole old element, closing tag
                // included, is replaced.
                x = x.Substring(0, groupStart) + groupXml + x.Substring(groupEnd + 8);
            }
            
            // Every <Panel> and </Panel> in the text is renamed, not only the outermost pair.
            x = x.Replace(@"<Panel>", @"<PanelCloud>").Replace(@"</Panel>", @"</PanelCloud>");
            return x;
        }

        public void Sync(int[] parameters)
        {
            // Any array that is null or not exactly ten long is ignored without error; the index
            // order is fixed as width, height, color mode, scan type, routing, OE, data, scan
            // frequency, blanking, LT.
            if (null != parameters && 10 == parameters.Length)
            {
                this.Width = parameters[0];
                this.Height = parameters[1];
                this.ColorMode = (LedColorMode)parameters[2];
                this.RoutingSetting.ScanTypeIndex = parameters[3];
                this.RoutingSetting.RoutingIndex = parameters[4];
                // The byte casts keep only the low eight bits, so 257 becomes 1.
                this.OEPolarity = (byte)parameters[5];
                this.DataPolarity = (byte)parameters[6];
                this.ScanFrequency = parameters[7];
                this.BlankingTime = parameters[8];
                this.LTPolarity = (byte)parameters[9];
            }
        }

        public static LedPanelCloud Parse(LedPanel panel)
        {
            LedPanelCloud s = new LedPanelCloud();
            // The assignments after Copy overwrite whatever Copy set for the same members.
            s.Copy(panel, false);
            s.ColorMode = panel.ColorMode;
            s.CardType = panel.CardType;
            s.ID = panel.ID;
            s.ProductID = panel.ProductID;
            s.GPRSDeviceID = panel.GPRSDeviceID;
            s.TextName = panel.TextName;
            s.ValueName = panel.ValueName;
            // Empty entries are dropped, so "A", separator, separator, "B" yields two groups.
            s.Group = new List<string>(panel.Group.Split(new string[] { LedCommonConst.StringSeparator }, StringSplitOptions.RemoveEmptyEntries));
            s.SizeChangedMode = panel.SizeChangedMode;
            s.MainVersion = panel.MainVersion;
            s.HardwareVersion = panel.HardwareVersion;
            s.ProgramVersion = panel.ProgramVersion;
            s.ForeGray = panel.ForeGray;
            s.BackgroundGray = panel.BackgroundGray;
            s.BlankingTime = panel.BlankingTime;
            s.RefreshFrequency = panel.RefreshFrequency;
            s.ScanFrequency = panel.ScanFrequency;
            s.OEPolarity = panel.OEPolarity;
            s.DataPolarity = panel.DataPolarity;
            s.LTPolarity = panel.LTPolarity;
            s.RoutingSetting = panel.RoutingSetting;
            s.TimeSequence = panel.TimeSequence;
            s.Luminance = panel.Luminance;
            s.TimerSwitch = panel.TimerSwitch;
            s.StringLibrary = panel.StringLibrary;
            s.items = panel.Items;
            s.selectedItem = panel.SelectedItem;
            s.Width = panel.Width;
            s.Height = panel.Height;
            s.Zoom = panel.Zoom;
            s.GroupSend = panel.GroupSend;
            s.FirmwareFilePath = panel.FirmwareFilePath;
            s.State = panel.State;
            s.LockedItemNo = panel.LockedItemNo;
            s.LCID = panel.LCID;
            s.PromptLanguage = panel.PromptLanguage;
            s.ButtonFunctionType = panel.ButtonFunctionType;
            s.HasItemShared = panel.HasItemShared;
            s.HasSharedItem = panel.HasSharedItem;

            // The folder is created here because it is derived from the ID copied above.
            string destDir = s.GetSaveDirectory();
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }
            // Backgrounds of subarea contents are redirected to the cloud folder.
            s.SetBackgroundSaveDirectoryOfContentsInSubareasInItems(destDir);
            // Items taken from the source panel are reparented so they refer to this cloud panel.
            foreach (LedItem item in s.Items)
            {
                item.ParentPanel = s;
            }
            return s;
        }

        public static LedPanelCloud ParseXml(XmlNode node, IList<LedPublicText> publicTexts, IList<LedDataSource> dataSources)
        {
            LedPanel p = LedPanel.ParseXml(node, false);
            // Public texts and data sources are resolved on the base panel before conversion.
            p.SetPublicText(publicTexts);
            p.SetDataSource(dataSources);
            return LedPanelCloud.Parse(p);
        }
    }
}
