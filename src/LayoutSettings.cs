/*
 * Holds an index, an origin and an extent and moves them to and from XML. LoadFields reads three
 * keyed values from a section through ValueConverter, and WriteTo appends one wrapped element for
 * each value it stores to a StringBuilder.
 */
using System.Drawing;
using System.Text;

public sealed class LayoutSettings
{
	private int index;

	private Point origin = Point.Empty;

	private Size extent = Size.Empty;

	public LayoutSettings()
	{
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public Point GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(Point value)
	{
		origin = value;
	}

	public Size GetExtent()
	{
		return extent;
	}

	public void SetExtent(Size value)
	{
		extent = value;
	}

	/// <summary>
	/// Returns false only for a null section, and then leaves the fields untouched. An empty or
	/// unparsable value resets its field to 0 or Empty.
	/// </summary>
	public bool LoadFields(XmlHelper.XmlSection section)
	{
		if (section == null)
		{
			return false;
		}
		index = ValueConverter.ParseInt(section.GetValue("DaH41Vw0fQZJbkLBRJ"), 0);
		origin = ValueConverter.ParsePoint(section.GetValue("FdGXIfQ1AtQ45MLuvA"), Point.Empty);
		extent = ValueConverter.ParseSize(section.GetValue("FfLamDCk4HQ71VUDao4"), Size.Empty);
		return true;
	}

	public bool WriteTo(StringBuilder builder)
	{
		builder.AppendLine(XmlHelper.WrapElement("DaH41Vw0fQZJbkLBRJ", index));
		if (!origin.IsEmpty)
		{
			builder.AppendLine(XmlHelper.WrapElement("FdGXIfQ1AtQ45MLuvA", origin));
		}
		// A zero extent is skipped, which matches the Size.Empty default that LoadFields falls
		// back to.
		if (!extent.IsEmpty)
		{
			builder.AppendLine(XmlHelper.WrapElement("FfLamDCk4HQ71VUDao4", extent));
		}
		return true;
	}
}
