using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Edits one palette entry, its name and its colour; the colour is typed as text and read with
/// ColorConverter.TryParseColor. OK closes only when the colour text can be read as a colour, or is
/// still the text SetColor showed, which keeps the entry's colour.
/// </summary>
public class EntryEditDialog : Form
{
    private Label nameLabel;
    private TextBox nameBox;
    private Label colorLabel;
    private TextBox colorBox;
    private Button okButton;
    private Button cancelButton;
    /// <summary>
    /// The entry's colour and the text SetColor showed for it; that text may not read back as the colour.
    /// </summary>
    private Color shownColor;
    private string shownText;

    public EntryEditDialog()
    {
        this.nameLabel = new Label();
        this.nameBox = new TextBox();
        this.colorLabel = new Label();
        this.colorBox = new TextBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.nameLabel.AutoSize = true;
        this.nameLabel.Location = new Point(12, 15);
        this.nameLabel.Text = "Name:";
        this.nameBox.Location = new Point(60, 12);
        this.nameBox.Size = new Size(172, 20);
        this.nameBox.TabIndex = 0;
        this.colorLabel.AutoSize = true;
        this.colorLabel.Location = new Point(12, 41);
        this.colorLabel.Text = "Color:";
        this.colorBox.Location = new Point(60, 38);
        this.colorBox.Size = new Size(172, 20);
        this.colorBox.TabIndex = 1;
        this.okButton.Location = new Point(76, 70);
        this.okButton.Size = new Size(75, 23);
        this.okButton.TabIndex = 2;
        this.okButton.Text = "OK";
        this.okButton.Click += new EventHandler(this.OnOkClick);
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new Point(157, 70);
        this.cancelButton.Size = new Size(75, 23);
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = "Cancel";
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(244, 105);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.nameBox);
        this.Controls.Add(this.colorLabel);
        this.Controls.Add(this.colorBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
    }

    /// <summary>
    /// A new entry with the name and the colour as they stand in the dialog.
    /// </summary>
    public ColorItem GetColor()
    {
        Color color = this.shownColor;
        if (this.colorBox.Text != this.shownText)
        {
            ColorConverter.TryParseColor(this.colorBox.Text, out color);
        }
        return new ColorItem(this.nameBox.Text, color);
    }

    /// <summary>
    /// Fills the dialog from an entry; the entry itself is not changed.
    /// </summary>
    public void SetColor(ColorItem color)
    {
        this.nameBox.Text = color.GetName();
        this.shownColor = color.GetColor();
        this.shownText = ColorConverter.ToHexString(this.shownColor, true);
        this.colorBox.Text = this.shownText;
    }

    private void OnOkClick(object sender, EventArgs e)
    {
        Color color;
        if (this.colorBox.Text != this.shownText && (!ColorConverter.TryParseColor(this.colorBox.Text, out color) || color.IsEmpty))
        {
            this.colorBox.Focus();
            this.colorBox.SelectAll();
            return;
        }
        this.DialogResult = DialogResult.OK;
    }
}
