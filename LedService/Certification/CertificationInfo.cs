/*
 * Holds the result of an offline authorization: a token and a public key, plus a state and a way.
 * Marked Serializable so instances can be persisted with .NET serialization.
 */
using LedService.Models.Certification;
using LedService.Enum;
using System;

namespace LedService.Certification
{
    [Serializable]
    public class CertificationInfo
    {
        public CertificationInfo()
        {
            Token = string.Empty;
            PublicKey = string.Empty;
            // Defaults apply until other code changes them; SetCertification never touches State
            // or Way.
            State = LedService.Enum.CertificationState.Online;
            Way = LedService.Enum.CertificationWay.Mobile;
        }
        /// <summary>
        /// Token
        /// </summary>
        public string Token { get; set; }
        /// <summary>
        /// 公钥
        /// </summary>
        public string PublicKey { get; set; }
        /// <summary>
        /// 当前离线或在线
        /// </summary>
        public CertificationState State { get; set; }
        /// <summary>
        /// 认证方式
        /// </summary>
        public CertificationWay Way { get; set; }
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="model"></param>
        public void SetCertification(AuthorizedModel model)
        {
            // Overwrites only Token and PublicKey. A null model throws NullReferenceException.
            Token = model.token;
            PublicKey = model.publicKey;
        }
    }
}
