using System;
using System.Drawing;
using System.Text;

/// <summary>
/// The general options of the settings file: the current colour, stored as an XML element in the
/// style of LayoutSettings; a missing or unreadable element loads back as black.
/// </summary>
public class OptionStore
{
    private ColorItem currentColor = new ColorItem(Color.Black);

    public OptionStore()
    {
    }

    public ColorItem GetCurrentColor()
    {
        return currentColor;
    }

    public void SetCurrentColor(ColorItem color)
    {
        currentColor = color;
    }

    /// <summary>Puts every option back to its default.</summary>
    public void Clear()
    {
        currentColor = new ColorItem(Color.Black);
    }

    /// <summary>Reads the options from the section; a null section gives false and changes nothing.</summary>
    public bool LoadFrom(XmlHelper.XmlSection section)
    {
        if (section == null)
        {
            return false;
        }
        currentColor = new ColorItem(ValueConverter.ParseColor(section.GetValue("CurrentColor"), Color.Black));
        return true;
    }

    /// <summary>Writes the options as elements that LoadFrom reads.</summary>
    public bool WriteTo(StringBuilder builder)
    {
        builder.AppendLine(XmlHelper.WrapElement("CurrentColor", currentColor.GetColor()));
        return true;
    }
}
