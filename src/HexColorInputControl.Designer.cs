using System;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class HexColorInputControl
{
    /// <summary>
    /// A caption, the text box and a hint below it, stacked in one column that fills the page.
    /// </summary>
    private void InitializeComponent()
    {
        this.tableLayoutPanel2 = new TableLayoutPanel();
        this.label1 = new Label();
        this.textBox1 = new TextBox();
        this.label2 = new Label();
        this.tableLayoutPanel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // tableLayoutPanel2
        // 
        this.tableLayoutPanel2.ColumnCount = 1;
        this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
        this.tableLayoutPanel2.Controls.Add(this.textBox1, 0, 1);
        this.tableLayoutPanel2.Controls.Add(this.label2, 0, 2);
        this.tableLayoutPanel2.Dock = DockStyle.Fill;
        this.tableLayoutPanel2.Location = new Point(0, 0);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        this.tableLayoutPanel2.RowCount = 3;
        this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tableLayoutPanel2.Size = new Size(212, 115);
        this.tableLayoutPanel2.TabIndex = 0;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new Point(3, 0);
        this.label1.Name = "label1";
        this.label1.Size = new Size(35, 13);
        this.label1.TabIndex = 0;
        // 
        // textBox1
        // 
        this.textBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.textBox1.Location = new Point(3, 16);
        this.textBox1.Name = "textBox1";
        this.textBox1.Size = new Size(206, 20);
        this.textBox1.TabIndex = 1;
        // 
        // label2
        // 
        this.label2.Dock = DockStyle.Fill;
        this.label2.Location = new Point(3, 39);
        this.label2.Name = "label2";
        this.label2.Size = new Size(206, 76);
        this.label2.TabIndex = 2;
        // 
        // HexColorInputControl
        // 
        this.Controls.Add(this.tableLayoutPanel2);
        this.Name = "HexColorInputControl";
        this.Size = new Size(212, 115);
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Text change: text that parses as a colour becomes the page's colour; other text, and an empty
    /// field, change nothing.
    /// </summary>
    private void OnTextBoxTextChanged(object sender, EventArgs e)
    {
        if (isUpdating)
        {
            return;
        }
        Color color;
        if (ColorConverter.TryParseColor(textBox1.Text, out color) && !color.IsEmpty)
        {
            baseColor = color;
            NotifyColorChanged();
        }
    }

    /// <summary>
    /// Shows the colour set by the dialog as text, without reading it back.
    /// </summary>
    protected override void OnBaseColorChanged(ColorItem color)
    {
        base.OnBaseColorChanged(color);
        isUpdating = true;
        textBox1.Text = ColorConverter.ToHexString(color, true);
        isUpdating = false;
    }

    /// <summary>
    /// Typed text can carry its own alpha (#AARRGGBB), so the dialog takes the parsed alpha.
    /// </summary>
    public override bool HasAlpha()
    {
        return true;
    }
}
