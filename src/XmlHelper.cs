/*
 * Reads typed values out of XmlNode trees, writes XML text by string building, and defines small
 * name/value classes for holding sections. The typed getters return the caller's default instead
 * of throwing when a value is missing or malformed, catching failures or checking each parse.
 * GetValueOrAttribute is their shared lookup, trying a child element before an attribute and
 * unescaping with UnescapeText, while the WrapElement overloads pass values through EscapeText and
 * format numbers with the invariant culture the getters parse with. SelectNode, SelectNodes and
 * GetStringList walk children by name without case instead of using XPath. NamedList finds
 * NamedValue items by name, and XmlSection nests AttributeList and SectionList into a tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;

    public sealed partial class XmlHelper
    {

        #region [ - Constructors - ]

        /// <summary>
        /// Carries no state; every method of the outer class is static.
        /// </summary>
        public XmlHelper()
        {
        }

        #endregion

        #region [ - Load - ]

        #region [ - Attribute - ]

        /// <summary>
        /// Scans attributes in order with a case-insensitive name comparison and returns the first
        /// match; a null node, or a node whose Attributes is null as on non-element nodes, throws
        /// inside the try and yields the default.
        /// </summary>
        public static string  GetAttributeValue(XmlNode node, string name, string defaultValue)
        {
            try
            {
                for(int index=0; index<node.Attributes.Count; ++index)
                {
                    if(0==string.Compare(node.Attributes[index].Name, name, true))
                    {
                        string value=node.Attributes[index].Value;
                        return value!=null ? value : string.Empty;
                    }
                }
            }
            catch
            {
            }

            return defaultValue;
        }

        #endregion

        #region [ - NodeText - ]

        /// <summary>
        /// Returns the inner text of the node found by SelectNode, or the default when the path
        /// does not match.
        /// </summary>
        public static string  GetElementText(XmlNode node, string path, string defaultValue)
        {
            try
            {
                XmlNode child=SelectNode(node, path);
                if(child!=null)
                {
                    string text=child.InnerText;
                    // A matched node with no text gives an empty string, not the default, so
                    // present-but-empty differs from missing.
                    return text!=null ? text : string.Empty;
                }
            }
            catch
            {
            }

            return defaultValue;
        }

        #endregion

        #region [ - Node - ]

        /// <summary>
        /// Walks the path one segment at a time, comparing child names without case. The separator
        /// is '/' if the path holds one, otherwise '\\', so the two styles cannot be mixed in one
        /// path. A segment with no matching child gives null, so "a/x/b" finds nothing when x is
        /// absent.
        /// </summary>
        public static XmlNode  SelectNode(XmlNode node, string path)
        {
            try
            {
                char separator='\\';
                if(path.IndexOf('/')>=0)
                {
                    separator='/';
                }
                // An empty path splits to one empty segment, which matches no child, so null is
                // returned.
                string[] parts=path.Split(separator);

                // For "a/b", the first child named a in any case is entered, then the first child
                // of that named b; later siblings with the same name are never tried.
                XmlNode current=node;
                for(int partIndex=0; partIndex<parts.Length; ++partIndex)
                {
                    XmlNode parent=current;
                    for(int childIndex=0; childIndex<current.ChildNodes.Count; ++childIndex)
                    {
                        if(0==string.Compare(current.ChildNodes[childIndex].Name, parts[partIndex], true))
                        {
                            current=current.ChildNodes[childIndex];
                            break;
                        }
                    }
                    // current changes only when the inner loop finds a match, so still equalling
                    // parent means this segment had no child of that name.
                    if(current==parent)
                    {
                        return null;
                    }
                }

                return current;
            }
            catch
            {
            }

            // Also reached when an exception is thrown, for example with a null node or path.
            return null;
        }

        #endregion

        #region [ - NodeSet - ]

        /// <summary>
        /// Walks every segment but the last like SelectNode and, at the last segment, collects
        /// every child whose name matches, ignoring case. An empty list is returned on no match, an
        /// unmatched segment before the last, or any exception, never null.
        /// </summary>
        public static List<XmlNode>  SelectNodes(XmlNode node, string path)
        {
            List<XmlNode> result=new List<XmlNode>();

            try
            {
                char separator='\\';
                if(path.IndexOf('/')>=0)
                {
                    separator='/';
                }
                string[] parts=path.Split(separator);

                XmlNode current=node;
                for(int partIndex=0; partIndex<parts.Length; ++partIndex)
                {
                    XmlNode parent=current;
                    for(int childIndex=0; childIndex<current.ChildNodes.Count; ++childIndex)
                    {
                        if(0==string.Compare(current.ChildNodes[childIndex].Name, parts[partIndex], true))
                        {
                            // Segments before the last follow the first match and stop scanning;
                            // the last segment does not break, so every matching sibling is
                            // collected. For "list/item" over three item children, all three are
                            // returned in document order.
                            if (partIndex != parts.Length - 1)
                            {
                                current = current.ChildNodes[childIndex];
                                break;
                            }

                            result.Add(current.ChildNodes[childIndex]);
                        }
                    }
                    // The last segment is exempt because finding nothing there simply leaves the
                    // list empty.
                    if(partIndex!=parts.Length-1 && current==parent)
                    {
                        return result;
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        #endregion

        #region [ - XmlEntity - ]

        public static string  EscapeText(string text)
        {
            // Null and empty input come back unchanged, so a null stays null.
            if(string.IsNullOrEmpty(text))
            {
                return text;
            }

            // The three replacements run in sequence, each on the output of the one before.
            string result=text;
            result=result.Replace(StringTable.amm(356903461), StringTable.amm(356903517));
            result=result.Replace(StringTable.amm(356903431), StringTable.amm(356903497));
            result=result.Replace(StringTable.amm(356903487), StringTable.amm(356903492));
            return result;
        }

        public static string  UnescapeText(string text)
        {
            if(string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Applies EscapeText's three pairs with source and replacement swapped, in the same
            // order.
            string result=text;
            result=result.Replace(StringTable.amm(356903517), StringTable.amm(356903461));
            result=result.Replace(StringTable.amm(356903497), StringTable.amm(356903431));
            result=result.Replace(StringTable.amm(356903492), StringTable.amm(356903487));
            return result;
        }

        #endregion

        #region [ - AttributeValue - ]

        public static string  GetValueOrAttribute(XmlNode node, string name, string defaultValue)
        {
            // SelectSingleNode reads name as an XPath expression, so this match is case-sensitive,
            // unlike SelectNode, and an element wins over an attribute of the same name.
            try
            {
                //Element
                XmlNode element=node.SelectSingleNode(name);
                if(element!=null)
                {
                    // InnerXml keeps any markup inside the element as text before unescaping,
                    // where InnerText would drop the tags.
                    return UnescapeText(element.InnerXml);
                }

                //Attribute
                XmlAttribute attribute=node.Attributes[name];
                // When node has no attributes collection the indexer above throws and the catch
                // returns the default.
                if(attribute!=null)
                {
                    return UnescapeText(attribute.Value);
                }
            }
            catch
            {
            }

            return defaultValue;
        }

        public static int  GetInt(XmlNode node, string name, int defaultValue)
        {
            // An empty string is the fallback so a missing value and an empty one both return
            // defaultValue.
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(text.Length<1)
            {
                return defaultValue;
            }

            int value=defaultValue;
            // NumberStyles.Number with the invariant culture accepts a sign, thousands separators
            // and a zero fraction: "1,234" gives 1234 and "12.0" gives 12, while "12.5" or a value
            // past the Int32 range fails and gives the default.
            if(!int.TryParse(text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out value))
            {
                return defaultValue;
            }

            return value;
        }

        public static long  GetLong(XmlNode node, string name, long defaultValue)
        {
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(text.Length<1)
            {
                return defaultValue;
            }

            long value=defaultValue;
            // Same rules as GetInt over the Int64 range.
            if(!long.TryParse(text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Exponents are allowed besides NumberStyles.Number, so a value written as "1E-05" by the
        /// double overload of WrapElement reads back as it was.
        /// </summary>
        public static double  GetDouble(XmlNode node, string name, double defaultValue)
        {
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(text.Length<1)
            {
                return defaultValue;
            }

            double value=defaultValue;
            if(!double.TryParse(text, NumberStyles.Number|NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out value))
            {
                return defaultValue;
            }

            return value;
        }

        public static bool  GetBool(XmlNode node, string name, bool defaultValue)
        {
            // A missing value is replaced by the same string WrapBool writes for defaultValue. The
            // result is true only when the text equals the first StringTable entry exactly or a
            // second one after lowercasing; any other text gives false whatever the default.
            string text=GetValueOrAttribute(node, name, defaultValue ? StringTable.amm(356903531) : StringTable.amm(356903539));
            return StringTable.amm(356903531)==text || StringTable.amm(356903523)==text.ToLower();
        }

        public static Color  GetColor(XmlNode node, string name, Color defaultValue)
        {
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(string.IsNullOrEmpty(text))
            {
                return defaultValue;
            }

            int argb=0;
            // An integer is tried first because WrapElement(Color) writes ToArgb; "-65536" is
            // 0xFFFF0000, opaque red.
            if(int.TryParse(text, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out argb))
            {
                return Color.FromArgb(argb);
            }

            try
            {
                // Other text goes to ColorTranslator.FromHtml, which takes forms such as "#FF8000"
                // or a known color name; if it throws, the default is returned.
                return ColorTranslator.FromHtml(text);
            }
            catch
            {
            }

            return defaultValue;
        }

        #endregion

        #region [ - PointF - ]

        public static PointF  GetPointF(XmlNode node, string name, PointF defaultValue)
        {
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(text.Length<1)
            {
                return defaultValue;
            }

            // The text must split on '|' into exactly two parts: "1.5|-2" gives (1.5, -2), while
            // "1|2|3" or "1.5" returns the default.
            string[] parts=text.Split('|');
            if(parts.Length!=2)
            {
                return defaultValue;
            }

            double x=defaultValue.X;
            // NumberStyles.Float allows exponents but not thousands separators; each part is
            // parsed as double and narrowed to float at the end.
            if(!double.TryParse(parts[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out x))
            {
                return defaultValue;
            }

            double y=defaultValue.Y;
            if(!double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out y))
            {
                return defaultValue;
            }

            return new PointF((float)x, (float)y);
        }

        #endregion

        #region [ - Size - ]

        public static Size  GetSize(XmlNode node, string name, Size defaultValue)
        {
            string text=GetValueOrAttribute(node, name, string.Empty);
            if(text.Length<1)
            {
                return defaultValue;
            }

            // Same two-part form as GetPointF but with integers, so "640|480" gives 640 by 480 and
            // "640.5|480" falls back to the default.
            string[] parts=text.Split('|');
            if(parts.Length!=2)
            {
                return defaultValue;
            }

            int width=0;
            if(!int.TryParse(parts[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out width))
            {
                return defaultValue;
            }

            int height=0;
            if(!int.TryParse(parts[1], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out height))
            {
                return defaultValue;
            }

            return new Size(width, height);
        }

        #endregion

        #region [ - Font - ]

        public static Font  GetFont(XmlNode node, string name, Font defaultValue)
        {
            try
            {
                XmlNode element=node.SelectSingleNode(name);
                if(element==null)
                {
                    return defaultValue;
                }

                // Each of the four attributes must be present; a missing one makes .Value throw
                // and the catch returns the default.
                string fontName=element.Attributes[StringTable.amm(356903582)].Value;
                string sizeText=element.Attributes[StringTable.amm(356903573)].Value;
                string styleText=element.Attributes[StringTable.amm(356903552)].Value;
                string unitText=element.Attributes[StringTable.amm(356903612)].Value;

                double size=0;
                if(!double.TryParse(sizeText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out size))
                {
                    return defaultValue;
                }

                // Style and unit are read as integers and cast to their enums, the form
                // WrapElement(Font) writes them in.
                int style=0;
                if(!int.TryParse(styleText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out style))
                {
                    return defaultValue;
                }

                int unit=0;
                if(!int.TryParse(unitText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out unit))
                {
                    return defaultValue;
                }

                // The Font constructor can still throw, for example on a size of zero, which also
                // falls back to the default; a successful call creates a new Font each time.
                return new Font(fontName, (float)size, (FontStyle)style, (GraphicsUnit)unit);
            }
            catch
            {
            }

            return defaultValue;
        }

        #endregion

        #region [ - StringCollection - ]

        public static List<string>  GetStringList(XmlNode node, string path, bool keepEmpty)
        {
            List<string> result=new List<string>();

            // A null or empty path reads the children of node itself.
            XmlNode parent=node;
            if(!string.IsNullOrEmpty(path))
            {
                parent=SelectNode(node, path);
            }

            if(parent!=null && parent.ChildNodes.Count>0)
            {
                for(int index=0; index<parent.ChildNodes.Count; ++index)
                {
                    try
                    {
                        // Each child's InnerText is unescaped, and an exception on one child skips
                        // only that child. For children "a", "" and "b", keepEmpty false gives [a,
                        // b] and true gives [a, "", b].
                        string text=UnescapeText(parent.ChildNodes[index].InnerText);
                        if(!string.IsNullOrEmpty(text))
                        {
                            result.Add(text);
                        }
                        else
                        {
                            if(keepEmpty)
                            {
                                result.Add(string.Empty);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return result;
        }

        #endregion

        #endregion

        #region [ - Write - ]

        #region [ - Open/Close - ]

        public static string  OpenTag(string name)
        {
            return StringTable.amm(356903431) + name + StringTable.amm(356903487);
        }

        public static string  OpenTagPart(string name, bool keepOpen)
        {
            // With keepOpen true the closing StringTable string is left off, so the tag text stays
            // unterminated for the caller to finish.
            return StringTable.amm(356903431)+name+(keepOpen ? string.Empty : StringTable.amm(356903487));
        }

        public static string  CloseTag(string name)
        {
            return StringTable.amm(356903595) + name + StringTable.amm(356903487);
        }

        public static string  CloseTagIf(string name, bool close)
        {
            // When close is false, only the StringTable string that also ends WrapElement(Font) is
            // returned instead of a closing tag.
            if(!close)
            {
                return StringTable.amm(356903479);
            }

            return StringTable.amm(356903595) + name + StringTable.amm(356903487);
        }

        #endregion

        #region [ - Attribute - ]

        public static string  WrapElement(string name, string value)
        {
            // Only the value is escaped; the name goes in as given. A null value passes through
            // EscapeText as null and concatenates as empty.
            return OpenTag(name)+EscapeText(value)+CloseTag(name);
        }

        public static string  WrapElement(string name, int value)
        {
            // Numeric overloads format with the invariant culture, matching the invariant parsing
            // in GetInt, GetLong and GetDouble.
            return WrapElement(name, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapElement(string name, long value)
        {
            return WrapElement(name, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapElement(string name, double value)
        {
            return WrapElement(name, value.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapBool(string name, bool value)
        {
            return WrapElement(name, value ? StringTable.amm(356903531) : StringTable.amm(356903539));
        }

        public static string  WrapElement(string name, Point value)
        {
            return WrapElement(name, value.X.ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903584)+value.Y.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapElement(string name, PointF value)
        {
            return WrapElement(name, value.X.ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903584)+value.Y.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapElement(string name, Size value)
        {
            return WrapElement(name, value.Width.ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903584)+value.Height.ToString(NumberFormatInfo.InvariantInfo));
        }

        public static string  WrapElement(string name, Color value)
        {
            // Colors are stored as their ARGB integer, which GetColor tries first.
            return WrapElement(name, value.ToArgb());
        }

        public static string  WrapElement(string name, Font value)
        {
            // Builds one element whose four values are each written between a StringTable prefix
            // and a shared StringTable suffix, from Name, Size, (int)Style and (int)Unit in that
            // order.
            string result=string.Empty;
            result+=StringTable.amm(356903431)+name;
            result+=StringTable.amm(356903640)+value.Name+StringTable.amm(356903626);
            result+=StringTable.amm(356903618)+value.Size.ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903626);
            result+=StringTable.amm(356903676)+((int)value.Style).ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903626);
            result+=StringTable.amm(356903663)+((int)value.Unit).ToString(NumberFormatInfo.InvariantInfo)+StringTable.amm(356903626);
            result+=StringTable.amm(356903479);
            return result;
        }

        #endregion

        #region [ - String - ]

        public static string  BuildText(string name, List<string> lines, bool keepEmpty)
        {
            StringBuilder builder=new StringBuilder();
            AppendLines(builder, name, lines, keepEmpty);
            return builder.ToString();
        }

        public static void  AppendLines(StringBuilder builder, string name, List<string> lines, bool keepEmpty)
        {
            // The wrapping element is written only for a non-empty name; otherwise the line
            // elements are appended bare.
            bool hasName=!string.IsNullOrEmpty(name);
            if(hasName)
            {
                builder.AppendLine(StringTable.amm(356903431) + name+StringTable.amm(356903487));
            }
            for(int index=0; index<lines.Count; ++index)
            {
                // Each non-empty line is escaped and written on its own line between two
                // StringTable strings; an empty or null line becomes a fixed StringTable string
                // when keepEmpty is set and is skipped otherwise. With lines "a", "" and "b" and
                // keepEmpty false, only two line entries are written.
                if(!string.IsNullOrEmpty(lines[index]))
                {
                    builder.AppendLine(StringTable.amm(356904217)+EscapeText(lines[index])+StringTable.amm(356904203));
                }
                else
                {
                    if(keepEmpty)
                    {
                        builder.AppendLine(StringTable.amm(356904250));
                    }
                }
            }
            if(hasName)
            {
                builder.AppendLine(StringTable.amm(356903595) + name+StringTable.amm(356903487));
            }
        }

        #endregion

        #endregion

        #region [ - Classes - ]

        #region [ - NameValueCollection - ]

        /// <summary>
        /// Holds one name/value pair in public fields that start as empty strings; both XmlSection
        /// and NamedAttribute derive from it.
        /// </summary>
        public abstract class NamedValue
        {

            #region [ - Properties - ]

            public string  Name = string.Empty;
            public string  Value = string.Empty;

            #endregion

            #region [ - Constructors - ]
            public NamedValue()
            {
            }

            public NamedValue(string name)
            {
                this.Name=name;
            }

            public NamedValue(string name, string value)
            {
                this.Name=name;
                this.Value=value;
            }

            #endregion

            #region [ - Methods - ]

            public override string ToString()
            {
                return Name+StringTable.amm(356903918)+Value;
            }

            #endregion
        }

        #endregion

        #region [ - NameValueCollection<T> - ]

        [System.Reflection.DefaultMember("Item")]
        public abstract class NamedList<T>
            : List<T>
        {

            #region [ - Constructors - ]

            protected NamedList()
                : base()
            {
            }

            #endregion

            #region [ - Methods - ]

            #region [ - Index - ]

            /// <summary>
            /// Linear scan returning the first match or -1; each element is cast to NamedValue to
            /// read its Name, which holds for both AttributeList and SectionList.
            /// </summary>
            public int  IndexOfName(string name, bool ignoreCase)
            {
                for(int index=0; index<Count; ++index)
                {
                    if(0==string.Compare((this[index] as NamedValue).Name, name, ignoreCase))
                    {
                        return index;
                    }
                }

                return -1;
            }

            public T  GetByName(string name)
            {
                // Case-sensitive, and an absent name yields index -1, which the List<T> indexer
                // rejects with ArgumentOutOfRangeException.
                return this[IndexOfName(name, false)];
            }

            #endregion

            #region [ - Get - ]

            public string  GetValueByName(string name, bool ignoreCase, string defaultValue)
            {
                // Returns defaultValue only for an absent name; a present entry gives its Value
                // even when that is empty.
                int index=IndexOfName(name, ignoreCase);
                if(index<0)
                {
                    return defaultValue;
                }

                return (this[index] as NamedValue).Value;
            }

            #endregion

            #endregion
        }

        #endregion

        #region [ - XmlNameValue - ]

        #region [ - XmlELement - ]

        public sealed partial class NamedAttribute
            : NamedValue
        {

            #region [ - Constructors - ]

            public NamedAttribute()
                : base()
            {
            }

            public NamedAttribute(string name)
                : base(name)
            {
            }

            public NamedAttribute(string name, string value)
                : base(name, value)
            {
            }

            public NamedAttribute(NamedAttribute other)
                : base(other.Name, other.Value)
            {
            }

            public NamedAttribute(XmlAttribute attribute)
            {
                // Name and Value already hold their empty-string initializers when ReadXml runs.
                ReadXml(attribute);
            }

            #endregion
        }

        #endregion

        #region [ - XmlElementList - ]

        public sealed class SectionList
            : NamedList<XmlSection>
        {

            #region [ - Constructors - ]

            public SectionList()
            {
            }

            #endregion

            #region [ - Methods - ]

            /// <summary>
            /// Finds the first section by name, ignoring case. Unlike GetByName, a missing name
            /// gives null rather than throwing.
            /// </summary>
            public XmlSection  Find(string name)
            {
                int index=IndexOfName(name, true);
                if(index<0)
                {
                    return null;
                }

                return this[index];
            }

            #endregion

        }

        #endregion

        #region [ - XmlAttributeList - ]

        public sealed class AttributeList
            : NamedList<NamedAttribute>
        {

            #region [ - Constructors - ]

            public AttributeList()
            {
            }

            #endregion

        }

        #endregion

        #region [ - XmlNameValue - ]

        [System.Reflection.DefaultMember("Item")]
        public partial class XmlSection
            : NamedValue
        {

            #region [ - Properties - ]

            /// <summary>
            /// Each section starts with its own empty lists, so sections built separately never
            /// share attributes or children.
            /// </summary>
            public AttributeList Attributes=new AttributeList();
            public SectionList Children=new SectionList();

            #endregion

            #region [ - Constructors - ]

            public XmlSection()
                : base()
            {
            }

            public XmlSection(string name)
                : base(name)
            {
            }

            public XmlSection(string name, string value)
                : base(name, value)
            {
            }

            public XmlSection(XmlNode node)
            {
                // Attributes and Children are created by their initializers before this body runs,
                // so they are non-null during ReadXml.
                ReadXml(node);
            }

            #endregion

            #region [ - Methods - ]

            #region [ - Operator - ]

            public static implicit operator string(XmlSection section)
            {
                // A null section converts to null, so a missing section from Find turns into a
                // null string instead of throwing.
                if(section==null)
                {
                    return null;
                }

                return section.Value;
            }

            #endregion

            #region [ - Conversion - ]

            public override string ToString()
            {
                // Name followed by attribute count, child count and value, each after its own
                // StringTable separator.
                return Name+StringTable.amm(356903454)+Attributes.Count.ToString()+StringTable.amm(356903446)+Children.Count.ToString()+StringTable.amm(356903438)+Value;
            }

            #endregion

            #endregion
        }

        #endregion

        #endregion

        #endregion
    }
