/*
 * Wraps CertificationAPI for device certification. It can fetch an image code, send an SMS code,
 * authorize offline, build the offline or online URL, and fetch the QR-code result. Each method
 * creates a fresh CertificationAPI and parses the returned JSON with HttpTool.ParseJson. Failure
 * is reported as a null or false result plus a ref error value. The offline steps chain through
 * their arguments: the guid used for the image code goes into SendSMSVerificationCode, and the SMS
 * code then goes into Authorize.
 */
using LedService.Common;
using LedService.Models.Certification;
using LedService.Models.Foundation;
using System;
using System.Drawing;

namespace LedService.Certification
{
    public class CertificationService
    {
        /// <summary>
        /// 获取图片验证码（离线）
        /// </summary>
        /// <param name="guid">guid</param>
        public Image GetImageVerificationCode(string guid)
        {
            // Stays null when the API returns no stream.
            Image image = null;
            CertificationAPI api = new CertificationAPI();
            var stream = api.GetImageVerificationCode(guid);
            if (stream != null)
            {
                // GDI+ requires the source stream to stay open while the Image is in use, so the
                // stream is not disposed here.
                image = Image.FromStream(stream);
            }
            return image;
        }
        /// <summary>
        /// 获取认证URL（离线）
        /// </summary>
        /// <param name="appInfo">appInfo</param>
        /// <returns></returns>
        public string GetAuthorizeOfflineURL(string appInfo)
        {
            CertificationAPI api = new CertificationAPI();
            // DateTime.Now.Ticks written as a plain decimal string (an 18-digit number for current
            // dates) serves as the timestamp. Unlike the online variant, the caller never learns
            // this value.
            return api.GetAuthorizeOfflineURL(appInfo, DateTime.Now.Ticks.ToString("d"));
        }
        /// <summary>
        /// 获取认证URL（在线）
        /// </summary>
        /// <param name="appInfo">appInfo</param>
        /// <returns></returns>
        public string GetAuthorizeOnlineURL(string appInfo, string timestamp)
        {
            CertificationAPI api = new CertificationAPI();
            return api.GetAuthorizeOnlineURL(appInfo, timestamp);
        }
        /// <summary>
        /// 发送短信验证码（离线）
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="imageVerificationCode">图片验证码</param>
        /// <param name="guidForImageVerificationCode">图片验证码GUID</param>
        /// <returns></returns>
        public bool SendSMSVerificationCode(string mobile, string imageVerificationCode, string guidForImageVerificationCode, ref string error)
        {
            bool success = false;
            // Cleared first so the caller never sees a message left over from an earlier call.
            error = string.Empty;
            CertificationAPI api = new CertificationAPI();
            // The raw reply is parsed as a ResponseModel. If parsing yields null, the method
            // returns false with error still empty.
            ResponseModel model = HttpTool.ParseJson<ResponseModel>(api.SMSVerificationCode(mobile, imageVerificationCode, guidForImageVerificationCode));
            if (model != null)
            {
                if (model.success)
                {
                    success = true;
                }
                else
                {
                    // The server's message is handed back only when the reply parsed but success
                    // is false.
                    error = model.message;
                }
            }
            return success;
        }
        /// <summary>
        /// 认证（离线）
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="smsVerificationCode">短信验证码</param>
        public CertificationInfo Authorize(string mobile, string smsVerificationCode, string appInfo, ref string error)
        {
            CertificationInfo info = null;
            error = string.Empty;
            CertificationAPI api = new CertificationAPI();
            string response = api.Authorize(mobile, smsVerificationCode, appInfo);
            ResponseEntityModel model = HttpTool.ParseJson<ResponseEntityModel>(response);
            // Both conditions must hold before success is checked. So a reply with success false
            // and no entity falls into the final else and reports the raw response, not the
            // server's message.
            if (model != null && model.entity != null)
            {
                if (model.success)
                {
                    info = new CertificationInfo();
                    // The entity is turned back into text with ToString and parsed again as
                    // AuthorizedModel. If that parse yields null, SetCertification throws.
                    info.SetCertification(HttpTool.ParseJson<AuthorizedModel>(model.entity.ToString()));
                }
                else
                {
                    error = model.message;
                }
            }
            else
            {
                // The fixed Chinese prefix is followed by the raw response text.
                error = "解析失败，返回数据：" + response;
            }
            return info;
        }
        /// <summary>
        /// 消费者认证（在线）
        /// </summary>
        /// <param name="appInfo">终端appInfo</param>
        /// <param name="timestamp">时间戳</param>
        /// <returns></returns>
        public QRCodeCertificationInfo QRCodeResult(string appInfo, string timestamp, ref int error)
        {
            QRCodeCertificationInfo info = null;
            // 0 means no error. A successful reply without an entity therefore returns null info
            // with error 0, which is distinct from a failure.
            error = 0;
            try
            {
                CertificationAPI api = new CertificationAPI();
                string response = api.QRCodeResult(appInfo, timestamp);
                ResponseEntityModel model = HttpTool.ParseJson<ResponseEntityModel>(response);
                if (model != null)
                {
                    if (model.success)
                    {
                        if (model.entity != null)
                        {
                            info = new QRCodeCertificationInfo();
                            info.SetQRCodeCertification(HttpTool.ParseJson<QRCodeResultModel>(model.entity.ToString()));
                        }
                    }
                    else
                    {
                        // Without an errorCode, an unsuccessful reply also returns null info with
                        // error 0.
                        if (model.errorCode != null)//请求异常错误码
                        {
                            // The value goes through ToString and then int.Parse, so a JSON number
                            // such as 1001 becomes 1001. A value that is not an integer throws and
                            // is caught below.
                            error = int.Parse(model.errorCode.ToString());
                        }
                    }
                }
            }
            //请求异常（网络异常）
            catch
            {
                // Every exception ends here, whether from the request, JSON parsing or int.Parse,
                // and is reported as the sentinel int.MaxValue.
                error = int.MaxValue;
            }
            return info;
        }
    }
}
