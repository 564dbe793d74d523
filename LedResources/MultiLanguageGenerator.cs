/*
 * Holds only a static template-creation flag and a private XmlDocument field.
 */
using System.Windows.Forms;
using System.Xml;
using LedModel.Const;
using System.Security.Cryptography;

namespace LedResources
{
    public class MultiLanguageGenerator
    {
        public static bool IsCreateTempalate { get; set; }
        XmlDocument xmldoc = new XmlDocument();
    }
}
