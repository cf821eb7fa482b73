/*
 * Runs the application through a borderless 1x1 form placed far off screen and kept out of the
 * taskbar, so only the ColorContext's own view is seen. Loading initializes the context with the
 * executable path and shows its view; the context's saved event closes the form, and closing saves
 * the settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class HostForm
    : Form
{

    #region [ - Properties - ]

    private ColorContext context=new ColorContext();

    #endregion

    #region [ - Constructors - ]

    public HostForm()
        : base()
    {
        this.StartPosition=FormStartPosition.Manual;
        this.Location=new Point(-32000, -32000);
        this.FormBorderStyle=FormBorderStyle.None;
        this.ShowInTaskbar=false;
        this.Size=new Size(1, 1);

        context.AddSavedHandler(OnContextClosed);
    }

    #endregion

    #region [ - Overrides - ]

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        Visible=false;
        context.InitializeFolder(Application.ExecutablePath);
        context.ShowCurrentView();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);

        context.SaveSettings();
    }

    #endregion

    #region [ - Callbacks - ]

    private void  OnContextClosed(object sender, EventArgs e)
    {
        Close();
    }

    #endregion
}
