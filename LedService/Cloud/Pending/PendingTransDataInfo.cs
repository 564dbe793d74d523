/*
 * Flattens one PendingTransDataModel from the list reply into simple fields. Terminal and group
 * become small string dictionaries keyed by fixed names, and the creator and checker become their
 * usernames. PendingTransDataService creates one instance per list entry and calls
 * SetPendingTransData once on it.
 */
using LedService.Models.Cloud.Pending;
using System.Collections.Generic;
namespace LedService.Cloud.Pending
{
    public class PendingTransDataInfo
    {
        public PendingTransDataInfo()
        {
            ID = string.Empty;
            Terminal = new Dictionary<string, string>();
            Group = new Dictionary<string, string>();
            // int.MinValue marks a status not yet set, distinct from the listed codes -1, 1 and 2.
            Status = int.MinValue;
            Creator = string.Empty;
            Checker = string.Empty;
            CreateTime = string.Empty;
            CheckTime = string.Empty;
        }
        /// <summary>
        /// 指令ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 终端
        /// </summary>
        public Dictionary<string, string> Terminal { get; set; }
        /// <summary>
        /// 组
        /// </summary>
        public Dictionary<string, string> Group { get; set; }
        /// <summary>
        /// 指令状态，-1：被拒绝，1：审批中，2：审批通过
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 创建者
        /// </summary>
        public string Creator { get; set; }
        /// <summary>
        /// 审核者
        /// </summary>
        public string Checker { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 审核时间
        /// </summary>
        public string CheckTime { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetPendingTransData(PendingTransDataModel model)
        {
            ID = model.id;
            if (model.terminal != null)
            {
                // Keys are id, code and name. Dictionary.Add throws ArgumentException on a
                // duplicate key, so a second SetPendingTransData call with a terminal on the same
                // instance throws.
                Terminal.Add("id", model.terminal.id);
                Terminal.Add("code", model.terminal.terminalCode);
                Terminal.Add("name", model.terminal.terminalName);
            }
            if (model.group != null)
            {
                // Group uses only the keys id and name; a missing group leaves the dictionary
                // empty.
                Group.Add("id", model.group.id);
                Group.Add("name", model.group.groupName);
            }
            Status = model.status;
            // A missing createdBy or checkedBy leaves the empty-string default.
            if (model.createdBy != null)
            {
                Creator = model.createdBy.username;
            }
            if (model.checkedBy != null)
            {
                Checker = model.checkedBy.username;
            }
            // Times are copied as the server's strings without parsing. Unlike the user fields,
            // they become null if the model has none.
            CreateTime = model.createdAt;
            CheckTime = model.checkedAt;
        }
    }
}
