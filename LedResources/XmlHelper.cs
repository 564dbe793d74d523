/*
 * Static helpers, each of which loads an XML file, selects the first node that matches an XPath
 * and reads, adds, changes or removes data, then saves the file after any change. An empty
 * attribute name switches a helper from attribute handling to element text. Every error, including
 * a missing node, is swallowed: Read returns an empty string and the writers return silently.
 */
using System.Xml;

namespace LedResources
{
	public class XmlHelper
	{
		public XmlHelper()
		{
		}

		/// <summary>
		/// Example: node "/Root/Item" with attribute "" returns its text; with "id" it returns that
		/// attribute's value, and a missing attribute yields "".
		/// </summary>
		public static string Read(string path, string node, string attribute)
		{
			string text = "";
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(path);
				XmlNode xmlNode = xmlDocument.SelectSingleNode(node);
				text = ((attribute == "") ? xmlNode.InnerText : xmlNode.Attributes[attribute].Value);
			}
			catch
			{
			}
			return text;
		}

		/// <summary>
		/// With no element name, it only sets an attribute on the selected node; otherwise it
		/// appends a new child that holds value as text or as the given attribute.
		/// </summary>
		public static void Insert(string path, string node, string element, string attribute, string value)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(path);
				XmlNode xmlNode = xmlDocument.SelectSingleNode(node);
				if (element == "")
				{
					if (attribute != "")
					{
						((XmlElement)xmlNode).SetAttribute(attribute, value);
					}
				}
				else
				{
					XmlElement xmlElement = xmlDocument.CreateElement(element);
					if (attribute == "")
					{
						xmlElement.InnerText = value;
					}
					else
					{
						xmlElement.SetAttribute(attribute, value);
					}
					xmlNode.AppendChild(xmlElement);
				}
				xmlDocument.Save(path);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Overwrites the node's whole text, which replaces any child elements, or sets one
		/// attribute.
		/// </summary>
		public static void Update(string path, string node, string attribute, string value)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(path);
				XmlNode xmlNode = xmlDocument.SelectSingleNode(node);
				XmlElement xmlElement = (XmlElement)xmlNode;
				if (attribute == "")
				{
					xmlElement.InnerText = value;
				}
				else
				{
					xmlElement.SetAttribute(attribute, value);
				}
				xmlDocument.Save(path);
			}
			catch
			{
			}
		}

		/// <summary>
		/// An empty attribute removes the whole node with its subtree; otherwise only that
		/// attribute is removed.
		/// </summary>
		public static void Delete(string path, string node, string attribute)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(path);
				XmlNode xmlNode = xmlDocument.SelectSingleNode(node);
				XmlElement xmlElement = (XmlElement)xmlNode;
				if (attribute == "")
				{
					xmlNode.ParentNode.RemoveChild(xmlNode);
				}
				else
				{
					xmlElement.RemoveAttribute(attribute);
				}
				xmlDocument.Save(path);
			}
			catch
			{
			}
		}
	}
}
