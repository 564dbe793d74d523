/*
 * Builds the raw requests sent to the certification server named by
 * CommonConst.CertificationServer. Two methods only format a URL string. The others pass a path
 * template, path values and alternating key/value pairs to HttpTool and return its stream or JSON
 * text unparsed. CertificationService wraps each of these six methods and does all parsing and
 * error reporting.
 */
using System.IO;
using LedService.Common;
using LedService.Const;
using LedService.Models.Certification;
using LedService.Models.Foundation;
namespace LedService.Certification
{
    public class CertificationAPI
    {
        /// <summary>
        /// 获取图片验证码（离线）
        /// </summary>
        /// <param name="guid">guid</param>
        public Stream GetImageVerificationCode(string guid)
        {
            // The guid fills the {0} placeholder of the path. The caller later sends the same guid
            // to SMSVerificationCode as randomForImageCode, together with the code the user reads
            // from this image.
            return HttpTool.GetResponseStream(CommonConst.CertificationServer, "/zenteto/api/1.0/imagecodes/{0}", null, new string[] { guid });
        }
        /// <summary>
        /// 获取认证URL（离线）
        /// </summary>
        /// <param name="appInfo">appInfo</param>
        /// <returns></returns>
        public string GetAuthorizeOfflineURL(string appInfo, string timestamp)
        {
            // No request is sent; the string is only formatted. For example, appInfo A and
            // timestamp 123 give server + path + "?appinfo=A&timestamp=123".
            return string.Format("{0}{1}?appinfo={2}&timestamp={3}", CommonConst.CertificationServer, "/zenteto/api/1.0/auths/offline", appInfo, timestamp);
        }
        /// <summary>
        /// 获取认证URL（在线）
        /// </summary>
        /// <param name="appInfo">appInfo</param>
        /// <returns></returns>
        public string GetAuthorizeOnlineURL(string appInfo, string timestamp)
        {
            // Same shape as the offline URL. Only the last path segment differs ("indirect"
            // instead of "offline"), and here the caller supplies the timestamp.
            return string.Format("{0}{1}?appinfo={2}&timestamp={3}", CommonConst.CertificationServer, "/zenteto/api/1.0/auths/indirect", appInfo, timestamp);
        }
        /// <summary>
        /// 发送短信验证码（离线）
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="imageVerificationCode">图片验证码</param>
        /// <param name="guidForImageVerificationCode">图片验证码GUID</param>
        /// <returns></returns>
        public string SMSVerificationCode(string mobile, string imageVerificationCode,string guidForImageVerificationCode)
        {
            // The mobile fills {0} of the path. The flat array holds alternating body keys and
            // values: imageCode with the typed code, then randomForImageCode with the image's
            // guid.
            return HttpTool.GetResponseJsonByPostJson(CommonConst.CertificationServer, "/zenteto/api/1.0/mobiles/{0}/pin", null, new string[] { mobile }, new string[] { "imageCode", imageVerificationCode, "randomForImageCode", guidForImageVerificationCode });
        }
        /// <summary>
        /// 认证（离线）
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="smsVerificationCode">短信验证码</param>
        /// <returns></returns>
        public string Authorize(string mobile, string smsVerificationCode,string appInfo)
        {
            // Path values are null, so mobile, pin and appInfo all travel as body key/value pairs.
            return HttpTool.GetResponseJsonByPostJson(CommonConst.CertificationServer, "/zenteto/api/1.0/auths/appinfo", null, null, new string[] { "mobile", mobile, "pin", smsVerificationCode, "appInfo", appInfo });
        }
        /// <summary>
        /// 消费者认证（在线）
        /// </summary>
        /// <param name="appInfo">终端appInfo</param>
        /// <param name="timestamp">时间戳</param>
        /// <returns></returns>
        public string QRCodeResult(string appInfo, string timestamp)
        {
            // Unlike the other calls, this one passes 60000 (1000 * 60) as the numeric argument
            // before the appinfo and timestamp query pairs.
            return HttpTool.GetResponseJsonByGet(CommonConst.CertificationServer, "/zenteto/api/1.0/auths/qrcoderesult", null, null, 1000 * 60, "appinfo", appInfo, "timestamp", timestamp);
        }
    }
}
