/*
 * Swatch grid whose items are palettes made from one colour: SetColor stores the colour and
 * rebuilds one item per colour set via CreatePalette, keeping the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

public sealed class SwatchPaletteControl : SwatchGridControl
{
	private Color color = (Color)new ColorItem();
	private List<ColorPointList> colorSets = new List<ColorPointList>();

	public SwatchPaletteControl()
	{
	}

	public Color GetColor()
	{
		return color;
	}

	public void SetColor(Color value)
	{
		UpdateItems(value);
	}

	public ColorPointList GetSelectedColorSet()
	{
		if (GetSelectedIndices().Count < 1)
		{
			return null;
		}
		// Item indices line up with colorSets because UpdateItems adds one item per set in list
		// order; SetColorSets alone does not rebuild the items.
		return colorSets[GetSelectedIndices()[0]];
	}

	public List<ColorPointList> GetColorSets()
	{
		return colorSets;
	}

	public void SetColorSets(List<ColorPointList> value)
	{
		colorSets = value;
	}

	private void UpdateItems(Color value)
	{
		color = value;
		List<SwatchItem> newItems = new List<SwatchItem>();
		foreach (ColorPointList set in colorSets)
		{
			newItems.Add(new SwatchItem(set.CreatePalette(value)));
		}
		base.SetItems(newItems, true, true);
	}
}
