/*
 * Collects all groups by requesting pages from GroupAPI, starting at page 0 and recursing while
 * more pages remain. Groups accumulate in one list passed by ref. The result is null when the
 * first request fails, an empty list when the first page succeeds with no content, and otherwise
 * every group read before the first failing page.
 */
using LedService.Common;
using LedService.Models.Cloud.Group;
using LedService.Models.Foundation;
using System.Collections.Generic;
namespace LedService.Cloud.Group
{
    public class GroupService
    {
        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <param name="sessionID"></param>
        /// <returns></returns>
        public IList<GroupInfo> GetList(string sessionID)
        {
            IList<GroupInfo> groups = null;
            GetList(sessionID, 0, ref groups);
            return groups;
        }
        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="page">第几页，从0开始</param>
        /// <param name="groups">组对象集合</param>
        private void GetList(string sessionID, int page, ref IList<GroupInfo> groups)
        {
            GroupAPI api = new GroupAPI();
            ResponsePageModel response = HttpTool.ParseJson<ResponsePageModel>(api.GetList(sessionID, page.ToString()));
            if (response != null && response.success && response.page != null)
            {
                // The list is created only after a successful reply, so null signals a failed
                // first page.
                if (groups == null)
                {
                    groups = new List<GroupInfo>();
                }
                GroupDataModel pageModel = HttpTool.ParseJson<GroupDataModel>(response.page.ToString());
                // An empty page ends the walk even if totalPages reports more pages.
                if (pageModel != null && pageModel.totalPages > 0 && pageModel.content != null && pageModel.content.Count > 0)
                {
                    for (int i = 0; i < pageModel.content.Count; i++)
                    {
                        GroupInfo group = new GroupInfo();
                        group.SetGroup(pageModel.content[i]);
                        groups.Add(group);
                    }
                    // totalPages is a count and page is zero-based. With totalPages 3, pages 0, 1
                    // and 2 are fetched, and the call for page 2 stops because 3 > 3 is false.
                    if (pageModel.totalPages > page + 1)
                    {
                        GetList(sessionID, ++page, ref groups);
                    }
                }
            }
        }
    }
}
