using System;
using System.Text;
using System.Xml;

public sealed partial class XmlHelper
{
    public partial class XmlSection
    {
        public virtual bool ReadXml(XmlNode node)
        {
            return false;
        }

        public virtual bool WriteXml(StringBuilder builder)
        {
            return false;
        }
    }
}
