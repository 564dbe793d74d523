/*
 * Builds cloud GET requests for terminals. One returns a zero-based page of the terminal list; the
 * other looks up a single terminal by its code.
 */
using LedService.Const;
using LedService.Cloud.Foundation;

namespace LedService.Cloud.Terminal
{
    public class TerminalAPI
    {
        /// <summary>
        /// 获取终端列表
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public string GetList(string sessionID, string page = "0")
        {
            // The page number travels as the page query pair, defaulting to "0".
            return CloudAPI.GetJson(CommonConst.Terminal_List, sessionID, new string[] { "page", page });
        }
        /// <summary>
        /// 获取特定的终端
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="terminalCode"></param>
        /// <returns></returns>
        public string Get(string sessionID, string terminalCode)
        {
            // The terminal code fills the path template as a path value rather than a query pair,
            // and no query params are sent.
            return CloudAPI.GetJson(CommonConst.Terminal_Specified, sessionID, new string[] { terminalCode }, null);
        }
    }
}
