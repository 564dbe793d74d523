/*
 * Requests one page of the group list from the cloud server. The page is a zero-based number sent
 * as a string in the page query pair, and GroupService walks through the pages.
 */
using LedService.Cloud.Foundation;
using LedService.Const;
namespace LedService.Cloud.Group
{
    public class GroupAPI
    {
        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="page">当前页</param>
        /// <returns></returns>
        public string GetList(string sessionID, string page = "0")
        {
            return CloudAPI.GetJson(CommonConst.Group_List, sessionID, new string[] { "page", page });
        }
    }
}
