using System;
using System.IO;
using System.Text;
using System.Xml;

public sealed partial class XmlHelper
{
    /// <summary>
    /// An XML element held as its name, text value, attributes and child sections.
    /// </summary>
    public partial class XmlSection
    {
        /// <summary>
        /// Replaces the content of this section with the name, the text, the attributes and the
        /// child elements of the node. Returns false for a null node.
        /// </summary>
        public virtual bool ReadXml(XmlNode node)
        {
            if (node == null)
            {
                return false;
            }

            Name = node.Name;
            Value = string.Empty;
            Attributes.Clear();
            Children.Clear();
            if (node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    Attributes.Add(new NamedAttribute(attribute));
                }
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    Children.Add(new XmlSection(child));
                }
                else if (child.NodeType == XmlNodeType.Text || child.NodeType == XmlNodeType.CDATA)
                {
                    Value += child.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Appends this section as one element, with its attributes, its text and its child
        /// sections, on a line of its own. Returns false if the section cannot be written, for
        /// example because its name is not a valid element name.
        /// </summary>
        public virtual bool WriteXml(StringBuilder builder)
        {
            try
            {
                builder.AppendLine(CreateElement(new XmlDocument()).OuterXml);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Reads the XML file into this section. Returns false, and leaves the section as it was,
        /// when the file is missing or is not well-formed XML.
        /// </summary>
        public bool Load(string path)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(path);
                return ReadXml(document.DocumentElement);
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Writes this section to the file through WriteXml. Returns false when nothing could be
        /// written.
        /// </summary>
        public bool Save(string path)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                if (!WriteXml(builder))
                {
                    return false;
                }
                File.WriteAllText(path, builder.ToString());
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns the first child section with the name, or with recursive the first one found
        /// depth-first below this section, and the default when there is none.
        /// </summary>
        public XmlSection FindChild(string name, XmlSection defaultValue, bool ignoreCase, bool recursive)
        {
            int index = Children.IndexOfName(name, ignoreCase);
            if (index >= 0)
            {
                return Children[index];
            }
            if (recursive)
            {
                foreach (XmlSection child in Children)
                {
                    XmlSection section = child.FindChild(name, null, ignoreCase, true);
                    if (section != null)
                    {
                        return section;
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns the text of the first child section with the name, ignoring case, or null when
        /// there is none.
        /// </summary>
        public string GetValue(string name)
        {
            return Children.GetValueByName(name, true, null);
        }

        /// <summary>
        /// Makes this section a copy of the other one, attributes and child sections included. A
        /// null section leaves this one with its name and nothing else.
        /// </summary>
        public void CopyFrom(XmlSection other)
        {
            Value = string.Empty;
            Attributes.Clear();
            Children.Clear();
            if (other == null)
            {
                return;
            }

            Name = other.Name;
            Value = other.Value;
            foreach (NamedAttribute attribute in other.Attributes)
            {
                Attributes.Add(new NamedAttribute(attribute));
            }
            foreach (XmlSection child in other.Children)
            {
                XmlSection section = new XmlSection();
                section.CopyFrom(child);
                Children.Add(section);
            }
        }

        /// <summary>Builds the element that WriteXml writes, in the given document.</summary>
        private XmlElement CreateElement(XmlDocument document)
        {
            XmlElement element = document.CreateElement(Name);
            foreach (NamedAttribute attribute in Attributes)
            {
                element.SetAttribute(attribute.Name, attribute.Value);
            }
            if (!string.IsNullOrEmpty(Value))
            {
                element.AppendChild(document.CreateTextNode(Value));
            }
            foreach (XmlSection child in Children)
            {
                element.AppendChild(child.CreateElement(document));
            }
            return element;
        }
    }
}
