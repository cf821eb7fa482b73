/*
 * Holds an index and an origin and reads or writes them as XML the same way LayoutSettings does,
 * minus the extent.
 */
using System.Drawing;
using System.Text;

public sealed class PositionSettings
{
	private int index;

	private Point origin = Point.Empty;

	public PositionSettings()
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

	public bool LoadFields(XmlHelper.XmlSection section)
	{
		if (section == null)
		{
			return false;
		}
		index = ValueConverter.ParseInt(section.GetValue("DaH41Vw0fQZJbkLBRJ"), 0);
		origin = ValueConverter.ParsePoint(section.GetValue("FdGXIfQ1AtQ45MLuvA"), Point.Empty);
		return true;
	}

	/// <summary>
	/// An Empty origin is skipped, which matches the Point.Empty default LoadFields uses when no
	/// value parses. The index is always written.
	/// </summary>
	public bool WriteTo(StringBuilder builder)
	{
		builder.AppendLine(XmlHelper.WrapElement("DaH41Vw0fQZJbkLBRJ", index));
		if (!origin.IsEmpty)
		{
			builder.AppendLine(XmlHelper.WrapElement("FdGXIfQ1AtQ45MLuvA", origin));
		}
		return true;
	}
}
