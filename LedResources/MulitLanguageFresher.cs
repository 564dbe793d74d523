/*
 * Loads UI translations and LED routing scan labels from XML into shared static dictionaries, and
 * rewrites WinForms control, combo box and menu texts from a separate XML document.
 * ReadLanguageXMLResourse fills Language_Display from Record keys and Language_Control_List from
 * combo and CSW lists. Routing_xml_scans must run after it, because it builds each label from four
 * Language_Display entries and then adds the label back into that same dictionary. GetStr runs
 * both loads lazily when Language_Display is empty. Control text refresh finds records by the SHA1
 * hex of the current form id and the control name, so NowFormID must be set first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LedModel.Const;
using System.Security.Cryptography;
using System.IO;
using System.Drawing;

namespace LedResources
{
    public class MulitLanguageFresher
    {
        /// <summary>
        /// The file names serve as the key prefix for routing labels and pick which routing table
        /// gets the scans; the check compares by value, so any other name goes to routing_xml.
        /// </summary>
        public static string file_name_routingL = "LedRoutingV3L.xml";
        public static string file_name_routing = "LedRouting.xml";
        /// <summary>
        /// Static, so every instance shares it: translated strings by key, plus the routing labels
        /// that the scan adds.
        /// </summary>
        public static Dictionary<string, string> Language_Display = new Dictionary<string, string>();
        /// <summary>
        /// Per-key lists of combo box item texts and CSW header texts, kept together in one
        /// dictionary.
        /// </summary>
        public static Dictionary<string, List<string>> Language_Control_List = new Dictionary<string, List<string>>();
        public static Dictionary<string, List<string>> routing_xml_L = new Dictionary<string, List<string>>();
        public static Dictionary<string, List<string>> routing_xml = new Dictionary<string, List<string>>();


        /// <summary>
        /// Path of the translation file, which GetStr also uses for a lazy reload; it stays empty
        /// with the parameterless constructor.
        /// </summary>
        private string xmlDocumentPath = "";
        /// <summary>
        /// Holds the Form/Control records for the text refresh; only the path constructor loads it.
        /// </summary>
        XmlDocument doc = new XmlDocument();
        #region 构造函数

        public MulitLanguageFresher(string pPath)
        {
            // Every occurrence of "MouseIn" is removed from the path before loading.
            pPath = pPath.Replace("MouseIn", "");
            xmlDocumentPath = pPath;
            // With no resolver, external entities and DTDs that the file references are not
            // fetched.
            doc.XmlResolver = null;
            doc.Load(xmlDocumentPath);
        }

        public MulitLanguageFresher()
        {
        }
        #endregion
        #region 属性
        private string nowFormID;

        public string NowFormID
        {
            get { return nowFormID; }
            set { nowFormID = value; }
        }
        private string nowLanguage;

        public string NowLanguage
        {
            get { return nowLanguage; }
            set { nowLanguage = value; }
        }

        #endregion

        /// <summary>
        /// Rebuilds both routing tables, the L variant first; each call clears only its own table.
        /// </summary>
        public void Routing_xml_scans()
        {
            routing_xml_scans(LedCommonConst.RoutingSettingLFileName, file_name_routingL);
            routing_xml_scans(LedCommonConst.RoutingSettingFileName, file_name_routing);
        }
        public void routing_xml_scans(string file_routing, string file_name)
        {
            // Only these tag names are queried; each one still gets an entry, which is empty when
            // no element matches.
            string[] Scans = { "Scan_1", "Scan_2", "Scan_3", "Scan_4", "Scan_5", "Scan_6", "Scan_8", "Scan_10", "Scan_16", "Scan_32" };
            if (file_name_routingL == file_name)
            {
                routing_xml_L.Clear();
            }
            else {
                routing_xml.Clear();
            }
            try
            {
                // A missing file leaves the table cleared and adds no labels.
                if (!File.Exists(file_routing))
                {
                    return;
                }
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file_routing);
                XmlElement root = doc.DocumentElement;
                foreach (string ScanType in Scans)
                {
                    //每个扫描形式单独查询
                    XmlNodeList ScanNodes = root.GetElementsByTagName(ScanType);
                    List<string> ScanValues = new List<string>();
                    foreach (XmlNode node in ScanNodes)
                    {
                        //每种扫描形式分组了
                        XmlNodeList routes = node.ChildNodes;
                        foreach (XmlNode route in routes)
                        {
                            //遍历每一条线路
                            string NoSecond = ((System.Xml.XmlElement)route).GetAttribute("NoSecond");
                            string shows = ((System.Xml.XmlElement)route).GetAttribute("ScanType");
                            string rows = ((System.Xml.XmlElement)route).GetAttribute("OneDataRows");
                            string cols = ((System.Xml.XmlElement)route).GetAttribute("UnitScanWidth");
                            int NoSecond_indx = 0;
                            int.TryParse(NoSecond, out NoSecond_indx);
                            string str_local = (NoSecond_indx + 1).ToString() +
                            ". 1/" + shows + " " +

                            Language_Display["Routing_Splicing_translation_scanning"]
                            + " " + rows + " " +
                            Language_Display["Routing_Splicing_translation_Row"]
                            + " " + cols + " " +
                            Language_Display["Routing_Splicing_translation_Column"]
                            + " " + Language_Display["Routing_Splicing_translation_model"] + ": "
                            + (NoSecond_indx + 1);
                            
                            Language_Display.Add( (file_name+"_"+shows+"_"+NoSecond),str_local);
                            // Stores the raw attribute string, not the parsed index.
                            ScanValues.Add(NoSecond);
                        }
                    }
                    if (file_name == file_name_routingL)
                    {
                        routing_xml_L.Add(ScanType, ScanValues);
                    }
                    else {
                        routing_xml.Add(ScanType, ScanValues);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure shows its message and stops the scan, so only the scan types
                // finished before it stay in the table.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns the shared Language_Display itself, not a copy, or null on any error; after an
        /// error the dictionaries may hold a partial load.
        /// </summary>
        public Dictionary<string, string> ReadLanguageXMLResourse(string file_LanuageResource)
        {
            try
            {
                // Cleared first, so a reload replaces the old entries instead of merging with
                // them; a duplicate Key attribute throws and ends the load.
                Language_Display.Clear();

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file_LanuageResource);
                XmlElement root = doc.DocumentElement;
                XmlNodeList nodes = root.GetElementsByTagName("Record");
                foreach (XmlNode node in nodes)
                {

                    string key = ((System.Xml.XmlElement)node).GetAttribute("Key");
                    // InnerText also includes the text of any nested elements.
                    string valuestr = node.InnerText;
                    Language_Display.Add(key, valuestr);
                }
                Language_Control_List.Clear();
                XmlNodeList Nodes = root.GetElementsByTagName("ComboBox_Record");


                foreach (XmlNode Node in Nodes)
                {
                    XmlNodeList LNs = Node.ChildNodes; //子节点列表
                    // Each child element's text becomes one item, in order, under the ComboBoxKey
                    // attribute.
                    string is_key = ((System.Xml.XmlElement)Node).GetAttribute("ComboBoxKey");
                    List<string> str_values = new List<string>();
                    foreach (XmlNode LN in LNs)
                    {
                        //每个LN子节点,对应一条combo记录
                        //取出某条记录数据
                        str_values.Add(LN.InnerText);
                    }
                    Language_Control_List.Add(is_key, str_values);

                }

                // CSW lists share Language_Control_List with the combo lists, so a CSWKey equal to
                // a ComboBoxKey throws on Add.
                XmlNodeList NodesCSW = root.GetElementsByTagName("CSW_Record"); //对应CSW题头中的比对


                foreach (XmlNode Node in NodesCSW)
                {
                    XmlNodeList LNs = Node.ChildNodes; //子节点列表
                    string is_key = ((System.Xml.XmlElement)Node).GetAttribute("CSWKey");
                    List<string> str_values = new List<string>();
                    foreach (XmlNode LN in LNs)
                    {
                        //每个LN子节点,对应一条combo记录
                        //取出某条记录数据
                        str_values.Add(LN.InnerText);
                    }
                    Language_Control_List.Add(is_key, str_values);

                }
                return Language_Display;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Returns the translation for pID, or pID itself when the key is missing or loading fails.
        /// </summary>
        public string GetStr(string pID)
        {
            try
            {
                // An empty dictionary means nothing is loaded yet: load translations from the
                // constructor path first, then the routing labels that depend on them.
                if (Language_Display.Count == 0)
                {
                    ReadLanguageXMLResourse(xmlDocumentPath);
                    Routing_xml_scans();
                }
                return Language_Display[pID];
            }
            catch
            {
                return pID;
            }
        }

        private void FreshMenuScript(Object pMenu)
        {
            // Walks three levels: top items, their drop-downs and one level below that; deeper
            // items, and entries that are not ToolStripMenuItem such as separators, keep their
            // text.
            MenuStrip ttMenu = (MenuStrip)pMenu;
            foreach (ToolStripMenuItem item in ttMenu.Items)
            {
                UpdateMenuitemText(item);
                for (int i = 0; i < item.DropDownItems.Count; i++)
                {
                    try
                    {
                        if (item.DropDownItems[i] is ToolStripMenuItem)
                        {
                            ToolStripMenuItem toolstripMenuItem = (ToolStripMenuItem)item.DropDownItems[i];
                            UpdateMenuitemText(toolstripMenuItem);
                            for (int j = 0; j < toolstripMenuItem.DropDownItems.Count; j++)
                            {
                                try
                                {
                                    if (toolstripMenuItem.DropDownItems[j] is ToolStripMenuItem)
                                    {
                                        ToolStripMenuItem mulToolstripMenuItem = (ToolStripMenuItem)toolstripMenuItem.DropDownItems[j];
                                        UpdateMenuitemText(mulToolstripMenuItem);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
        #region 刷新语言
        private void UpdateMenuitemText(ToolStripItem c)
        {
            try
            {
                // Records match on the SHA1 hex of the form id and the item name; a null NowFormID
                // makes hashing throw, and the catch swallows it.
                String xPath = "/Root/Record[@Formid='" + SHA1_Encrypt(nowFormID)
                    + "' and @Controlid='" + SHA1_Encrypt(c.Name) + "']";
                XmlNode xNode = doc.SelectSingleNode(xPath);
                if (xNode == null)
                {
                    return;
                }
                // Blank record text keeps the current text.
                if (xNode.InnerText.Trim().Length > 0)
                {
                    c.Text = xNode.InnerText;
                }
            }
            catch
            {
            }
        }
        private void UpdateControlText(Control c)
        {
            if (c.Name == "label_Logo") return;

            try
            {
                if (!(c is MenuStrip))
                {
                    // Russian sets every non-menu control to 9pt Times New Roman before its text
                    // is looked up.
                    if (nowLanguage == "RU")
                    {
                        c.Font = new Font("Times New Roman", 9f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));                     
                    }
                }
            }
            catch { }

            try
            {
                if (c is ComboBox)
                {
                    XmlNode ttNode = doc.SelectSingleNode("/Root/Record[@Formid='" + SHA1_Encrypt(nowFormID)
                     + "' and @Controlid='" + SHA1_Encrypt(c.Name) + "']");
                    if (ttNode == null)
                        return;
                    if (ttNode.InnerText.Trim() == "")
                    {
                        return;
                    }
                    ComboBox ttcbx = (ComboBox)c;
                    // Items are replaced by position: with "A|B" and three items, items 0 and 1
                    // become A and B and item 2 keeps its text, while extra parts are ignored;
                    // only the whole string is trimmed, so each part keeps its own spaces.
                    String[] ttCBX = ttNode.InnerText.Trim().Split('|');
                    for (int i = 0; i < ttcbx.Items.Count; i++)
                    {
                        if (i < ttCBX.Length)
                        {
                            ttcbx.Items[i] = ttCBX[i];
                        }
                    }
                    return;
                }
                else
                {
                    if (c is MenuStrip)
                    {
                        FreshMenuScript(c);
                    }
                    else
                    {
                        // Containers translate their children first, then their own text; record
                        // text "--" means keep the current text.
                        if (c.HasChildren)
                        {
                            foreach (Control ttControl in c.Controls)
                            {
                                UpdateControlText(ttControl);
                            }


                            XmlNode ttNode = doc.SelectSingleNode("/Root/Record[@Formid='" + SHA1_Encrypt(nowFormID)
                            + "' and @Controlid='" + SHA1_Encrypt(c.Name) + "']");
                            if (ttNode == null)
                                return;
                            if (ttNode.InnerText == "--")
                            {
                                return;
                            }
                            if (ttNode.InnerText.Trim().Length > 0)
                            {
                                c.Text = ttNode.InnerText;
                            }
                        }
                    }
                }
            }
            catch
            {
                // An exception here skips the final lookup.
                return;
            }
            // Reached by non-combo controls, including containers and menu strips, and applies the
            // same Form/Control record lookup to the control itself.
            try
            {
                XmlNode ttNode = doc.SelectSingleNode("/Root/Record[@Formid='" + SHA1_Encrypt(nowFormID)
                + "' and @Controlid='" + SHA1_Encrypt(c.Name) + "']");
                if (ttNode == null)
                    return;
                if (ttNode.InnerText == "--")
                {
                    return;
                }
                if (ttNode.InnerText.Trim().Length > 0)
                {
                    c.Text = ttNode.InnerText;
                }
            }
            catch
            {
            }
        }
        ///  <summary>  
        ///  SHA1  哈希，返回小写十六进制字符串  
        ///  </summary>  
        ///  <param  name="Source_String">需要哈希的字符串</param>  
        ///  <returns>返回40位小写十六进制字符串</returns>  
        public static string SHA1_Encrypt(string Source_String)
        {
            // The bytes come from Encoding.Default, so the hash of a non-ASCII name depends on the
            // machine's default code page; each hash byte becomes two hex digits.
            byte[] StrRes = Encoding.Default.GetBytes(Source_String);
            HashAlgorithm iSHA = new SHA1CryptoServiceProvider();
            StrRes = iSHA.ComputeHash(StrRes);
            StringBuilder EnText = new StringBuilder();
            foreach (byte iByte in StrRes)
            {
                EnText.AppendFormat("{0:x2}", iByte);
            }
            return EnText.ToString();
        }

        #endregion


    }

    public enum LedSystemLanguage
    {
        ZH_CN,
        ZH_TW,
        EN_US,
        Kor,
        JP,
        ES,
        DE,
        FR,
        IT,
    }
}
