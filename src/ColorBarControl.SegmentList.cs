using System;

public sealed partial class ColorBarControl
{
    private sealed partial class SegmentList
    {
        /// <summary>
        /// Replaces the pieces with count equal pieces from start to stop degrees. Every ring
        /// passes octave 0, and it does not change the pieces.
        /// </summary>
        public void Create(double start, double stop, int octave, int count)
        {
            Clear();
            // With 0 to 360 and 12 pieces each piece is 30 degrees wide: 0-30, 30-60, ...
            double width = (stop - start) / count;
            for (int i = 0; i < count; i++)
            {
                WheelSegment segment = new WheelSegment();
                segment.StartAngle = start + (i * width);
                segment.EndAngle = segment.StartAngle + width;
                Add(segment);
            }
        }
    }
}
