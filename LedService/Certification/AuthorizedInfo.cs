/*
 * Holds a mobile number and an appInfo string as a plain data carrier. The constructor sets both
 * to empty strings, so neither starts as null.
 */
namespace LedService.Certification
{
    public class AuthorizedInfo
    {
        public AuthorizedInfo()
        {
            mobile = string.Empty;
            appInfo = string.Empty;
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// appInfo
        /// </summary>
        public string appInfo { get; set; }
    }
}
