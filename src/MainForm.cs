/*
 * Shows one colour view at a time in a content panel, chosen from five views through the View menu
 * or a matching toolbar button; both route to OnView_Click and then ShowView. Each view is created
 * on first use, given the shared ColorContext, filled and kept for later switches. SetDocument
 * must supply the context before LoadDocumentState restores the saved view, window position and
 * size. OnFormClosed writes these back and then closes the context. Copy and Paste move the
 * current colour through the clipboard as text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public sealed class MainForm : Form
{
    /// <summary>
    /// Supplies the current colour and the settings store; while it is null, loading and closing
    /// skip all settings work.
    /// </summary>
    private ColorContext manager;
    /// <summary>
    /// Built lazily in ShowView and kept while hidden, so switching back reuses the same instance.
    /// </summary>
    private ColorMixerControl viewLH;
    private ColorEntryControl viewRH;
    private ColorNavigatorControl viewMF;
    private ColorPickerControl viewColerPicker;
    private EditorForm viewSwatches;
    /// <summary>
    /// The menu item or toolbar button last used to pick a view; OnFormClosed stores its index.
    /// </summary>
    private ToolStripItem tsiSelectedView;
    private System.ComponentModel.IContainer components = null;
    private MenuStrip menuStripMain;
    private ToolStripMenuItem menuItemFile;
    private ToolStripMenuItem menuItemExit;
    private ToolStripMenuItem menuItemEdit;
    private ToolStripMenuItem menuItemCopy;
    private ToolStripMenuItem menuItemPaste;
    private ToolStripMenuItem menuItemSelectedView;
    private ToolStripMenuItem menuItemSwatches;
    private ToolStripMenuItem menuItemLH;
    private ToolStripMenuItem menuItemRH;
    private ToolStripMenuItem menuItemMF;
    private ToolStripMenuItem menuItemColorPicker;
    private ToolStripSeparator menuItemSeparator;
    private ToolStripMenuItem menuItemFavorites;
    private ToolStripMenuItem menuItemHelp;
    private ToolStripMenuItem menuItemAbout;
    private ToolStrip toolStripColorMaker;
    private StatusStrip toolStripStatusBar;
    private ToolbarToggleButton updateButtonSW;
    private ToolbarToggleButton updateButtonLH;
    private ToolbarToggleButton updateButtonRH;
    private ToolbarToggleButton updateButtonMF;
    private ToolbarToggleButton updateButtonCP;
    private Panel panelConentArea;

    public MainForm()
    {
        // must call initialize compenent first since its
        // the construction of the controls in the designer
        InitializeComponent();

        Icon = ImageResources.GetAppIcon();
        toolStripStatusBar.Visible = false;

        // Only the main toolbar gets the custom renderer; ToolStripManager.Renderer below is the
        // default used by strips that have no renderer of their own, such as the menu.
        toolStripColorMaker.Renderer = new CustomToolStripRenderer();

        menuItemExit.Click += OnExit_Click;
        menuItemCopy.Click += OnCopy_Click;
        menuItemPaste.Click += OnPaste_Click;
        menuItemLH.Click += OnView_Click;
        menuItemRH.Click += OnView_Click;
        menuItemMF.Click += OnView_Click;
        menuItemColorPicker.Click += OnView_Click;
        menuItemSwatches.Click += OnView_Click;
        menuItemFavorites.Click += OnFavorites_Click;
        menuItemAbout.Click += OnHelpAbout_Click;

        ToolStripManager.Renderer = new ToolStripProfessionalRenderer();
        ((ToolStripProfessionalRenderer)ToolStripManager.Renderer).RoundedEdges = false;

        // Toolbar buttons share the menu handler; ShowView treats a button and its menu item as
        // one choice.
        updateButtonLH.Click += OnView_Click;
        updateButtonRH.Click += OnView_Click;
        updateButtonMF.Click += OnView_Click;
        updateButtonCP.Click += OnView_Click;
        updateButtonSW.Click += OnView_Click;
    }

    public ColorContext GetDocument()
    {
        return manager;
    }

    public void SetDocument(ColorContext manager)
    {
        this.manager = manager;
    }

    public Color GetDocumentColor()
    {
        return manager.GetCurrentColor();
    }

    public void SetDocumentColor(Color c)
    {
        manager.SetCurrentColor(c);
    }

    public void LoadDocumentState()
    {
        // Without a context there are no stored settings, so the form keeps its designer layout
        // and shows no view.
        if (manager == null)
            return;

        // make sure the view selection is realized
        if (manager.Store.GetMainFormSettings().GetIndex() >= 0 &&
            manager.Store.GetMainFormSettings().GetIndex() < menuItemSelectedView.DropDownItems.Count)
        {
            // The stored view index indexes the View menu's drop-down items, so the separator and favourites
            // entries are also reachable by this index.
            tsiSelectedView = menuItemSelectedView.DropDownItems[manager.Store.GetMainFormSettings().GetIndex()];
        }

        // if we didn't find the view, just reset it to LH view
        if (tsiSelectedView == null)
            tsiSelectedView = menuItemLH;

        // An empty stored origin leaves placement to Windows; any other origin needs Manual, or
        // Location would be ignored when the form first shows.
        StartPosition = FormStartPosition.WindowsDefaultLocation;
        if (!manager.Store.GetMainFormSettings().GetOrigin().IsEmpty)
        {
            StartPosition = FormStartPosition.Manual;
            Location = manager.Store.GetMainFormSettings().GetOrigin();
        }

        if (!manager.Store.GetMainFormSettings().GetExtent().IsEmpty)
            Size = manager.Store.GetMainFormSettings().GetExtent();

        // remove the views since we only need to select the correct one
        panelConentArea.Controls.Clear();
        // Goes through the click handler so the selected item, check marks and panel content are
        // set as for a user click; the handler reads only the sender, so the null EventArgs is
        // harmless.
        OnView_Click(tsiSelectedView, null);

        // set update mode
        manager.Store.SetSelectedIndex(1);
    }

    public void Reset()
    {

    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // FormClosed is raised first; the saved values then come from the toolbar, menu and window
        // bounds as they stand at close.
        base.OnFormClosed(e);

        if (manager == null)
            return;

        // The toolbar is searched first, so a view picked by button saves the button's index.
        if (toolStripColorMaker.Items.Contains(tsiSelectedView))
        {
            // The toolbar lists the five views in the same order as the View menu, so a stored
            // button index restores the matching menu item: the swatches button, index 4, restores
            // menuItemSwatches.
            manager.Store.GetMainFormSettings().SetIndex(toolStripColorMaker.Items.IndexOf(tsiSelectedView));
        }
        else if (menuItemSelectedView.DropDownItems.Contains(tsiSelectedView))
        {
            manager.Store.GetMainFormSettings().SetIndex(menuItemSelectedView.DropDownItems.IndexOf(tsiSelectedView));
        }

        // Bounds are saved only for a normal window, so closing maximized or minimized keeps the
        // previously saved origin and extent.
        if (WindowState == FormWindowState.Normal)
        {
            manager.Store.GetMainFormSettings().SetOrigin(Location);
            manager.Store.GetMainFormSettings().SetExtent(Size);
        }

        manager.CloseContext();
    }

    #region Menu items

    private void OnExit_Click(object sender, EventArgs e)
    {
        Close();
    }

    #region Menu - Edit

    /// <summary>
    /// The current colour goes to the clipboard as text in the palette files' form, 0xAARRGGBB.
    /// </summary>
    private void OnCopy_Click(object sender, EventArgs e)
    {
        // Plain text alone: the forms SetText adds register a serialized-object format under Mono, and
        // Mono then fails to read a clipboard owner that answers that format with text, as xclip does.
        DataObject data = new DataObject();
        // With autoConvert false the data object carries only this text format.
        data.SetData(DataFormats.Text, false, ValueConverter.FormatColor(GetDocumentColor(), true));
        Clipboard.SetDataObject(data);
    }

    /// <summary>
    /// Clipboard text that reads as a colour becomes the current colour, and the shown view is filled
    /// again as when it is switched to; other text, an empty one or none changes nothing.
    /// </summary>
    private void OnPaste_Click(object sender, EventArgs e)
    {
        Color color;
        // TryParseColor decides what counts as a colour; an empty result is treated like a failed
        // parse.
        if (!ColorConverter.TryParseColor(Clipboard.GetText(), out color) || color.IsEmpty)
            return;

        SetDocumentColor(color);
        // ShowView clears the panel before adding a view, so this refills only the view that is
        // shown.
        foreach (PickerControlBase view in panelConentArea.Controls)
            view.Populate();
    }

    #endregion

    #region Menu - Selected View

    private void OnView_Click(object sender, EventArgs e)
    {
        if (sender == null || !(sender is ToolStripItem))
            return;

        tsiSelectedView = (ToolStripItem)sender;
        ShowView(sender);
    }

    private void OnHelpAbout_Click(object sender, EventArgs e)
    {
        new AboutDialog().ShowDialog();
    }

    private void ShowView(object sender)
    {
        // Each line gives a menu item and its toolbar button the same state, true only for the
        // pair the sender belongs to; a sender outside all five pairs clears every check and no
        // view is chosen below.
        updateButtonLH.Checked = menuItemLH.Checked = (sender == updateButtonLH || sender == menuItemLH);
        updateButtonRH.Checked = menuItemRH.Checked = (sender == updateButtonRH || sender == menuItemRH);
        updateButtonMF.Checked = menuItemMF.Checked = (sender == updateButtonMF || sender == menuItemMF);
        updateButtonCP.Checked = menuItemColorPicker.Checked = (sender == updateButtonCP || sender == menuItemColorPicker);
        updateButtonSW.Checked = menuItemSwatches.Checked = (sender == updateButtonSW || sender == menuItemSwatches);

        // invalidate the tool strip to refresh the UI and allow the above check
        // to take place in the renerer before we change the formatting
        toolStripColorMaker.Invalidate();
        // Processes pending messages so the toolbar repaints with the new checks before the view
        // is swapped.
        Application.DoEvents();

        // get the user control for the selected view
        PickerControlBase ucView = null;
        // Reading the menu items alone is enough, because the lines above keep each button equal
        // to its menu item.
        if (menuItemLH.Checked)
        {
            if (viewLH == null)
                viewLH = new ColorMixerControl();

            ucView = viewLH;
        }
        else if (menuItemRH.Checked)
        {
            if (viewRH == null)
                viewRH = new ColorEntryControl();

            ucView = viewRH;
        }
        else if (menuItemMF.Checked)
        {
            if (viewMF == null)
                viewMF = new ColorNavigatorControl();

            ucView = viewMF;
        }
        else if (menuItemColorPicker.Checked)
        {
            if (viewColerPicker == null)
                viewColerPicker = new ColorPickerControl();

            ucView = viewColerPicker;
        }
        else if (menuItemSwatches.Checked)
        {
            if (viewSwatches == null)
                viewSwatches = new EditorForm();

            ucView = viewSwatches;
        }

        // check to see if its not null and not already in our UI
        if (ucView != null && !panelConentArea.Controls.Contains(ucView))
        {
            // Reached only when the chosen view is not already in the panel, so picking the shown
            // view again neither refills nor resets it.
            panelConentArea.SuspendLayout();

            // clear the previous control
            panelConentArea.Controls.Clear();

            // The context goes in before Populate so the view fills from the current colour; Reset
            // and Focus follow once the view is in the panel and laid out.
            ucView.SetColorMaker(manager);
            ucView.Bounds = panelConentArea.ClientRectangle;
            ucView.Dock = DockStyle.Fill;
            ucView.Populate();
            panelConentArea.Controls.Add(ucView);

            panelConentArea.ResumeLayout();
            ucView.Reset();
            ucView.Focus();
        }
    }

    #endregion

    #region Menu - Favorites

    private void OnFavorites_Click(object sender, EventArgs e)
    {
        if (manager != null)
            manager.ShowEditorView();
    }

    #endregion

    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        // Views are cached while hidden, out of the control tree that disposes the shown one.
        if (disposing)
        {
            // All five cached views, whichever one is shown; views never created are still null
            // and are skipped.
            foreach (Control view in new Control[] { viewLH, viewRH, viewMF, viewColerPicker, viewSwatches })
            {
                if (view != null)
                    view.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout of the menus, toolbar, status strip and content panel; each toolbar button
    /// takes the same text string as its matching View menu item.
    /// </summary>
    private void InitializeComponent()
    {
        this.menuStripMain = new System.Windows.Forms.MenuStrip();
        this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemSelectedView = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemLH = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemRH = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemMF = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemColorPicker = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemSwatches = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.menuItemFavorites = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
        this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripColorMaker = new System.Windows.Forms.ToolStrip();
        this.updateButtonLH = new ToolbarToggleButton();
        this.updateButtonRH = new ToolbarToggleButton();
        this.updateButtonMF = new ToolbarToggleButton();
        this.updateButtonCP = new ToolbarToggleButton();
        this.updateButtonSW = new ToolbarToggleButton();
        this.toolStripStatusBar = new System.Windows.Forms.StatusStrip();
        this.panelConentArea = new System.Windows.Forms.Panel();
        this.menuStripMain.SuspendLayout();
        this.toolStripColorMaker.SuspendLayout();
        this.SuspendLayout();
        //
        // menuStripMain
        //
        this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemSelectedView,
            this.menuItemHelp});
        this.menuStripMain.Location = new System.Drawing.Point(0, 0);
        this.menuStripMain.Name = StringTable.amm(356906967);
        this.menuStripMain.Size = new System.Drawing.Size(564, 24);
        this.menuStripMain.TabIndex = 0;
        this.menuStripMain.Text = StringTable.amm(356906946);
        //
        // menuItemFile
        //
        this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemExit});
        this.menuItemFile.Name = StringTable.amm(356906995);
        this.menuItemFile.Size = new System.Drawing.Size(37, 20);
        this.menuItemFile.Text = StringTable.amm(356906978);
        //
        // menuItemExit
        //
        this.menuItemExit.Name = StringTable.amm(356906521);
        this.menuItemExit.Size = new System.Drawing.Size(92, 22);
        this.menuItemExit.Text = StringTable.amm(356906508);
        //
        // menuItemEdit
        //
        this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCopy,
            this.menuItemPaste});
        this.menuItemEdit.Name = StringTable.amm(356906555);
        this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
        this.menuItemEdit.Text = StringTable.amm(356906538);
        //
        // menuItemCopy
        //
        this.menuItemCopy.Image = ImageResources.GetCopyImage();
        this.menuItemCopy.Name = StringTable.amm(356906529);
        this.menuItemCopy.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C;
        this.menuItemCopy.Size = new System.Drawing.Size(144, 22);
        this.menuItemCopy.Text = StringTable.amm(356906580);
        //
        // menuItemPaste
        //
        this.menuItemPaste.Image = ImageResources.GetPasteImage();
        this.menuItemPaste.Name = StringTable.amm(356906563);
        this.menuItemPaste.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V;
        this.menuItemPaste.Size = new System.Drawing.Size(144, 22);
        this.menuItemPaste.Text = StringTable.amm(356906615);
        //
        // menuItemSelectedView
        //
        this.menuItemSelectedView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemLH,
            this.menuItemRH,
            this.menuItemMF,
            this.menuItemColorPicker,
            this.menuItemSwatches,
            this.menuItemSeparator,
            this.menuItemFavorites});
        this.menuItemSelectedView.Name = StringTable.amm(356906595);
        this.menuItemSelectedView.Size = new System.Drawing.Size(44, 20);
        this.menuItemSelectedView.Text = StringTable.amm(356906642);
        //
        // menuItemLH
        //
        this.menuItemLH.Name = StringTable.amm(356906633);
        this.menuItemLH.Size = new System.Drawing.Size(158, 22);
        this.menuItemLH.Text = StringTable.amm(356906679);
        //
        // menuItemRH
        //
        this.menuItemRH.Name = StringTable.amm(356906714);
        this.menuItemRH.Size = new System.Drawing.Size(158, 22);
        this.menuItemRH.Text = StringTable.amm(356906688);
        //
        // menuItemMF
        //
        this.menuItemMF.Name = StringTable.amm(356906743);
        this.menuItemMF.Size = new System.Drawing.Size(158, 22);
        this.menuItemMF.Text = StringTable.amm(356907283);
        //
        // menuItemColorPicker
        //
        this.menuItemColorPicker.Name = StringTable.amm(356907323);
        this.menuItemColorPicker.Size = new System.Drawing.Size(158, 22);
        this.menuItemColorPicker.Text = StringTable.amm(356907303);
        //
        // menuItemSwatches
        //
        this.menuItemSwatches.Name = StringTable.amm(356907336);
        this.menuItemSwatches.Size = new System.Drawing.Size(158, 22);
        this.menuItemSwatches.Text = StringTable.amm(356907381);
        //
        // menuItemSeparator
        //
        this.menuItemSeparator.Name = StringTable.amm(356907423);
        this.menuItemSeparator.Size = new System.Drawing.Size(155, 6);
        //
        // menuItemFavorites
        //
        this.menuItemFavorites.Name = StringTable.amm(356907394);
        this.menuItemFavorites.Size = new System.Drawing.Size(158, 22);
        this.menuItemFavorites.Text = StringTable.amm(356907444);
        //
        // menuItemHelp
        //
        this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAbout});
        this.menuItemHelp.Name = StringTable.amm(356907483);
        this.menuItemHelp.Size = new System.Drawing.Size(44, 20);
        this.menuItemHelp.Text = StringTable.amm(356907466);
        //
        // menuItemAbout
        //
        this.menuItemAbout.Name = StringTable.amm(356907457);
        this.menuItemAbout.Size = new System.Drawing.Size(116, 22);
        this.menuItemAbout.Text = StringTable.amm(356907509);
        //
        // toolStripColorMaker
        //
        this.toolStripColorMaker.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.toolStripColorMaker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateButtonLH,
            this.updateButtonRH,
            this.updateButtonMF,
            this.updateButtonCP,
            this.updateButtonSW});
        this.toolStripColorMaker.Location = new System.Drawing.Point(0, 24);
        this.toolStripColorMaker.Name = StringTable.amm(356905211);
        this.toolStripColorMaker.Padding = new System.Windows.Forms.Padding(3, 0, 1, 0);
        this.toolStripColorMaker.Size = new System.Drawing.Size(564, 25);
        this.toolStripColorMaker.TabIndex = 1;
        this.toolStripColorMaker.Text = StringTable.amm(356907492);
        //
        // updateButtonLH
        //
        this.updateButtonLH.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.updateButtonLH.Name = StringTable.amm(356907029);
        this.updateButtonLH.Size = new System.Drawing.Size(74, 22);
        this.updateButtonLH.Text = StringTable.amm(356906679);
        //
        // updateButtonRH
        //
        this.updateButtonRH.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.updateButtonRH.Name = StringTable.amm(356907056);
        this.updateButtonRH.Size = new System.Drawing.Size(75, 22);
        this.updateButtonRH.Text = StringTable.amm(356906688);
        //
        // updateButtonMF
        //
        this.updateButtonMF.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.updateButtonMF.Name = StringTable.amm(356907103);
        this.updateButtonMF.Size = new System.Drawing.Size(95, 22);
        this.updateButtonMF.Text = StringTable.amm(356907283);
        //
        // updateButtonCP
        //
        this.updateButtonCP.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.updateButtonCP.Name = StringTable.amm(356907128);
        this.updateButtonCP.Size = new System.Drawing.Size(81, 22);
        this.updateButtonCP.Text = StringTable.amm(356907303);
        //
        // updateButtonSW
        //
        this.updateButtonSW.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.updateButtonSW.Name = StringTable.amm(356907109);
        this.updateButtonSW.Size = new System.Drawing.Size(90, 22);
        this.updateButtonSW.Text = StringTable.amm(356907381);
        //
        // toolStripStatusBar
        //
        this.toolStripStatusBar.Location = new System.Drawing.Point(0, 380);
        this.toolStripStatusBar.Name = StringTable.amm(356907143);
        this.toolStripStatusBar.Size = new System.Drawing.Size(564, 22);
        this.toolStripStatusBar.TabIndex = 2;
        //
        // panelConentArea
        //
        this.panelConentArea.BackColor = System.Drawing.SystemColors.Window;
        this.panelConentArea.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelConentArea.Location = new System.Drawing.Point(0, 49);
        this.panelConentArea.Name = StringTable.amm(356907184);
        this.panelConentArea.Size = new System.Drawing.Size(564, 331);
        this.panelConentArea.TabIndex = 3;
        //
        // MainForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(564, 402);
        this.Controls.Add(this.panelConentArea);
        this.Controls.Add(this.toolStripStatusBar);
        this.Controls.Add(this.toolStripColorMaker);
        this.Controls.Add(this.menuStripMain);
        this.MainMenuStrip = this.menuStripMain;
        this.MinimumSize = new System.Drawing.Size(533, 430);
        this.Name = StringTable.amm(356907168);
        this.Text = StringTable.amm(356907221);
        this.menuStripMain.ResumeLayout(false);
        this.menuStripMain.PerformLayout();
        this.toolStripColorMaker.ResumeLayout(false);
        this.toolStripColorMaker.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
