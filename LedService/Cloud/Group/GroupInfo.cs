/*
 * Client-side view of one group. SetGroup copies fields from a GroupModel and flattens each
 * terminal into a four-element string array. Dispose nulls the fields and clears those arrays.
 * GroupService creates one instance for each group on every page it reads.
 */
using LedService.Models.Cloud.Group;
using System.Collections.Generic;
namespace LedService.Cloud.Group
{
    public class GroupInfo
    {
        public GroupInfo()
        {
            ID = string.Empty;
            Name = string.Empty;
            CustomerName = string.Empty;
            CreatorID = string.Empty;
            CreatorName = string.Empty;
            CreateTime = string.Empty;
            UpdateTime = string.Empty;
            // Created empty so SetGroup can append without a null check.
            Terminals = new List<string[]>();
        }
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 客户名
        /// </summary>
        public string CustomerName { get; set; }
        /// <summary>
        /// 创建者ID
        /// </summary>
        public string CreatorID { get; set; }
        /// <summary>
        /// 创建者名称
        /// </summary>
        public string CreatorName { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// 终端，每一个为数组-ID-名称-编号-型号
        /// </summary>
        public IList<string[]> Terminals { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetGroup(GroupModel model)
        {
            ID = model.id;
            Name = model.groupName;
            CustomerName = model.customerName;
            CreatorID = model.creatorUserId;
            CreatorName = model.creatorName;
            CreateTime = model.createdAt;
            UpdateTime = model.updatedAt;
            // A group without terminals leaves the list empty rather than null.
            if (model.terminals != null)
            {
                foreach (GroupTerminalModel terminal in model.terminals)
                {
                    // Element order is fixed as id, name, code, product-model description, so
                    // readers index Terminals[i][0] to [3]. Entries are appended, so calling
                    // SetGroup twice lists the terminals twice.
                    this.Terminals.Add(new string[] { terminal.id, terminal.terminalName, terminal.terminalCode, terminal.productModelDescription });
                }
            }
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // An ordinary method: the class does not implement IDisposable, so a using block
            // cannot call it.
            ID = null;
            Name = null;
            CustomerName = null;
            CreateTime = null;
            UpdateTime = null;
            if (Terminals != null)
            {
                for (int i = 0; i < Terminals.Count; i++)
                {
                    // Array.Clear sets each string slot to null before the array reference is
                    // dropped. Afterwards Terminals is null, so calling SetGroup again with
                    // terminals would throw.
                    System.Array.Clear(Terminals[i], 0, Terminals[i].Length);
                    Terminals[i] = null;
                }
                Terminals.Clear();
                Terminals = null;
            }
        }
    }
}
