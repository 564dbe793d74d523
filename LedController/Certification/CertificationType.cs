namespace LedController.Certification
{
    /// <summary>
    /// Selects how a user is verified: by QR code or SMS.
    /// </summary>
    public enum CertificationType
    {
        /// <summary>
        /// 二维码认证
        /// </summary>
        QRCode,

        /// <summary>
        /// 短信验证
        /// </summary>
        SMS
    }
}
