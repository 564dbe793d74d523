/*
 * Holds the account state returned by AccountService, filled in one of two ways. SetAccount with a
 * LoginModel copies the full profile and session id and marks two-factor login as not needed.
 * SetAccount with a TwoFactorAuthenticationModel records only the username and mobile and sets
 * TwoFactorAuthenticationEnabled, which signals that TwoFactorAuthenticationLogin must follow.
 * Every string starts empty rather than null.
 */
using LedService.Common;

namespace LedService.Cloud.Account
{
    public class AccountInfo
    {
        public AccountInfo()
        {
            TwoFactorAuthenticationEnabled = false;
            UserName = string.Empty;
            NickName = string.Empty;
            Email = string.Empty;
            PhoneNumber = string.Empty;
            CompanyName = string.Empty;
            Address = string.Empty;
            CreateTime = string.Empty;
            UpdateTime = string.Empty;
            SessionID = string.Empty;
        }
        /// <summary>
        /// 是否需要两步登录
        /// </summary>
        public bool TwoFactorAuthenticationEnabled { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 公司名
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public string UpdateTime { get; set; }
        /// <summary>
        /// session
        /// </summary>
        public string SessionID { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetAccount(Models.Cloud.Account.LoginModel model)
        {
            // Set explicitly, so an instance that earlier received the two-factor model loses that
            // flag once a full login is copied in.
            this.TwoFactorAuthenticationEnabled = false;
            this.UserName = model.username;
            this.NickName = model.nickname;
            this.Email = model.email;
            this.PhoneNumber = model.phoneNumber;
            this.CompanyName = model.companyName;
            this.Address = model.address;
            this.CreateTime = model.createdAt;
            this.UpdateTime = model.updatedAt;
            this.SessionID = model.sessionId;
        }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetAccount(Models.Cloud.Account.TwoFactorAuthenticationModel model)
        {
            // Only the username and phone number are overwritten; every other field keeps its
            // value. On a fresh instance SessionID therefore stays empty for this intermediate
            // result.
            this.TwoFactorAuthenticationEnabled = true;
            this.UserName = model.username;
            this.PhoneNumber = model.mobile;
        }
    }
}
