/*
 * Turns PendingTransDataAPI replies into results. GetList walks every page of the approval list
 * for a status and builds PendingTransDataInfo objects. Pass and Reject report only whether the
 * server answered with success. Paging matches the group and single-command services: page 0
 * first, recursion while totalPages exceeds the next page index, and one list shared by ref.
 */
using LedService.Common;
using LedService.Models.Cloud.Pending;
using LedService.Models.Foundation;
using System.Collections.Generic;
namespace LedService.Cloud.Pending
{
    public class PendingTransDataService
    {
        /// <summary>
        /// 获取待审批指令列表
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="status">指令状态，-1：被拒绝，1：审批中，2：审批通过</param>
        /// <returns></returns>
        public IList<PendingTransDataInfo> GetList(string sessionID, string status)
        {
            IList<PendingTransDataInfo> pendings = null;
            // Returns null when page 0 fails, an empty list when it succeeds with no content, and
            // a partial list if a later page fails.
            GetList(sessionID, status, 0, ref pendings);
            return pendings;
        }
        /// <summary>
        /// 审批通过
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="id">指令ID</param>
        /// <returns></returns>
        public bool Pass(string sessionID, string id)
        {
            bool result = false;
            PendingTransDataAPI api = new PendingTransDataAPI();
            ResponseModel response = HttpTool.ParseJson<ResponseModel>(api.Pass(sessionID,id));
            // False covers both an unparsable reply and success false; the server's message is not
            // passed on.
            if (response != null)
            {
                if (response.success)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// 审批拒绝
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="id">指令ID</param>
        /// <returns></returns>
        public bool Reject(string sessionID, string id)
        {
            bool result = false;
            PendingTransDataAPI api = new PendingTransDataAPI();
            ResponseModel response = HttpTool.ParseJson<ResponseModel>(api.Reject(sessionID,id));
            // Mirrors Pass; only the API call differs.
            if (response != null)
            {
                if (response.success)
                {
                    result = true;
                }
            }
            return result;
        }
        /// <summary>
        /// 获取待审批指令列表（递归）
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="status">指令状态，-1：被拒绝，1：审批中，2：审批通过</param>
        /// <param name="page">当前页</param>
        /// <param name="pendings">待审批指令集合</param>
        private void GetList(string sessionID, string status, int page, ref IList<PendingTransDataInfo> pendings)
        {
            PendingTransDataAPI api = new PendingTransDataAPI();
            ResponsePageModel response = HttpTool.ParseJson<ResponsePageModel>(api.GetList(sessionID, status, page.ToString()));
            // response.page holds the paging object, which is turned back into text with ToString
            // and parsed as PendingTransDataDataModel.
            if (response != null && response.success && response.page != null)
            {
                if (pendings == null)
                {
                    pendings = new List<PendingTransDataInfo>();
                }
                PendingTransDataDataModel pageModel = HttpTool.ParseJson<PendingTransDataDataModel>(response.page.ToString());
                // An empty page stops the recursion even if totalPages reports more.
                if (pageModel != null && pageModel.totalPages > 0 && pageModel.content != null && pageModel.content.Count > 0)
                {
                    for (int i = 0; i < pageModel.content.Count; i++)
                    {
                        PendingTransDataInfo pending = new PendingTransDataInfo();
                        pending.SetPendingTransData(pageModel.content[i]);
                        pendings.Add(pending);
                    }
                    // Example: with totalPages 2, page 0 recurses to page 1, which stops because 2
                    // > 2 is false.
                    if (pageModel.totalPages > page + 1)
                    {
                        GetList(sessionID, status, ++page, ref pendings);
                    }
                }
            }
        }
    }
}
