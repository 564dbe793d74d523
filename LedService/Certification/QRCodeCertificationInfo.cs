/*
 * Carries the outcome of an online QR-code certification. CertificationService.QRCodeResult fills
 * it from the parsed entity through SetQRCodeCertification, which copies mobile, md5 and authCode
 * into the three properties. The constructor starts each one as an empty string.
 */
using LedService.Models.Certification;

namespace LedService.Certification
{
    public class QRCodeCertificationInfo
    {
        public QRCodeCertificationInfo()
        {
            Mobile = string.Empty;
            MD5 = string.Empty;
            AuthorizationCode = string.Empty;
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 验证码
        /// </summary>
        public string MD5 { get; set; }
        /// <summary>
        /// 授权码
        /// </summary>
        public string AuthorizationCode { get; set; }
        /// <summary>
        /// 设置（消费者URL编码认证）
        /// </summary>
        /// <param name="model"></param>
        public void SetQRCodeCertification(QRCodeResultModel model)
        {
            Mobile = model.mobile;
            MD5 = model.md5;
            AuthorizationCode = model.authCode;
        }
    }
}
