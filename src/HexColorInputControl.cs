/*
 * Text-box colour input whose display name and read-only flag are set before InitializeComponent.
 * Its labels come from the string table, and text edits go to OnTextBoxTextChanged.
 */
using System;
using System.Windows.Forms;

public sealed partial class HexColorInputControl : NamedColorBase
{
    private Label label1;
    private Label label2;
    private TableLayoutPanel tableLayoutPanel2;
    private TextBox textBox1;
    private bool isUpdating;

    public HexColorInputControl()
    {
        displayName = StringTable.GetString(356905246);
        isReadOnly = false;
        InitializeComponent();
        label1.Text = StringTable.GetString(356906030);
        label2.Text = StringTable.GetString(356906755);
        textBox1.TextChanged += new EventHandler(OnTextBoxTextChanged);
    }
}
