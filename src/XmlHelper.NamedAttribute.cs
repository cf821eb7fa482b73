using System;
using System.Xml;

public sealed partial class XmlHelper
{
    /// <summary>Reads the name and value from an XML attribute.</summary>
    public sealed partial class NamedAttribute
    {
        /// <summary>Takes the name and the value of the XML attribute.</summary>
        public void ReadXml(XmlAttribute attribute)
        {
            Name = attribute.Name;
            Value = attribute.Value;
        }
    }
}
