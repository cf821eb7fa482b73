using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// A named list of colour points, each held relative to a base colour: a hue offset in degrees and
/// saturation and lightness ratios. Point 0 is usually the base itself (0, 1, 1).
/// </summary>
public class ColorPointList
{
    private string name = string.Empty;
    private List<double[]> points = new List<double[]>();

    public ColorPointList()
    {
    }

    /// <summary>The stock point lists: the triad of three points 120 degrees apart.</summary>
    public static List<ColorPointList> GetStock()
    {
        ColorPointList triad = new ColorPointList();
        triad.AddPoint(0.0, 1.0, 1.0);
        triad.AddPoint(120.0, 1.0, 1.0);
        triad.AddPoint(240.0, 1.0, 1.0);

        List<ColorPointList> stock = new List<ColorPointList>();
        stock.Add(triad);
        return stock;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public int GetCount()
    {
        return points.Count;
    }

    public void Clear()
    {
        points.Clear();
    }

    /// <summary>Appends a point: hue offset in degrees, saturation ratio, lightness ratio.</summary>
    public void AddPoint(double hue, double saturation, double value)
    {
        points.Add(new double[] { hue, saturation, value });
    }

    /// <summary>Replaces the point at the index.</summary>
    public void SetPoint(int index, double hue, double saturation, double value)
    {
        points[index] = new double[] { hue, saturation, value };
    }

    public void GetPoint(int index, ref double hue, ref double saturation, ref double value)
    {
        hue = points[index][0];
        saturation = points[index][1];
        value = points[index][2];
    }

    public void RemovePoint(int index)
    {
        points.RemoveAt(index);
    }

    /// <summary>Returns a separate list with the same name and points.</summary>
    public ColorPointList Copy()
    {
        ColorPointList copy = new ColorPointList();
        copy.name = name;
        foreach (double[] point in points)
        {
            copy.AddPoint(point[0], point[1], point[2]);
        }
        return copy;
    }

    /// <summary>
    /// Appends one point per palette colour, relative to the first colour as the colour wheel
    /// stores its nodes: the hue difference and the saturation and lightness ratios.
    /// </summary>
    public void AddValues(ColorPalette palette)
    {
        if (palette.Count < 1)
        {
            return;
        }
        double baseHue, baseSat, baseVal;
        ColorConverter.ColorToHsl(palette[0], out baseHue, out baseSat, out baseVal);
        foreach (ColorItem item in palette)
        {
            double hue, sat, val;
            ColorConverter.ColorToHsl(item, out hue, out sat, out val);
            AddPoint(hue - baseHue, sat / Math.Max(0.001, baseSat), val / Math.Max(0.001, baseVal));
        }
    }

    /// <summary>
    /// Makes the colours of the points around the base colour, as the colour wheel does, in a
    /// palette named after this list.
    /// </summary>
    public ColorPalette CreatePalette(Color baseColor)
    {
        ColorPalette palette = new ColorPalette();
        palette.SetPaletteName(name);
        double baseHue, baseSat, baseVal;
        ColorConverter.ColorToHsl(baseColor, out baseHue, out baseSat, out baseVal);
        foreach (double[] point in points)
        {
            double hue = baseHue + point[0];
            while (hue > 360) hue -= 360;
            while (hue < 0) hue += 360;
            double sat = Math.Max(0.0, Math.Min(1.0, baseSat * point[1]));
            double val = Math.Max(0.0, Math.Min(1.0, baseVal * point[2]));
            palette.AddNamed(string.Empty, ColorConverter.HslToColor(baseColor.A, hue, sat, val));
        }
        return palette;
    }
}
