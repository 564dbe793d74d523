/*
 * Holds a user account as nine strings and converts it to and from a small XML fragment.
 * SetAccount fills every field from a cloud AccountInfo, while ToXml writes only UserName and
 * NickName, escaped through LedCommon. ParseXml reads those two back by unescaping them, so every
 * other field of a parsed account stays empty. Dispose sets all nine fields to null.
 */
using System.Text;
using System.Xml;

namespace LedModel.Foundation
{
    public class LedAccount
    {
        /// <summary>
        /// Every field starts as an empty string rather than null, and ParseXml keeps these empties
        /// for any element it does not read.
        /// </summary>
        public LedAccount()
        {
            this.UserName = string.Empty;
            this.NickName = string.Empty;
            this.Email = string.Empty;
            this.PhoneNumber = string.Empty;
            this.CompanyName = string.Empty;
            this.Address = string.Empty;
            this.CreateTime = string.Empty;
            this.UpdateTime = string.Empty;
            this.SessionID = string.Empty;
        }
        public string UserName { get; set; }
        public string NickName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string CreateTime { get; set; }
        public string UpdateTime { get; set; }
        public string SessionID { get; set; }
        /// <summary>
        /// Copies all nine fields one by one from the service object; a null account throws
        /// NullReferenceException before any field changes.
        /// </summary>
        public void SetAccount(LedService.Cloud.Account.AccountInfo account)
        {
            this.UserName = account.UserName;
            this.NickName = account.NickName;
            this.Email = account.Email;
            this.PhoneNumber = account.PhoneNumber;
            this.CompanyName = account.CompanyName;
            this.Address = account.Address;
            this.CreateTime = account.CreateTime;
            this.UpdateTime = account.UpdateTime;
            this.SessionID = account.SessionID;
        }
        /// <summary>
        /// Leaves all nine properties null, unlike a newly constructed instance, whose properties
        /// are empty strings.
        /// </summary>
        public void Dispose()
        {
            this.UserName = null;
            this.NickName = null;
            this.Email = null;
            this.PhoneNumber = null;
            this.CompanyName = null;
            this.Address = null;
            this.CreateTime = null;
            this.UpdateTime = null;
            this.SessionID = null;
        }
        /// <summary>
        /// Only UserName and NickName are written, each passed through LedCommon.CharacterEscape,
        /// inside an Account element with one child per line.
        /// </summary>
        public string ToXml()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("<Account>");
            s.AppendLine("<UserName>" + LedCommon.CharacterEscape(this.UserName) + "</UserName>");
            s.AppendLine("<NickName>" + LedCommon.CharacterEscape(this.NickName) + "</NickName>");
            s.AppendLine("</Account>");
            return s.ToString();
        }
        /// <summary>
        /// Walks the direct children of node by name: unknown names are skipped, a repeated name
        /// keeps its last value, and a node without children yields an account with all fields
        /// empty.
        /// </summary>
        public static LedAccount ParseXml(XmlNode node)
        {
            LedAccount account = new LedAccount();
            XmlNode child = node.FirstChild;
            if (child != null)
            {
                do
                {
                    string key = child.Name;
                    string value = child.InnerText;
                    switch (key)
                    {
                        case "UserName":
                            account.UserName = LedCommon.CharacterUnescape(value);
                            break;
                        case "NickName":
                            account.NickName = LedCommon.CharacterUnescape(value);
                            break;
                    }
                    child = child.NextSibling;
                } while (child != null);
            }

            return account;
        }
    }
}
