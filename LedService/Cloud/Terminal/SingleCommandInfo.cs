/*
 * Holds one single command with its request and reply as bytes. SetSingleCommand decodes the
 * model's Base64 request and response strings with Convert.FromBase64String. Either array stays
 * null when the server gives no matching string.
 */
using LedService.Models.Cloud.Terminal;
using System;
namespace LedService.Cloud.Terminal
{
    public class SingleCommandInfo
    {
        public SingleCommandInfo()
        {
            ID = string.Empty;
            SendData = null;
            ReceiveData = null;
        }
        /// <summary>
        /// 单指令ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 单指令请求数据
        /// </summary>
        public byte[] SendData { get; set; }
        /// <summary>
        /// 单指令返回数据
        /// </summary>
        public byte[] ReceiveData { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetSingleCommand(SingleCommandModel model)
        {
            ID = model.id;
            // Null or empty strings are skipped. Invalid Base64 makes FromBase64String throw
            // FormatException, which is not caught here.
            if (!string.IsNullOrEmpty(model.request))
            {
                SendData = Convert.FromBase64String(model.request);
            }
            if (!string.IsNullOrEmpty(model.response))
            {
                ReceiveData = Convert.FromBase64String(model.response);
            }
        }
    }
}
