using System;
using System.Drawing;

/// <summary>
/// A colour as whole-number hue (0 to 360 degrees), saturation and value (0 to 100 each), converted
/// with ColorConverter's HSV functions. Alpha is not held; ToColor gives an opaque colour.
/// </summary>
public class HsvColor
{
    public int Hue { get; set; }

    public int Saturation { get; set; }

    public int Value { get; set; }

    public HsvColor(int hue, int saturation, int value)
    {
        Hue = hue;
        Saturation = saturation;
        Value = value;
    }

    /// <summary>Takes the hue, saturation and value of the colour, each rounded to a whole number.</summary>
    public static HsvColor FromColor(Color color)
    {
        double hue, saturation, value;
        ColorConverter.RgbToHsv(color.R / 255.0, color.G / 255.0, color.B / 255.0, out hue, out saturation, out value);
        return new HsvColor((int)Math.Round(hue), (int)Math.Round(saturation * 100.0), (int)Math.Round(value * 100.0));
    }

    public Color ToColor()
    {
        return ColorConverter.HsvToColor(255, Hue, Saturation / 100.0, Value / 100.0);
    }
}
