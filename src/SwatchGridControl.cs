/*
 * Draws palettes as items as wide as the client area, each a name line above a row of bordered
 * swatches. Item width is recomputed on every resize, while the height is fixed from GridMetrics.
 * Pens and brushes are built lazily in EnsureStyles and rebuilt in SetItems. GetSelectedSet caches
 * the first selected palette until ClearSelection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

public class SwatchGridControl : SwatchBase
{
	private ColorPalette selectedSet;
	private GridBrushes brushes = new GridBrushes();
	private GridMetrics metrics = new GridMetrics();

	public SwatchGridControl()
	{
		GetLayout().SetItemWidth(100);
		// Height is 2·2 padding + 2 spacing + 20 swatch + 18 text = 44 pixels.
		GetLayout().SetItemHeight(2 * metrics.outerPadding + metrics.itemSpacing + metrics.swatchSize + metrics.textHeight);
	}

	public ColorPalette GetSelectedSet()
	{
		// The palette is the Value of the first selected item; the result stays null while nothing
		// is selected.
		if (selectedSet == null && GetSelectedIndices().Count > 0)
		{
			selectedSet = (ColorPalette)GetItems()[GetSelectedIndices()[0]].Value;
		}
		return selectedSet;
	}

	protected override void OnResize(EventArgs e)
	{
		// The width is set before the base handler runs; e.g. client width 300 with margin 4 gives
		// items 292 wide.
		GetLayout().SetItemWidth(ClientSize.Width - GetLayout().GetItemMargin() * 2);
		base.OnResize(e);
	}

	protected override void OnStyleChanged()
	{
		base.OnStyleChanged();
		Invalidate();
	}

	protected override void EnsureStyles(Graphics g)
	{
		if (brushes.selectedPen == null)
		{
			CreateStyles();
		}
		base.EnsureStyles(g);
	}

	protected override void PaintItem(Graphics g, Rectangle bounds, int index)
	{
		SwatchItem item = items[index];
		ColorPalette palette = (ColorPalette)item.Value;

		if (item.IsSelected)
		{
			g.FillRectangle(brushes.selectedBrush, bounds);
			g.DrawRectangle(brushes.selectedPen, bounds);
		}
		else
		{
			g.FillRectangle(brushes.normalBrush, bounds);
		}
		// Hot and pressed outlines are drawn over the fill, and all three pens share one colour.
		if (index == hotIndex)
		{
			g.DrawRectangle(brushes.hotPen, bounds);
		}
		if (index == pressedIndex)
		{
			g.DrawRectangle(brushes.pressedPen, bounds);
		}

		bounds.Inflate(-metrics.outerPadding, -metrics.outerPadding);
		if (palette == null)
		{
			return;
		}

		string name = palette.GetPaletteName();
		if (!string.IsNullOrEmpty(name))
		{
			RectangleF textArea = new RectangleF(bounds.Left, bounds.Top, bounds.Width, metrics.textHeight);
			g.DrawString(name, Font, brushes.textBrush, textArea, brushes.textFormat);
		}

		// Swatches start under the text line and step 22 pixels. The loop stops before a swatch
		// would cross the right edge, e.g. 96 pixels of inner width fit four swatches, at 0, 22,
		// 44 and 66.
		int x = bounds.Left;
		int y = bounds.Top + metrics.textHeight + metrics.itemSpacing;
		for (int i = 0; i < palette.Count; i++)
		{
			if (x + metrics.swatchSize > bounds.Right)
			{
				return;
			}
			GraphicsHelper.DrawBorderedCell(g, x, y, metrics.swatchSize, metrics.swatchSize, palette[i].GetColor(), SystemColors.ButtonShadow, BackColor);
			x += metrics.itemSpacing + metrics.swatchSize;
		}
	}

	protected override void ClearSelection()
	{
		selectedSet = null;
		base.ClearSelection();
		Invalidate();
	}

	public override void SetItems(IEnumerable<SwatchItem> newItems, bool keepSelection, bool notify)
	{
		base.SetItems(newItems, keepSelection, notify);
		CreateStyles();
		Invalidate();
	}

	private void CreateStyles()
	{
		// Text sits bottom-left in its line, unwrapped and trimmed with an ellipsis; the flag is
		// OR-ed, so repeat calls change nothing.
		brushes.textFormat.Alignment = StringAlignment.Near;
		brushes.textFormat.LineAlignment = StringAlignment.Far;
		brushes.textFormat.FormatFlags |= StringFormatFlags.NoWrap;
		brushes.textFormat.Trimming = StringTrimming.EllipsisCharacter;
		// The previous set, if any, is released before it is replaced.
		brushes.selectedBrush?.Dispose();
		brushes.selectedPen?.Dispose();
		brushes.hotPen?.Dispose();
		brushes.pressedPen?.Dispose();
		brushes.normalBrush?.Dispose();
		brushes.textBrush?.Dispose();
		brushes.selectedBrush = new SolidBrush(ProfessionalColors.ButtonSelectedHighlight);
		brushes.selectedPen = new Pen(ProfessionalColors.ButtonSelectedHighlightBorder);
		brushes.hotPen = new Pen(ProfessionalColors.ButtonSelectedHighlightBorder);
		brushes.pressedPen = new Pen(ProfessionalColors.ButtonSelectedHighlightBorder);
		// These brushes take BackColor and ForeColor as they are now and follow later colour
		// changes only when CreateStyles runs again.
		brushes.normalBrush = new SolidBrush(BackColor);
		brushes.textBrush = new SolidBrush(ForeColor);
	}

	private sealed class GridBrushes
	{
		public Brush selectedBrush;
		public Brush normalBrush;
		public Brush textBrush;
		public Pen selectedPen;
		public Pen hotPen;
		public Pen pressedPen;
		public StringFormat textFormat = new StringFormat();
	}

	private sealed class GridMetrics
	{
		public int outerPadding = 2;
		public int itemSpacing = 2;
		public int textHeight = 18;
		public int swatchSize = 20;
	}
}
