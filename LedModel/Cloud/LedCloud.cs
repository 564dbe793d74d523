/*
 * Holds a cloud login state and an account, and converts them to and from a Cloud XML element.
 * LoginState is written as the enum's integer value, and the account markup comes from LedAccount.
 */
using System.Xml;
using System.Text;

using LedModel.Enum;
using LedModel.Foundation;

namespace LedModel.Cloud
{
	/// <summary>
	/// LED云端
	/// </summary>
	public class LedCloud
	{
		public LedCloud()
		{
			LoginState = LedCloudLoginState.Logout;
			Account = new LedAccount();
		}

		#region 属性定义
		public LedCloudLoginState LoginState
		{
			get; 
			set;
		}

		public LedAccount Account
		{
			get;
			set;
		}
		#endregion

		public string ToXml()
		{
			StringBuilder xml = new StringBuilder();
			xml.AppendLine("<Cloud>");
			xml.AppendLine("<LoginState>" + (int)LoginState + "</LoginState>");
			xml.Append(Account.ToXml());
			xml.AppendLine("</Cloud>");
			return xml.ToString();
		}

		/// <summary>
		/// Reads only direct children and skips unknown elements. Missing elements keep the
		/// constructor defaults (Logout and a new account), and a non-numeric LoginState makes
		/// int.Parse throw.
		/// </summary>
		public static LedCloud ParseXml(XmlNode node)
		{
			LedCloud cloud = new LedCloud();
			XmlNode child = node.FirstChild;
			while (child != null)
			{
				string name = child.Name;
				string value = child.InnerText;
				switch (name)
				{
					case "LoginState":
						cloud.LoginState = (LedCloudLoginState)(int.Parse(value));
						break;
					case "Account":
						cloud.Account = LedAccount.ParseXml(child);
						break;
					default:
						break;
				}
				child = child.NextSibling;
			}
			return cloud;
		}
	}
}
