/*
 * Sends raw command bytes to a terminal through the cloud and reads them back. Send Base64-encodes
 * and then URL-encodes the bytes before SingleCommandAPI posts them. Get and GetList parse replies
 * into SingleCommandInfo, which decodes the Base64 back into bytes. GetList pages recursively
 * through all commands of one terminal, as the other cloud services do. Failure shows only as null
 * or false, without the server's message.
 */
using LedService.Common;
using LedService.Models.Cloud.Terminal;
using LedService.Models.Foundation;
using System.Collections.Generic;
using System.Web;
namespace LedService.Cloud.Terminal
{
    public class SingleCommandService
    {
        /// <summary>
        /// 获取单指令列表
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="terminalID">终端ID</param>
        /// <returns></returns>
        public IList<SingleCommandInfo> GetList(string sessionID, string terminalID)
        {
            IList<SingleCommandInfo> singleCommands = null;
            // Returns null when page 0 fails, an empty list when it has no content, and a partial
            // list if a later page fails.
            GetList(sessionID, terminalID, 0, ref singleCommands);
            return singleCommands;
        }
        /// <summary>
        /// 获取单指令
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="singleCommandID">单指令ID</param>
        /// <returns></returns>
        public SingleCommandInfo Get(string sessionID, string terminalID, string singleCommandID)
        {
            SingleCommandInfo singleCommand = null;
            SingleCommandAPI api = new SingleCommandAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.Get(sessionID, terminalID, singleCommandID));
            if (response != null)
            {
                // A reply that parses but has success false or no entity returns null, just like a
                // parse failure.
                if (response.success && response.entity != null)
                {
                    SingleCommandModel model = HttpTool.ParseJson<SingleCommandModel>(response.entity.ToString());
                    if (model != null)
                    {
                        singleCommand = new SingleCommandInfo();
                        singleCommand.SetSingleCommand(model);
                    }
                }
            }
            return singleCommand;
        }
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="sessionID">sessionID</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="requestBytes">请求字节数组</param>
        /// <param name="description">描述</param>
        /// <returns></returns>
        public bool Send(string sessionID, string terminalID, byte[] requestBytes, string description)
        {
            bool result = false;
            SingleCommandAPI api = new SingleCommandAPI();
            // Base64 can contain +, / and =, which HttpUtility.UrlEncode turns into %2b, %2f and
            // %3d; for example "a+b=" becomes "a%2bb%3d". A null requestBytes makes ToBase64String
            // throw ArgumentNullException.
            ResponseModel response = HttpTool.ParseJson<ResponseModel>(api.Send(sessionID, terminalID, HttpUtility.UrlEncode(System.Convert.ToBase64String(requestBytes)), description));
            if (response != null)
            {
                // Returns the server's success flag directly. Any entity is ignored here, unlike
                // in the overload with ref id.
                result = response.success;
            }
            return result;
        }
        /// <summary>
        /// 发送
        /// </summary>
        /// <param name="sessionID">sessionID</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="requestBytes">请求字节数组</param>
        /// <param name="description">描述</param>
        /// <param name="id">成功后的ID</param>
        /// <returns></returns>
        public bool Send(string sessionID, string terminalID, byte[] requestBytes, string description, ref string id)
        {
            bool result = false;
            // Cleared first so a failed call never leaves an id from an earlier call.
            id = string.Empty;
            SingleCommandAPI api = new SingleCommandAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.Send(sessionID, terminalID, HttpUtility.UrlEncode(System.Convert.ToBase64String(requestBytes)), description));
            if (response != null)
            {
                // The result does not depend on the id. A successful reply without a parsable
                // entity returns true with id empty, and a failed reply that carries an entity can
                // still set id.
                result = response.success;
                if (response.entity != null)
                {
                    SingleCommandModel model = HttpTool.ParseJson<SingleCommandModel>(response.entity.ToString());
                    if (model != null)
                    {
                        id = model.id;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 获取单指令列表（递归）
        /// </summary>
        /// <param name="sessionID">session</param>
        /// <param name="terminalID">终端ID</param>
        /// <param name="page">当前页</param>
        /// <param name="singleCommands">单指令对象集合</param>
        private void GetList(string sessionID, string terminalID, int page, ref IList<SingleCommandInfo> singleCommands)
        {
            SingleCommandAPI api = new SingleCommandAPI();
            ResponsePageModel response = HttpTool.ParseJson<ResponsePageModel>(api.GetList(sessionID, terminalID, page.ToString()));
            // The list is created only after a successful reply, so null means page 0 failed.
            if (response != null && response.success && response.page != null)
            {
                if (singleCommands == null)
                {
                    singleCommands = new List<SingleCommandInfo>();
                }
                // The page object is turned back into text with ToString and parsed as
                // SingleCommandDataModel before its content is read.
                SingleCommandDataModel pageModel = HttpTool.ParseJson<SingleCommandDataModel>(response.page.ToString());
                if (pageModel != null && pageModel.totalPages > 0 && pageModel.content != null && pageModel.content.Count > 0)
                {
                    for (int i = 0; i < pageModel.content.Count; i++)
                    {
                        SingleCommandInfo singleCommand = new SingleCommandInfo();
                        singleCommand.SetSingleCommand(pageModel.content[i]);
                        singleCommands.Add(singleCommand);
                    }
                    // Example: with totalPages 1 only page 0 is fetched, because 1 > 1 is false.
                    if (pageModel.totalPages > page + 1)
                    {
                        GetList(sessionID, terminalID, ++page, ref singleCommands);
                    }
                }
            }
        }
    }
}
