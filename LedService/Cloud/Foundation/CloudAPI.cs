/*
 * Static helpers that fix the host to CommonConst.CloudServer and forward to the matching HttpTool
 * verb. Cloud API classes then pass only a function path, an optional session id, path values and
 * alternating key/value params. Overloads of the same name differ only in which of sessionID and
 * path they pass as null.
 */
using LedService.Common;
using LedService.Const;
namespace LedService.Cloud.Foundation
{
    public class CloudAPI
    {
        /// <summary>
        /// No session id. AccountAPI.Login uses this form, since a password login starts without a
        /// session.
        /// </summary>
        public static string GetJsonByPost(string fun, string[] param)
        {
            return HttpTool.GetResponseJsonByPost(CommonConst.CloudServer, fun, null, null, param);
        }

        public static string GetJsonByPost(string fun, string sessionID, string[] param)
        {
            return HttpTool.GetResponseJsonByPost(CommonConst.CloudServer, fun, sessionID, null, param);
        }

        public static string GetJsonByPost(string fun, string sessionID, string[] path, string[] param)
        {
            return HttpTool.GetResponseJsonByPost(CommonConst.CloudServer, fun, sessionID, path, param);
        }

        /// <summary>
        /// Same arguments as the four-argument GetJsonByPost, but goes through
        /// HttpTool.GetResponseJsonByPostData instead.
        /// </summary>
        public static string GetJsonByPostData(string fun, string sessionID, string[] path, string[] param)
        {
            return HttpTool.GetResponseJsonByPostData(CommonConst.CloudServer, fun, sessionID, path, param);
        }

        public static string GetJson(string fun, string sessionID, string[] param)
        {
            return HttpTool.GetResponseJsonByGet(CommonConst.CloudServer, fun, sessionID, null, param);
        }

        public static string GetJson(string fun, string sessionID, string[] path, string[] param)
        {
            return HttpTool.GetResponseJsonByGet(CommonConst.CloudServer, fun, sessionID, path, param);
        }

        /// <summary>
        /// Put and Delete take only path values, with no key/value params. PendingTransDataAPI's
        /// Pass and Reject use Put with the instruction id as the path value.
        /// </summary>
        public static string GetJsonByPut(string fun, string sessionID, string[] path)
        {
            return HttpTool.GetResponseJsonByPut(CommonConst.CloudServer, fun, sessionID, path);
        }

        public static string GetJsonByDelete(string fun, string sessionID, string[] path)
        {
            return HttpTool.GetResponseJsonByDelete(CommonConst.CloudServer, fun, sessionID, path);
        }
    }
}
