/*
 * Colour list filled once, in its constructor, from the palette's AddSystemColors entries sorted
 * by colour, each item named after its entry.
 */
using System.Drawing;

public sealed class KnownColorList : ColorListBase
{
	public KnownColorList()
	{
		displayName = StringTable.GetString(356906915);
		isReadOnly = false;

		ColorPalette palette = new ColorPalette();
		palette.AddSystemColors();
		palette.SortByColor();

		colorList.BeginUpdate();
		colorList.Items.Clear();
		foreach (ColorItem entry in palette)
		{
			colorList.Items.Add(new ColorListBox.ColorItem(entry.GetName(), entry));
		}
		colorList.EndUpdate();
	}
}
