using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>The colour stops of a gradient, each a colour at a position on the gradient's own scale.</summary>
public class GradientStopList : List<GradientStopList.GradientStop>
{
    /// <summary>
    /// Gives the lowest and highest stop position. Returns false, leaving both as they were, when
    /// there is no stop.
    /// </summary>
    public bool GetMinMaxPos(ref double min, ref double max)
    {
        if (Count < 1)
        {
            return false;
        }
        min = this[0].Position;
        max = this[0].Position;
        foreach (GradientStop stop in this)
        {
            min = Math.Min(min, stop.Position);
            max = Math.Max(max, stop.Position);
        }
        return true;
    }

    /// <summary>One colour at one position.</summary>
    public class GradientStop
    {
        public Color Color { get; private set; }

        public double Position { get; private set; }

        public GradientStop(Color color, double position)
        {
            Color = color;
            Position = position;
        }
    }
}
