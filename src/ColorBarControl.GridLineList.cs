using System;

public sealed partial class ColorBarControl
{
    private sealed partial class GridLineList
    {
        /// <summary>
        /// Replaces the lines with the count + 1 lines that bound count columns (or rows, which
        /// are made the same way), at fractions 0 to 1.
        /// </summary>
        public void CreateColumns(int count, bool isRows)
        {
            Clear();
            // With 3 columns the lines lie at 0, 1/3, 2/3 and 1.
            for (int i = 0; i <= count; i++)
            {
                GridLine line = new GridLine();
                line.Fraction = (double)i / count;
                Add(line);
            }
        }
    }
}
