/*
 * Keeps one project's controllers, its selected controller and its controller groups, along with a
 * display name. Removal works on the panel list directly, either for a given panel or for the one
 * held in Panel.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;
namespace LedControl
{
    /// <summary>
    /// 工程类
    /// </summary>
    [Serializable()]
    public class LedProject
    {
        /// <summary>
        /// 保存的工程名称
        /// </summary>
        private string projectName = "CALVADOR-LED";
        /// <summary>
        /// 保存的工程名称
        /// </summary>
        public string ProjectName
        {
            // An empty name reads back as the default CALVADOR-LED. A null name comes back as
            // null, because only the empty string is checked.
            get { if (projectName == "")return "CALVADOR-LED"; return projectName; }
            set { projectName = value; }
        }
        private LedPanel panel;
        /// <summary>
        /// 选定的控制器
        /// </summary>
        public LedPanel Panel
        {
            get { return panel; }
            set { panel = value; }
        }
        private IList<LedPanel> ledPanelList;
        /// <summary>
        /// 控制器列表
        /// </summary>
        public IList<LedPanel> PanelList
        {
            get { return ledPanelList; }
            set { ledPanelList = value; }
        }
        public string GetGroupNameList()
        {
            string s = "";
            // Reads the field directly rather than through LedGroupList, so it relies on the list
            // the constructor made. Names are joined with no separator, so groups A and B give AB.
            for (int i = 0; i < ledGroupList.Count; i++)
            {
                s += ledGroupList[i].GroupName;
            }
            return s;
        }
        public string GetGroupDescriptionList()
        {
            string s = "";
            for (int i = 0; i < ledGroupList.Count; i++)
            {
                s += ledGroupList[i].GroupName;
            }
            return s;
        }

        private IList<LedPanelGroup> ledGroupList;
        /// <summary>
        /// 控制器编组列表
        /// </summary>
        public IList<LedPanelGroup> LedGroupList
        {
            get
            {
                // Recreated on read when null, so callers of this property always get a list.
                if (ledGroupList == null)
                {
                    ledGroupList = new List<LedPanelGroup>();
                }
                return ledGroupList;
            }
            set { ledGroupList = value; }
        }
        private int index;
        /// <summary>
        /// 索引值
        /// </summary>
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public LedProject()
        {
            ledPanelList = new List<LedPanel>();
            ledGroupList = new List<LedPanelGroup>();
        }
        /// <summary>
        /// 添加挖控制器
        /// </summary>
        /// <param name="pPanel"></param>
        /// <returns>成功返回true</returns>
        public bool Add(LedPanel pPanel)
        {
            return false;
        }
        /// <summary>
        /// 移除指定控制器
        /// </summary>
        /// <param name="pPanel">当前控制器</param>
        /// <returns>成功返回true</returns>
        public bool Remove(LedPanel pPanel)
        {
            // Returns true whether or not the panel was in the list. List.Remove leaves the list
            // unchanged for a missing item, and its result is not checked.
            ledPanelList.Remove(pPanel);
            return true;
        }
        /// <summary>
        /// 移除当前选中的控制器
        /// </summary>
        /// <returns>成功返回true</returns>
        public bool Remove()
        {
            // Removes the selected panel but leaves Panel still pointing at it, so callers must
            // choose a new selection themselves.
            ledPanelList.Remove(panel);
            return true;
        }
        /// <summary>
        /// 根据索引：index移除指定的控制器
        /// </summary>
        /// <param name="pPanelIndex">控制器索引值</param>
        /// <returns></returns>
        public bool RemoveAt(int pPanelIndex)
        {
            return false;
        }
    }
}
