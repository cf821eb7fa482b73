/*
 * Colour list filled once, in its constructor, from the palette's AddKnownColors entries sorted by
 * colour, each item named after its entry.
 */
using System.Drawing;

public sealed class SystemColorList : ColorListBase
{
	public SystemColorList()
	{
		displayName = StringTable.GetString(356906939);
		isReadOnly = false;

		ColorPalette palette = new ColorPalette();
		palette.AddKnownColors();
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
