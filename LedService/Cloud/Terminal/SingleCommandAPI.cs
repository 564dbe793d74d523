using LedService.Const;
using LedService.Cloud.Foundation;
namespace LedService.Cloud.Terminal
{
    public class SingleCommandAPI
    {
        /// <summary>
        /// 获取单指令列表
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="page">当前页</param>
        /// <returns></returns>
        public string GetList(string sessionID, string terminalID, string page = "0")
        {
            // terminalID fills the path, and page is sent as a name/value pair.
            return CloudAPI.GetJson(CommonConst.SingleCommand_List, sessionID, new string[] { terminalID }, new string[] { "page", page });
        }
        /// <summary>
        /// 获取单指令
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="singleCommandID">单指令ID</param>
        /// <returns></returns>
        public string Get(string sessionID, string terminalID, string singleCommandID)
        {
            // The path values go in the order terminal ID, then command ID.
            return CloudAPI.GetJson(CommonConst.SingleCommand_Specified, sessionID, new string[] { terminalID, singleCommandID }, null);
        }
        /// <summary>
        /// 下发
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="requestBase64">base64请求</param>
        /// <param name="description">描述</param>
        /// <returns></returns>
        public string Send(string sessionID, string terminalID, string requestBase64, string description)
        {
            // requestBase64 is sent as passed. SingleCommandService URL-encodes it before calling.
            return CloudAPI.GetJsonByPost(CommonConst.SingleCommand_Send, sessionID, new string[] { terminalID }, new string[] { "requestBase64", requestBase64, "description", description });
        }
    }
}
