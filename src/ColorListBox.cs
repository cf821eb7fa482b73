using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/// <summary><b>Control</b> useful for list roll-down display and selection</summary>
public sealed class ColorListBox : ListBox
{
  //
  //  String format needed when drawing strings with trailing blanks
  //
  private StringFormat mStrFormat = new StringFormat();

  public ColorListBox()
    : base()
  {
    // Owner drawing with a fixed item height is what routes every row through OnDrawItem.
    this.DrawMode = DrawMode.OwnerDrawFixed;
    this.ItemHeight = 16;
    this.SelectionMode = SelectionMode.One;
    this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    this.SetStyle(ControlStyles.ResizeRedraw, true);
    this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    this.mStrFormat.Alignment = StringAlignment.Near;
    this.mStrFormat.LineAlignment = StringAlignment.Center;
    // Trailing spaces are measured and wrapping is off so labels stay on one line with their
    // spacing kept.
    this.mStrFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
  }

  public ColorItem GetSelectedItem() { return (ColorItem)this.SelectedItem; }
  public void SetSelectedItem(ColorItem value) { this.SelectedItem = value; }

  protected override void OnDrawItem(DrawItemEventArgs e)
  {
    try
    {
      int i = e.Index;
      // An empty list is drawn with index -1, and that has no item to show.
      if (i < 0) return;
      ColorItem data = (ColorItem)this.Items[i];
      //
      bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
      if (isSelected)
        e.Graphics.FillRectangle(SystemBrushes.MenuHighlight, e.Bounds);
      else
        e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);

      this.DrawItemContents(e.Graphics, e.Bounds, data, isSelected);
    }
    catch
    {
      base.OnDrawItem(e);
    }
  }

  private void DrawItemContents(Graphics gr, Rectangle rct, ColorItem data, bool isSelected)
  {
    // current left
    int left = rct.Left;

    // shift left to allow barely some whitespace
    left += 1;

    // compute color swatch rectangle
    int margin = 2;
    int height = rct.Height - 2 * margin;
    // The swatch is 1.5 times as wide as it is tall; at the 16 pixel item height that is 12 high
    // and 18 wide.
    int width = (3 * height) / 2;
    Rectangle rctColor = new Rectangle(left, rct.Top + margin, width, height);

    // actually draw the color using a black border
    using (SolidBrush brush = new SolidBrush(data.Color))
    {
      gr.FillRectangle(brush, rctColor);
    }
    // Width and height are reduced by one because DrawRectangle covers one pixel more than its
    // size.
    gr.DrawRectangle(Pens.Black, rctColor.Left, rctColor.Top, rctColor.Width - 1, rctColor.Height - 1);

    // move beyond color swatch
    left += width + 2;

    // if text available draw text in highlight color if selected
    if ((data.Label != null) && (data.Label.Length > 0))
    {
      string text = data.Label;
      // Figure out actual area guaranteed to be available
      Rectangle rctText = new Rectangle(left, rct.Top, rct.Width - left, rct.Height);
      if (isSelected)
        gr.DrawString(text, this.Font, SystemBrushes.HighlightText, rctText, this.mStrFormat);
      else
        gr.DrawString(text, this.Font, SystemBrushes.WindowText, rctText, this.mStrFormat);
    }//if
  }   // DrawItemContents


  /// <summary>Our version of a list item</summary>
  public sealed class ColorItem
  {
    public Color Color = System.Drawing.Color.White;
    public string Label = string.Empty;

    public ColorItem()
    { }

    public ColorItem(string name, Color clr)
    {
      // Compose string so that it is easily readable, e.g. turn GreenYellow into 'Green Yellow'
      string text = string.Empty;
      // A space is put before each capital except the first, so "GreenYellow" becomes "Green
      // Yellow"; a run of capitals such as "RGB" becomes "R G B".
      foreach (char c in name)
      {
        if (char.IsUpper(c))
        {
          if (text.Length > 0)
            text += ' ';
        }//if
        text += c;
      }//foreach

      // Set text and color
      this.Label = text;
      this.Color = clr;
    }   //ColorItem

    public override string ToString()
    {
      if (Label != null)
        return Label;
      else
        return string.Empty;
    }   // ToString
  }   // End class
}   // End class ColorListBox
