/*
 * Models a cloud group that owns a list of subgroups plus a remembered selection, and converts it
 * to and from a GroupCloud XML element. ParseXml rebuilds the subgroups from Group children, then
 * restores SelectedGroup from the stored index. RemoveSubgroup and Dispose dispose the subgroups
 * they drop. After Dispose the Subgroups list is null, so adding, removing through the list or
 * calling ToXml then throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Cloud
{


    /// <summary>
    /// Led云端分组
    /// </summary>
    public class LedGroupCloud : LedGroup
    {
        public LedGroupCloud()
        {
            // -2 goes with a null SelectedGroup; ParseXml treats any index below 0 as no
            // selection.
            SelectedIndex = -2;
            SelectedGroup = null;
            Subgroups = new List<LedGroup>();
        }

        #region 属性定义
        /// <summary>
        /// 获取或设置 当前选中分组序号
        /// </summary>
        public int SelectedIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置 当前选中分组
        /// </summary>
        public LedGroup SelectedGroup
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置 集合中的所有分组
        /// </summary>
        public IList<LedGroup> Subgroups
        {
            get;
            set;
        }
        #endregion


        /// <summary>
        /// The list is null after Dispose, so calling this then throws.
        /// </summary>
        public void AddSubgroup(LedGroup subgroup)
        {
            Subgroups.Add(subgroup);
        }

        /// <summary>
        /// Only a subgroup found in the list is removed and disposed, so the caller must not use it
        /// afterwards. The index is reset to -2 only when SelectedGroup is already null, and
        /// SelectedGroup itself is not changed here.
        /// </summary>
        public void RemoveSubgroup(LedGroup subgroup)
        {
            if (Subgroups != null && Subgroups.Contains(subgroup))
            {
                Subgroups.Remove(subgroup);
                subgroup.Dispose();
                subgroup = null;
            }
            if (SelectedGroup == null)
            {
                SelectedIndex = -2;
            }
        }

        public override string ToXml()
        {
            StringBuilder xml = new StringBuilder();
            xml.AppendLine("<GroupCloud>");
            xml.AppendLine("<ID>" + ID + "</ID>");
            // Name and Description are escaped so ParseXml can reverse them with
            // CharacterUnescape, while ID is written as is.
            xml.AppendLine("<Name>" + LedCommon.CharacterEscape(Name) + "</Name>");
            xml.AppendLine("<Description>" + LedCommon.CharacterEscape(Description) + "</Description>");
            xml.AppendLine("<CreationMethod>" + (int)CreationMethod + "</CreationMethod>");
            xml.AppendLine("<SelectedIndex>" + SelectedIndex + "</SelectedIndex>");
            // Subgroup markup follows list order, which ParseXml relies on when it maps
            // SelectedIndex back to a subgroup.
            foreach (LedGroup subgroup in Subgroups)
            {
                xml.Append(subgroup.ToXml());
            }
            xml.AppendLine("</GroupCloud>");
            return xml.ToString();
        }

        /// <summary>
        /// 开始释放对象使用的资源，具体操作的函数
        /// </summary>
        public override void Dispose()
        {
            ID = null;
            Name = null;
            Description = null;
            if (Subgroups != null)
            {
                // Each subgroup is disposed before the list is cleared and dropped.
                for (int i = 0; i < Subgroups.Count; i++)
                {
                    LedGroup subgroup = Subgroups[i];
                    subgroup.Dispose();
                    subgroup = null;
                }
                Subgroups.Clear();
                Subgroups = null;
            }
        }

        public static LedGroupCloud ParseXml(XmlNode node)
        {
            LedGroupCloud group = new LedGroupCloud();
            XmlNode child = node.FirstChild;
            while (child != null)
            {
                string name = child.Name;
                string value = child.InnerText;
                switch (name)
                {
                    case "ID":
                        group.ID = value;
                        break;
                    case "Name":
                        group.Name = LedCommon.CharacterUnescape(value);
                        break;
                    case "Description":
                        group.Description = LedCommon.CharacterUnescape(value);
                        break;
                    case "CreationMethod":
                        group.CreationMethod = (LedCreationMethod)int.Parse(value);
                        break;
                    case "SelectedIndex":
                        group.SelectedIndex = int.Parse(value);
                        break;
                    // Subgroups are appended in document order, so the stored SelectedIndex
                    // indexes this list.
                    case "Group":
                        group.Subgroups.Add(LedGroup.ParseXml(child));
                        break;
                    default:
                        break;
                }
                child = child.NextSibling;
            }

            // A negative index or an empty list leaves SelectedGroup null. An index past the end
            // is clamped to the last subgroup: with 3 subgroups, SelectedIndex 5 becomes 2 and
            // selects Subgroups[2].
            if (group.Subgroups.Count > 0 && group.SelectedIndex > -1)
            {
                if (group.SelectedIndex >= group.Subgroups.Count)
                {
                    group.SelectedIndex = group.Subgroups.Count - 1;
                }
                group.SelectedGroup = group.Subgroups[group.SelectedIndex];
            }
            return group;
        }
    }
}
