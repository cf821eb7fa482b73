/*
 * Combines a toolbar with a panel that holds either a color wheel or a swatch palette, and keeps
 * the inherited base color in step with whichever is shown. The part menu picks the view:
 * restorePartItem shows the wheel without brightness, savePartItem shows it with brightness,
 * loadPartItem shows the palette. Wheel edits copy the wheel's base color into baseColor and
 * notify listeners, and choosing a palette set loads its points into the wheel and returns to the
 * wheel view. The save button writes the wheel's points to a preset file and puts them at the
 * front of the context's palette list, which the palette view reads. SetContext must be called
 * before saving, loading favorites or opening the palette, since those paths use the context.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public sealed class PaletteToolbar
    : NamedColorBase
{

    #region [ - Properties - ]

    ToolStrip toolStrip;
    ToolStripSeparator toolSeparator;
    ToolStripButton saveButton;
    ToolStripButton selectButton;
    ToolStripButton removeButton;
    ColorMenuStrip partMenu;
    ToolStripSeparator workingSeparator;
    ToolStripMenuItem restorePartItem;
    ToolStripMenuItem loadPartItem;
    ToolStripLabel workingLabel;
    BorderPanel partsHolder;
    ToolStripMenuItem savePartItem;

    ToolStripDropDownButton commandsButton;
    ToolStripMenuItem favColorsItem;
    ToolStripMenuItem favPartItem;
    ToolStripLabel partLabel;


    private EventHandler changed;
    private ColorContext context;
    private ColorWheel colorWheel;
    private SwatchPaletteControl swatchPalette;

    #endregion

    #region [ - Constructors - ]

    public PaletteToolbar()
    {
        InitializeComponent();
        colorWheel=new ColorWheel();
        colorWheel.TabStop=false;
        colorWheel.SetFocusOnClick(false);
        colorWheel.AddChanged(OnWheelChanged);
        swatchPalette=new SwatchPaletteControl();
        swatchPalette.TabStop=false;
        swatchPalette.AddSelectionChanged(OnPaletteSelected);

        partMenu.DropDownItemClicked+=OnPartMenuItemClicked;
        favColorsItem.Click+=OnResetClick;
        favPartItem.Click+=OnFavPartClick;
        saveButton.Click+=OnSaveClick;
        selectButton.Click+=OnSelectClick;
        removeButton.Click+=OnRemoveClick;

        // Starts in the wheel view without brightness, the same state restorePartItem selects.
        ShowWheel(false, true);
    }

    private void  InitializeComponent()
    {
        this.toolStrip = new System.Windows.Forms.ToolStrip();
        this.toolSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.partLabel = new System.Windows.Forms.ToolStripLabel();
        this.workingSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.workingLabel = new System.Windows.Forms.ToolStripLabel();
        this.partsHolder = new BorderPanel();
        this.partMenu = new ColorMenuStrip();
        this.restorePartItem = new System.Windows.Forms.ToolStripMenuItem();
        this.savePartItem = new System.Windows.Forms.ToolStripMenuItem();
        this.loadPartItem = new System.Windows.Forms.ToolStripMenuItem();
        this.commandsButton = new System.Windows.Forms.ToolStripDropDownButton();
        this.saveButton = new System.Windows.Forms.ToolStripButton();
        this.selectButton = new System.Windows.Forms.ToolStripButton();
        this.removeButton = new System.Windows.Forms.ToolStripButton();
        this.favColorsItem = new System.Windows.Forms.ToolStripMenuItem();
        this.favPartItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // toolStrip
        // 
        this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.partMenu,
            this.toolSeparator,
            this.partLabel,
            this.commandsButton,
            this.saveButton,
            this.workingSeparator,
            this.workingLabel,
            this.selectButton,
            this.removeButton});
        this.toolStrip.Location = new System.Drawing.Point(0, 0);
        this.toolStrip.Name = StringTable.amm(356905211);
        this.toolStrip.Size = new System.Drawing.Size(434, 25);
        this.toolStrip.TabIndex = 0;
        // 
        // toolSeparator
        // 
        this.toolSeparator.Name = StringTable.amm(356907257);
        this.toolSeparator.Size = new System.Drawing.Size(6, 25);
        // 
        // partLabel
        // 
        this.partLabel.Name = StringTable.amm(356907241);
        this.partLabel.Size = new System.Drawing.Size(43, 22);
        this.partLabel.Text = StringTable.amm(356907804);
        // 
        // workingSeparator
        // 
        this.workingSeparator.Name = StringTable.amm(356907790);
        this.workingSeparator.Size = new System.Drawing.Size(6, 25);
        // 
        // workingLabel
        // 
        this.workingLabel.Name = StringTable.amm(356907838);
        this.workingLabel.Size = new System.Drawing.Size(41, 22);
        this.workingLabel.Text = StringTable.amm(356907820);
        // 
        // partsHolder
        // 
        this.partsHolder.SetBorderStyle(System.Windows.Forms.Border3DStyle.Flat);
        this.partsHolder.Dock = System.Windows.Forms.DockStyle.Fill;
        this.partsHolder.Location = new System.Drawing.Point(0, 25);
        this.partsHolder.Name = StringTable.amm(356907865);
        this.partsHolder.Padding = new System.Windows.Forms.Padding(1);
        this.partsHolder.Size = new System.Drawing.Size(434, 291);
        this.partsHolder.TabIndex = 6;
        // 
        // partMenu
        // 
        this.partMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restorePartItem,
            this.savePartItem,
            this.loadPartItem});
        this.partMenu.Image = ImageResources.GetImageResource1();
        this.partMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.partMenu.Name = StringTable.amm(356907849);
        this.partMenu.SetCheckedItem(null);
        this.partMenu.Size = new System.Drawing.Size(69, 22);
        this.partMenu.Text = StringTable.amm(356905224);
        // 
        // restorePartItem
        // 
        this.restorePartItem.Name = StringTable.amm(356907897);
        this.restorePartItem.Size = new System.Drawing.Size(202, 22);
        this.restorePartItem.Text = StringTable.amm(356907932);
        // 
        // savePartItem
        // 
        this.savePartItem.Name = StringTable.amm(356907966);
        this.savePartItem.Size = new System.Drawing.Size(202, 22);
        this.savePartItem.Text = StringTable.amm(356907986);
        // 
        // loadPartItem
        // 
        this.loadPartItem.Name = StringTable.amm(356908029);
        this.loadPartItem.Size = new System.Drawing.Size(202, 22);
        this.loadPartItem.Text = StringTable.amm(356907551);
        // 
        // commandsButton
        // 
        this.commandsButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.favColorsItem,
            this.favPartItem});
        this.commandsButton.Image = ImageResources.GetImageResource9();
        this.commandsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.commandsButton.Name = StringTable.amm(356907521);
        this.commandsButton.Size = new System.Drawing.Size(29, 22);
        // 
        // saveButton
        // 
        this.saveButton.Image = ImageResources.GetImageResource12();
        this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.saveButton.Name = StringTable.amm(356907563);
        this.saveButton.Size = new System.Drawing.Size(23, 22);
        // 
        // selectButton
        // 
        this.selectButton.Image = ImageResources.GetImageResource10();
        this.selectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.selectButton.Name = StringTable.amm(356907602);
        this.selectButton.Size = new System.Drawing.Size(23, 22);
        // 
        // removeButton
        // 
        this.removeButton.Image = ImageResources.GetImageResource2();
        this.removeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.removeButton.Name = StringTable.amm(356907590);
        this.removeButton.Size = new System.Drawing.Size(23, 22);
        // 
        // favColorsItem
        // 
        this.favColorsItem.Name = StringTable.amm(356907625);
        this.favColorsItem.Size = new System.Drawing.Size(176, 22);
        this.favColorsItem.Text = StringTable.amm(356907668);
        // 
        // favPartItem
        // 
        this.favPartItem.Name = StringTable.amm(356907708);
        this.favPartItem.Size = new System.Drawing.Size(176, 22);
        this.favPartItem.Text = StringTable.amm(356907737);
        // 
        // PaletteToolbar
        // 
        this.Controls.Add(this.partsHolder);
        this.Controls.Add(this.toolStrip);
        this.Name = StringTable.amm(356907716);
        this.Size = new System.Drawing.Size(434, 316);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    #region [ - Events - ]

    /// <summary>
    /// Synchronized locks this instance, so adding and removing handlers on changed is serialized.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void  AddChangedHandler(EventHandler handler)
    {
        changed+=handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void  RemoveChangedHandler(EventHandler handler)
    {
        changed-=handler;
    }

    protected void  OnChanged()
    {
        // Raised only when a handler is attached, and always with null event args.
        if(changed!=null)
        {
            changed(this, null);
        }
    }

    #endregion

    #region [ - Accessors - ]

    #region [ - ConfigFile - ]

    public ColorContext  GetContext()
    {
        return context;
    }

    public void  SetContext(ColorContext value)
    {
        context=value;
    }

    #endregion

    #region [ - Part - ]

    /// <summary>
    /// Reports from whichever child is in the panel: the wheel's swatches or the palette's selected
    /// set, else null.
    /// </summary>
    public ColorPalette  GetActiveView()
    {
        if(partsHolder.Contains(colorWheel))
        {
            return colorWheel.GetSwatches();
        }

        if(partsHolder.Contains(swatchPalette))
        {
            return swatchPalette.GetSelectedSet();
        }

        return null;
    }

    #endregion

    #endregion

    #region [ - Overrides - ]

    protected override void  OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);

        toolStrip.BackColor=this.BackColor;
        // A new renderer is built from the color so the toolstrip's painted background follows the
        // control's BackColor.
        toolStrip.Renderer=new BackgroundToolStripRenderer(toolStrip.BackColor);
    }

    #endregion

    #region [ - Methods - ]

    #region [ - Key - ]

    /// <summary>
    /// Ctrl+Tab always moves the part menu to its next item and is consumed; other keys go to the
    /// wheel only while it is shown, and false tells the caller the key was not handled.
    /// </summary>
    public bool  TryHandleKey(Keys keyData)
    {
        if(keyData==(Keys.Control|Keys.Tab))
        {
            partMenu.SelectNext();
            return true;
        }
        else
        {
            if(partsHolder.Contains(colorWheel))
            {
                if (colorWheel.HandleKey(keyData))
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #endregion

    #region [ - Callbacks - ]

    private void  OnPartMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if(e.ClickedItem==restorePartItem)
        {
            ShowWheel(false, false);
        }
        else if(e.ClickedItem==savePartItem)
        {
            ShowWheel(true, false);
        }
        else if(e.ClickedItem==loadPartItem)
        {
            ShowPalette();
        }
    }

    private void  OnResetClick(object sender, EventArgs e)
    {
        colorWheel.ResetNodes();
    }

    private void  OnFavPartClick(object sender, EventArgs e)
    {
        colorWheel.SetColorPoints(context.GetFavoritePoints());
    }

    /// <summary>
    /// The dialog is disposed on each of the three exits: cancel, failed save and success.
    /// </summary>
    private void  OnSaveClick(object sender, EventArgs e)
    {
        #region [ - Overwrite - ]

        SaveFileDialog dialog=new SaveFileDialog();
        dialog.Title=StringTable.amm(356907747);
        dialog.Filter=StringTable.amm(356908307);
        if(!string.IsNullOrEmpty(context.GetLastDirectory()) && Directory.Exists(context.GetLastDirectory()))
        {
            dialog.InitialDirectory=context.GetLastDirectory();
        }
        if(dialog.ShowDialog()!=DialogResult.OK)
        {
            dialog.Dispose();
            return ;
        }
        #endregion

        // Named and saved through a separate result of Copy(), not the wheel's own point list.
        ColorPointList points=this.colorWheel.GetColorPoints().Copy();
        // The preset takes its name from the chosen file, so Warm.xml gives Warm.
        points.SetName(Path.GetFileNameWithoutExtension(dialog.FileName));

        #region[ - Save - ]
        PresetFile file=new PresetFile();
        if(!file.SaveSection(dialog.FileName, points))
        {
            //Failed
            string message=StringTable.amm(356908335) + dialog.FileName;
            string caption=StringTable.amm(356908411);
            MessageBox.Show(message, caption, MessageBoxButtons.OK);
            dialog.Dispose();
            return ;
        }
        #endregion

        // Inserted at index 0, so the newest saved preset comes right after the working set when
        // ShowPalette rebuilds the list; a failed save returns before this and leaves the list
        // unchanged.
        context.GetPaletteFiles().Insert(0, points);
        dialog.Dispose();

    }

    private void  OnSelectClick(object sender, EventArgs e)
    {
        colorWheel.AddNodeAtCursor(true);
    }

    private void  OnRemoveClick(object sender, EventArgs e)
    {
        colorWheel.RemoveSelectedNode();
    }

    private void  OnWheelChanged(object sender, EventArgs e)
    {
        // While the wheel is shown, its base color replaces baseColor before listeners are told.
        baseColor=colorWheel.GetBaseColor();
        NotifyColorChanged();
    }

    private void  OnPaletteSelected(object sender, EventArgs e)
    {
        ColorPointList points=swatchPalette.GetSelectedColorSet();
        if(points!=null)
        {
            // The wheel receives the result of Copy() rather than the palette's own list.
            colorWheel.SetColorPoints(points.Copy());
            partMenu.SetCheckedItem(restorePartItem);
            // The handler is called directly with restorePartItem, so the view switches to the
            // wheel without brightness exactly as a user click would.
            OnPartMenuItemClicked(this, new ToolStripItemClickedEventArgs(restorePartItem));
            NotifyColorChanged();
        }
    }

    #endregion

    #region [ - Methods - ]

    /// <summary>
    /// Only the visible child gets the new color now; the hidden one is updated when ShowWheel or
    /// ShowPalette next compares its color with baseColor.
    /// </summary>
    protected override void  OnBaseColorChanged(ColorItem color)
    {
        base.OnBaseColorChanged(color);

        if(partsHolder.Contains(colorWheel))
        {
            colorWheel.SetBaseColor(baseColor);
        }
        else if(partsHolder.Contains(swatchPalette))
        {
            swatchPalette.SetColor(baseColor);
        }
    }

    /// <summary>
    /// Rebuilds the panel only when the wheel is missing or force is set, but always applies
    /// showBrightness and shows the tools, so switching between the two wheel menu items keeps the
    /// layout.
    /// </summary>
    private void  ShowWheel(bool showBrightness, bool force)
    {
        bool isShown=partsHolder.Controls.Contains(colorWheel);
        if(!isShown || force)
        {
            partsHolder.SuspendLayout();

            // Sized to the client area before docking so the wheel starts at full size; layout is
            // suspended so the add and removals settle in one pass.
            colorWheel.Bounds=new Rectangle(0, 0, partsHolder.ClientSize.Width, partsHolder.ClientSize.Height);
            colorWheel.Dock=DockStyle.Fill;
            if(!isShown)
            {
                partsHolder.Controls.Add(colorWheel);
            }
            foreach(Control control in partsHolder.Controls)
            {
                if(control!=colorWheel)
                {
                    partsHolder.Controls.Remove(control);
                }
            }

            partsHolder.ResumeLayout();

            colorWheel.Focus();
            colorWheel.Select();
        }


        colorWheel.SetShowBrightness(showBrightness);


        // ARGB values are compared, so the wheel is re-set only when it was just placed, force is
        // set or the value differs; 0xFF336699 on both sides skips the call.
        if(!isShown || force || colorWheel.GetBaseColor().ToArgb()!=baseColor.ToArgb())
        {
            colorWheel.SetBaseColor(baseColor);
        }

        SetToolsVisible(true);
    }

    /// <summary>
    /// Mirrors ShowWheel for the palette, without a force option, and hides the wheel-only tools.
    /// </summary>
    private void  ShowPalette()
    {
        bool isShown=partsHolder.Controls.Contains(swatchPalette);
        if(!isShown)
        {
            partsHolder.SuspendLayout();

            swatchPalette.Bounds=new Rectangle(0, 0, partsHolder.ClientSize.Width, partsHolder.ClientSize.Height);
            swatchPalette.Dock=DockStyle.Fill;
            if(!isShown)
            {
                partsHolder.Controls.Add(swatchPalette);
            }
            foreach(Control control in partsHolder.Controls)
            {
                if(control!=swatchPalette)
                {
                    partsHolder.Controls.Remove(control);
                }
            }

            partsHolder.ResumeLayout();

            swatchPalette.Focus();
            swatchPalette.Select();
        }

        // Color sets are rebuilt when the palette is newly shown or its color differs from
        // baseColor: first a copy of the wheel's current points under a StringTable name, then
        // copies of the context's saved lists in order. After saving A and then B, the sets read
        // current, B, A.
        if(!isShown || swatchPalette.GetColor().ToArgb()!=baseColor.ToArgb())
        {
            ColorPointList current=colorWheel.GetColorPoints().Copy();
            current.SetName(StringTable.amm(356908407));

            swatchPalette.GetColorSets().Clear();
            swatchPalette.GetColorSets().Add(current);
            foreach(ColorPointList saved in context.GetPaletteFiles())
            {
                swatchPalette.GetColorSets().Add(saved.Copy());
            }

            swatchPalette.SetColor(baseColor);
        }

        SetToolsVisible(false);
    }

    /// <summary>
    /// partMenu is not in this chain, so it stays visible in both views and can always switch back.
    /// </summary>
    private void  SetToolsVisible(bool visible)
    {
        partLabel.Visible=commandsButton.Visible=saveButton.Visible=
        toolSeparator.Visible=workingSeparator.Visible=workingLabel.Visible=
        selectButton.Visible=removeButton.Visible=visible;
    }

    #endregion
}
