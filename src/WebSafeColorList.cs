/*
 * Colour list filled once, in its constructor, from the palette's AddStandardColors entries, kept
 * in the palette's order rather than sorted.
 */
using System.Drawing;

public sealed class WebSafeColorList : ColorListBase
{
	public WebSafeColorList()
	{
		displayName = StringTable.GetString(356906903);
		isReadOnly = false;

		ColorPalette palette = new ColorPalette();
		palette.AddStandardColors();

		colorList.BeginUpdate();
		colorList.Items.Clear();
		foreach (ColorItem entry in palette)
		{
			colorList.Items.Add(new ColorListBox.ColorItem(entry.GetName(), entry));
		}
		colorList.EndUpdate();
	}
}
