/*
 * Builds cloud requests for instructions awaiting approval: a paged list filtered by status, and
 * Pass and Reject calls. Pass and Reject send the instruction id as a path value through PUT.
 * Replies come back as raw JSON for PendingTransDataService to parse.
 */
using LedService.Const;
using LedService.Cloud.Foundation;
using System.Collections.Generic;
namespace LedService.Cloud.Pending
{
    public class PendingTransDataAPI
    {
        /// <summary>
        /// 获取待审批指令列表
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="status">指令状态，-1：被拒绝，1：审批中，2：审批通过</param>
        /// <param name="page">当前页</param>
        /// <returns></returns>
        public string GetList(string sessionID, string status, string page = "0")
        {
            List<string> parameters = new List<string>();
            // A null or empty status leaves out the filter entirely. For example, status "1" on
            // page 0 gives [status, 1, page, 0], while an empty status gives [page, 0].
            if (!string.IsNullOrEmpty(status))
            {
                parameters.Add("status");
                parameters.Add(status);
            }
            parameters.Add("page");
            parameters.Add(page);
            return CloudAPI.GetJson(CommonConst.PendingTransData_List, sessionID, parameters.ToArray());
        }
        /// <summary>
        /// 审批拒绝
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="transDataID">指令ID</param>
        /// <returns></returns>
        public string Reject(string sessionID, string transDataID)
        {
            return CloudAPI.GetJsonByPut(CommonConst.PendingTransData_Reject, sessionID, new string[] { transDataID });
        }
        /// <summary>
        /// 审批通过
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="transDataID">指令ID</param>
        /// <returns></returns>
        public string Pass(string sessionID, string transDataID)
        {
            return CloudAPI.GetJsonByPut(CommonConst.PendingTransData_Pass, sessionID, new string[] { transDataID });
        }
    }
}
