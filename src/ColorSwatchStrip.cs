using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Text box for colour text that shows a grey hint while it is empty and not focused, and raises
/// its commit handler on Enter and on leaving the field when the text differs from the one last shown.
/// </summary>
public class ColorSwatchStrip : TextBox
{
    private string hint = string.Empty;
    /// <summary>
    /// True while the text shown is the hint, not a value; no commit is raised for it.
    /// </summary>
    private bool showingHint;
    /// <summary>
    /// The text SetValueText last showed; it is not committed again, as it may not read back as the
    /// colour it shows.
    /// </summary>
    private string shownText = string.Empty;
    private EventHandler commitHandler;

    /// <summary>
    /// Sets the grey text shown while the field is empty and not focused.
    /// </summary>
    public void SetHint(string text)
    {
        this.hint = text;
        if (!this.Focused && (this.showingHint || this.Text.Length == 0))
        {
            this.ShowHint();
        }
    }

    /// <summary>
    /// Shows a value; an empty one brings back the hint unless the field is focused.
    /// </summary>
    public void SetValueText(string text)
    {
        this.shownText = text;
        if (text.Length == 0 && !this.Focused)
        {
            this.ShowHint();
            return;
        }
        this.showingHint = false;
        this.ForeColor = SystemColors.WindowText;
        this.Text = text;
    }

    /// <summary>
    /// Sets the handler raised, with this box as sender, when Enter is pressed or the field is left
    /// with a text other than the one last shown.
    /// </summary>
    public void SetCommitHandler(EventHandler handler)
    {
        this.commitHandler = handler;
    }

    protected override void OnEnter(EventArgs e)
    {
        if (this.showingHint)
        {
            this.showingHint = false;
            this.ForeColor = SystemColors.WindowText;
            this.Text = string.Empty;
        }
        base.OnEnter(e);
    }

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        this.Commit();
        if (this.Text.Length == 0)
        {
            this.ShowHint();
        }
    }

    /// <summary>
    /// Enter is taken here, before the views' own Enter handling sees it.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Enter)
        {
            this.Commit();
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    private void Commit()
    {
        if (!this.showingHint && this.Text != this.shownText && this.commitHandler != null)
        {
            this.commitHandler(this, EventArgs.Empty);
        }
    }

    private void ShowHint()
    {
        this.showingHint = true;
        this.ForeColor = SystemColors.GrayText;
        this.Text = this.hint;
    }
}
