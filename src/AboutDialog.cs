/*
 * Builds a small fixed-size dialog that shows the product name and version taken from Application,
 * with one OK button that closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shows the program's name and version; OK closes it.
/// </summary>
public class AboutDialog : Form
{
    private Label nameLabel;
    private Button okButton;

    public AboutDialog()
    {
        this.nameLabel = new Label();
        this.okButton = new Button();
        this.nameLabel.AutoSize = true;
        this.nameLabel.Location = new Point(12, 15);
        this.nameLabel.Text = Application.ProductName + " " + Application.ProductVersion;
        // Clicking the button closes the dialog when it is shown with ShowDialog, which returns
        // OK.
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new Point(157, 45);
        this.okButton.Size = new Size(75, 23);
        this.okButton.Text = "OK";
        this.AcceptButton = this.okButton;
        // The same button is the cancel button, so Esc also closes the dialog, and the result is
        // still OK.
        this.CancelButton = this.okButton;
        this.ClientSize = new Size(244, 80);
        this.Controls.Add(this.nameLabel);
        this.Controls.Add(this.okButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = Application.ProductName;
    }
}
