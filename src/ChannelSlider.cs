using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Number box for one colour channel with a drop-down part holding a track bar: the track bar
/// follows the value, and dragging it sets the value. Alt+Down, F4 or a double-click on the text
/// opens the drop-down under the box.
/// </summary>
public class ChannelSlider : NumericUpDown
{
    private SliderDropDown dropDown;
    /// <summary>
    /// True while the track bar is being set from the value, so its change events are not taken
    /// back as user input.
    /// </summary>
    private bool syncing;

    public ChannelSlider()
    {
        this.dropDown = new SliderDropDown();
        this.dropDown.GetTrackBar().ValueChanged += new EventHandler(this.OnTrackBarValueChanged);
        this.dropDown.Closed += new ToolStripDropDownClosedEventHandler(this.OnDropDownClosed);
        foreach (Control control in this.Controls)
        {
            if (control is TextBox)
            {
                control.DoubleClick += new EventHandler(this.OnTextDoubleClick);
            }
        }
    }

    /// <summary>
    /// The drop-down part, for its size, orientation and track bar.
    /// </summary>
    public SliderDropDown GetDropDown()
    {
        return this.dropDown;
    }

    // Mono draws no digits in a right-aligned up-down box, so under Mono the text stays left-aligned.
    public new HorizontalAlignment TextAlign
    {
        get { return base.TextAlign; }
        set { base.TextAlign = Type.GetType("Mono.Runtime") != null ? HorizontalAlignment.Left : value; }
    }

    protected override void OnValueChanged(EventArgs e)
    {
        this.SyncTrackBar();
        base.OnValueChanged(e);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == (Keys.Alt | Keys.Down) || keyData == Keys.F4)
        {
            this.ShowDropDown();
            return true;
        }
        return base.ProcessCmdKey(ref msg, keyData);
    }

    private void OnTextDoubleClick(object sender, EventArgs e)
    {
        this.ShowDropDown();
    }

    private void ShowDropDown()
    {
        this.SyncTrackBar();
        this.dropDown.Show(this, new Point(0, this.Height));
        // Mono places the hosted track bar off the drop-down while showing it; it belongs at the
        // top left.
        this.dropDown.GetTrackBar().Location = Point.Empty;
        this.dropDown.GetTrackBar().Focus();
    }

    /// <summary>
    /// Gives the track bar this box's range and value; Minimum and Maximum may have changed since
    /// the last time.
    /// </summary>
    private void SyncTrackBar()
    {
        this.syncing = true;
        this.dropDown.GetTrackBar().SetRange((int)this.Minimum, (int)this.Maximum);
        this.dropDown.GetTrackBar().Value = (int)this.Value;
        this.syncing = false;
    }

    /// <summary>
    /// Mono leaves the focus on the hidden track bar; it goes back to this box's field.
    /// </summary>
    private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        this.Focus();
    }

    private void OnTrackBarValueChanged(object sender, EventArgs e)
    {
        if (!this.syncing)
        {
            this.Value = this.dropDown.GetTrackBar().Value;
        }
    }

    /// <summary>
    /// The drop-down part of a ChannelSlider: a drop-down that hosts one track bar.
    /// </summary>
    public class SliderDropDown : ToolStripDropDown
    {
        private TrackBar trackBar;
        private ToolStripControlHost host;

        public SliderDropDown()
        {
            this.trackBar = new TrackBar();
            this.trackBar.AutoSize = false;
            this.host = new ToolStripControlHost(this.trackBar);
            this.host.AutoSize = false;
            this.host.Margin = Padding.Empty;
            this.host.Padding = Padding.Empty;
            this.Padding = Padding.Empty;
            this.Items.Add(this.host);
        }

        public TrackBar GetTrackBar()
        {
            return this.trackBar;
        }

        /// <summary>
        /// Sizes the track bar to width by height and stands it upright when vertical is true.
        /// </summary>
        public void Configure(int width, int height, bool vertical)
        {
            this.trackBar.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
            this.trackBar.Size = new Size(width, height);
            this.host.Size = this.trackBar.Size;
        }
    }
}
