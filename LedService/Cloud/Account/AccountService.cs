/*
 * Turns AccountAPI's raw JSON replies into AccountInfo objects or simple results. Password, mobile
 * and two-factor logins all go through the private Login(ResponseEntityModel). That method returns
 * full account data on success, a partial two-factor AccountInfo when the server answers with
 * error code 1001, and null otherwise. LoginSecurityCode requests an SMS code and returns the
 * session id from its reply, which the sessionID parameter of the SMS-based logins can then carry.
 */
using LedService.Common;
using LedService.Models.Cloud.Account;
using LedService.Models.Foundation;
namespace LedService.Cloud.Account
{
    public class AccountService
    {
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <returns></returns>
        public AccountInfo Login(string username, string password)
        {
            AccountAPI api = new AccountAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.Login(username, password));
            return Login(response);
        }
        /// <summary>
        /// 手机号登录
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <param name="securityCode">安全验证码</param>
        /// <param name="sessionID">session</param>
        /// <returns></returns>
        public AccountInfo MobileLogin(string mobile, string securityCode, string sessionID)
        {
            AccountAPI api = new AccountAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.MobileLogin(mobile, securityCode, sessionID));
            return Login(response);
        }
        /// <summary>
        /// 登录短信验证码
        /// </summary>
        /// <param name="mobile">手机号</param>
        /// <returns></returns>
        public string LoginSecurityCode(string mobile)
        {
            // Stays null on any failure: an unparsable reply, success false, a missing entity, or
            // an entity that does not parse.
            string session = null;
            AccountAPI api = new AccountAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.LoginSecurityCode(mobile));
            if (response != null && response.success && response.entity != null)
            {
                SecurityCodeModel model = HttpTool.ParseJson<SecurityCodeModel>(response.entity.ToString());
                if (model != null)
                {
                    session = model.sessionId;
                }
            }
            return session;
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
        public AccountInfo TwoFactorAuthenticationLogin(string username, string password, string mobile, string securityCode, string sessionID)
        {
            AccountAPI api = new AccountAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.TwoFactorAuthenticationLogin(username, password, mobile, securityCode, sessionID));
            return Login(response);
        }
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sessionID">session</param>
        public bool Logout(string sessionID)
        {
            bool result = false;
            AccountAPI api = new AccountAPI();
            ResponseEntityModel response = HttpTool.ParseJson<ResponseEntityModel>(api.Logout(sessionID));
            // A null reply and an unsuccessful reply both give false; any server message is
            // dropped.
            if (response != null && response.success)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 解析登录返回结果
        /// </summary>
        /// <param name="response">response</param>
        /// <returns></returns>
        private AccountInfo Login(ResponseEntityModel response)
        {
            AccountInfo info = null;
            // A reply without an entity returns null whether it succeeded or carried error 1001.
            if (response != null && response.entity != null)
            {
                if (response.success)
                {
                    info = new AccountInfo();
                    info.SetAccount(HttpTool.ParseJson<LoginModel>(response.entity.ToString()));
                }
                else
                {
                    // Unboxing with (long) works only when errorCode holds a boxed long; any other
                    // boxed type throws InvalidCastException.
                    if (response.errorCode != null && (long)response.errorCode == 1001L)
                    {
                        info = new AccountInfo();
                        // Code 1001 is treated as the two-factor case. The entity is parsed as
                        // TwoFactorAuthenticationModel, and the returned AccountInfo has
                        // TwoFactorAuthenticationEnabled true and no session id.
                        info.SetAccount(HttpTool.ParseJson<TwoFactorAuthenticationModel>(response.entity.ToString()));
                    }
                }
            }
            return info;
        }
    }
}
