using LedService.Cloud.Foundation;
using LedService.Const;
namespace LedService.Cloud.Account
{
    /// <summary>
    /// Raw calls to the cloud account endpoints. Each returns the response JSON string unparsed.
    /// </summary>
    public class AccountAPI
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public string Login(string username, string password)
        {
            // Username and password are sent as name/value pairs without a session.
            return CloudAPI.GetJsonByPost(CommonConst.Account_Login, new string[] { "username", username, "password", password });
        }
        /// <summary>
        /// 手机号登录
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="securityCode">短信验证码</param>
        /// <param name="sessionID">服务器session</param>
        /// <returns></returns>
        public string MobileLogin(string mobile, string securityCode, string sessionID)
        {
            // sessionID is the session returned when the login SMS code was requested. The body
            // names the pin field "mobilePin".
            return CloudAPI.GetJsonByPost(CommonConst.Account_MobileLogin, sessionID, new string[] { "mobile", mobile, "mobilePin", securityCode });
        }
        /// <summary>
        /// 登录短信验证码
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <returns></returns>
        public string LoginSecurityCode(string mobile)
        {
            // The mobile number goes into the URL path, not the body. There is no session and no
            // body pairs.
            return CloudAPI.GetJsonByPost(CommonConst.Account_LoginSecurityCode, null, new string[] { mobile }, null);
        }
        /// <summary>
        /// 两步登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="mobile">手机号</param>
        /// <param name="securityCode">短信验证码</param>
        /// <param name="sessionID">服务器session</param>
        /// <returns></returns>
        public string TwoFactorAuthenticationLogin(string username, string password, string mobile, string securityCode, string sessionID)
        {
            // Password and SMS pin are sent together in one request, using the session from the
            // SMS code step.
            return CloudAPI.GetJsonByPost(CommonConst.Account_TwoFactorAuthenticationLogin, sessionID, new string[] { "username", username, "password", password, "mobile", mobile, "mobilePin", securityCode });
        }
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sessionID">session</param>
        public string Logout(string sessionID)
        {
            // Sends no parameters, so the session alone identifies what is logged out.
            return CloudAPI.GetJsonByPost(CommonConst.Account_Logout, sessionID, null);
        }
    }
}
