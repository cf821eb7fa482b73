/*
 * A palette editor control that lets the user build a list of color presets held in colorSource's
 * palette. Toolbar buttons, the Load drop-down, double-clicks and dialog keys all route into the
 * Action* handlers. Each handler changes the palette and then calls listViewColors.RebuildItems so
 * the grid shows the result. The View drop-down changes the grid's layout: item width, item
 * margin, style string, image size and scroll offset. The silly-list view also sets
 * editViewSillyList, so that later resizes recompute full-width rows. Load and save go through
 * ColorNameSearcher, with file dialogs opened in colorSource's last directory when that directory
 * exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

public sealed class EditorForm : PickerControlBase
{
    private IContainer containerMain;
    private BorderPanel collapsiblePanel_Bottom;
    private ToolStrip toolStrip;
    private ToolStripButton toolStripButton_File_Save;
    private ToolStripSeparator toolStripSeparator_5;
    private ToolStripButton toolStripButton_Delete;
    private ToolStripButton toolStripButton_File_Clear;
    private ToolStripButton toolStripButton_Edit;
    private ToolStripLabel toolStripLabel_File;
    private ToolStripLabel toolStripLabel_Edit;
    private ToolStripButton toolStripButton_Add;
    private ToolStripButton toolStripButton_Down;
    private ToolStripButton toolStripButton_Up;
    private ToolStripButton toolStripButton_File_Load;
    private EntryGrid listViewColors;
    private ToolStripSeparator toolStripSeparator_10;
    private ToolStripSeparator toolStripSeparator_2;
    private ColorMenuStrip toolStripDropDownButton_File_Load;
    private ToolStripMenuItem toolStripMenuItem_File_Load_Replace;
    private ToolStripMenuItem toolStripMenuItem_File_Load_Append;
    private ColorMenuStrip toolStripDropDownButton_View;
    private ToolStripMenuItem toolStripMenuItem_View_List;
    private ToolStripMenuItem toolStripMenuItem_View_TileSmall;
    private ToolStripMenuItem toolStripMenuItem_View_TileLarge;
    private ToolStripMenuItem toolStripMenuItem_View_GrayedLarge;
    private ToolStripMenuItem toolStripMenuItem_View_SpaceGrayLarge;
    private ToolStripMenuItem toolStripMenuItem_View_SillyList;
    private ToolStripMenuItem toolStripMenuItem_View_ContentLarge;
    /// <summary>
    /// Set to true only by the silly-list view item and to false by every other view item.
    /// RefreshListView reads it to decide whether a resize should recompute the row layout.
    /// </summary>
    private bool editViewSillyList;

    public EditorForm()
        : base()
    {
        InitializeComponent();

        #region Hook up

        // Resizing only has an effect in silly-list mode; every other view keeps the fixed item
        // width set when it was chosen.
        listViewColors.Resize += delegate { RefreshListView(); return; };
        listViewColors.MouseDoubleClick += delegate(object sender, MouseEventArgs e) { listViewColors_MouseDoubleClick(sender, e); return; };

        toolStripButton_File_Clear.Click += delegate(object sender, EventArgs e) { ActionClear(sender, e); return; };
        toolStripButton_File_Load.Click += delegate(object sender, EventArgs e) { toolStripButton_File_Load_Click(sender, e); return; };
        toolStripButton_File_Save.Click += delegate(object sender, EventArgs e) { ActionSave(sender, e); return; };
        toolStripButton_Add.Click += delegate(object sender, EventArgs e) { ActionAdd(sender, e); return; };
        toolStripButton_Delete.Click += delegate(object sender, EventArgs e) { ActionDelete(sender, e); return; };
        toolStripButton_Edit.Click += delegate(object sender, EventArgs e) { ActionEdit(sender, e); return; };
        toolStripButton_Up.Click += delegate(object sender, EventArgs e) { ActionMoveUp(sender, e); return; };
        toolStripButton_Down.Click += delegate(object sender, EventArgs e) { ActionMoveDown(sender, e); return; };
        toolStripDropDownButton_View.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolStripDropDownButton_View_DropDownItemClicked);
        // Runs the view handler directly with the silly-list item, so the control starts in that
        // view. This replaces the "content" style and image size 2 that InitializeComponent set.
        // It must stay after InitializeComponent, because the menu items and grid are created
        // there.
        toolStripDropDownButton_View_DropDownItemClicked(this, new ToolStripItemClickedEventArgs(this.toolStripMenuItem_View_SillyList));
        toolStripDropDownButton_File_Load.DropDownItemClicked += new ToolStripItemClickedEventHandler(toolStripDropDownButton_File_Load_DropDownItemClicked);
        #endregion
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (containerMain != null))
        {
            containerMain.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the toolbar and the grid inside the bordered panel and lays them out. The grid's
    /// initial selected indices are read from the form's resources.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(EditorForm));
        this.collapsiblePanel_Bottom = new BorderPanel();
        this.listViewColors = new EntryGrid();
        this.toolStrip = new ToolStrip();
        this.toolStripLabel_File = new ToolStripLabel();
        this.toolStripButton_File_Clear = new ToolStripButton();
        this.toolStripButton_File_Load = new ToolStripButton();
        this.toolStripButton_File_Save = new ToolStripButton();
        this.toolStripSeparator_5 = new ToolStripSeparator();
        this.toolStripLabel_Edit = new ToolStripLabel();
        this.toolStripButton_Add = new ToolStripButton();
        this.toolStripButton_Edit = new ToolStripButton();
        this.toolStripButton_Delete = new ToolStripButton();
        this.toolStripSeparator_2 = new ToolStripSeparator();
        this.toolStripButton_Up = new ToolStripButton();
        this.toolStripButton_Down = new ToolStripButton();
        this.toolStripSeparator_10 = new ToolStripSeparator();
        this.toolStripDropDownButton_File_Load = new ColorMenuStrip();
        this.toolStripMenuItem_File_Load_Replace = new ToolStripMenuItem();
        this.toolStripMenuItem_File_Load_Append = new ToolStripMenuItem();
        this.toolStripDropDownButton_View = new ColorMenuStrip();
        this.toolStripMenuItem_View_List = new ToolStripMenuItem();
        this.toolStripMenuItem_View_TileSmall = new ToolStripMenuItem();
        this.toolStripMenuItem_View_TileLarge = new ToolStripMenuItem();
        this.toolStripMenuItem_View_GrayedLarge = new ToolStripMenuItem();
        this.toolStripMenuItem_View_SpaceGrayLarge = new ToolStripMenuItem();
        this.toolStripMenuItem_View_ContentLarge = new ToolStripMenuItem();
        this.toolStripMenuItem_View_SillyList = new ToolStripMenuItem();
        this.collapsiblePanel_Bottom.SuspendLayout();
        this.toolStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // collapsiblePanel_Bottom
        // 
        this.collapsiblePanel_Bottom.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.collapsiblePanel_Bottom.SetBorderStyle(Border3DStyle.Flat);
        this.collapsiblePanel_Bottom.Controls.Add(this.listViewColors);
        this.collapsiblePanel_Bottom.Location = new Point(3, 30);
        this.collapsiblePanel_Bottom.Name = "collapsiblePanel_Bottom";
        this.collapsiblePanel_Bottom.Size = new Size(515, 317);
        this.collapsiblePanel_Bottom.TabIndex = 0;
        // 
        // listViewColors
        // 
        this.listViewColors.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.listViewColors.AutoScroll = true;
        this.listViewColors.AutoScrollMinSize = new Size(4, 4);
        this.listViewColors.SetScrollOffset(0);
        this.listViewColors.SetImageSize(2);
        this.listViewColors.SetFocusedIndex(0);
        this.listViewColors.Location = new Point(1, 1);
        this.listViewColors.Name = "listViewColors";
        this.listViewColors.SetSelectedIndices((List<int>)resources.GetObject("listViewColors.SelectedIndex"));
        this.listViewColors.Size = new Size(513, 315);
        this.listViewColors.TabIndex = 5;
        this.listViewColors.Text = "listViewColors";
        this.listViewColors.SetViewStyle("content");
        // 
        // toolStrip
        // 
        this.toolStrip.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
        this.toolStrip.AutoSize = false;
        this.toolStrip.Dock = DockStyle.None;
        this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel_File,
            this.toolStripButton_File_Clear,
            this.toolStripButton_File_Load,
            this.toolStripButton_File_Save,
            this.toolStripSeparator_5,
            this.toolStripLabel_Edit,
            this.toolStripButton_Add,
            this.toolStripButton_Edit,
            this.toolStripButton_Delete,
            this.toolStripSeparator_2,
            this.toolStripButton_Up,
            this.toolStripButton_Down,
            this.toolStripSeparator_10,
            this.toolStripDropDownButton_View,
            this.toolStripDropDownButton_File_Load
        });
        this.toolStrip.Location = new Point(3, 3);
        this.toolStrip.Name = "toolStrip";
        this.toolStrip.Size = new Size(515, 25);
        this.toolStrip.TabIndex = 1;
        // 
        // toolStripLabel_File
        // 
        this.toolStripLabel_File.Name = "toolStripLabel_File";
        this.toolStripLabel_File.Size = new Size(43, 22);
        this.toolStripLabel_File.Text = "File:";
        // 
        // toolStripButton_File_Clear
        // 
        this.toolStripButton_File_Clear.Image = ImageResources.GetImageResource9();
        this.toolStripButton_File_Clear.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_File_Clear.Name = "toolStripButton_File_Clear";
        this.toolStripButton_File_Clear.Size = new Size(23, 22);
        // 
        // toolStripButton_File_Load
        // 
        this.toolStripButton_File_Load.Image = ImageResources.GetImageResource3();
        this.toolStripButton_File_Load.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_File_Load.Name = "toolStripButton_File_Load";
        this.toolStripButton_File_Load.Size = new Size(23, 22);
        // 
        // toolStripButton_File_Save
        // 
        this.toolStripButton_File_Save.Image = ImageResources.GetImageResource12();
        this.toolStripButton_File_Save.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_File_Save.Name = "toolStripButton_File_Save";
        this.toolStripButton_File_Save.Size = new Size(23, 22);
        // 
        // toolStripSeparator_5
        // 
        this.toolStripSeparator_5.Name = "toolStripSeparator_5";
        this.toolStripSeparator_5.Size = new Size(6, 25);
        // 
        // toolStripLabel_Edit
        // 
        this.toolStripLabel_Edit.Name = "toolStripLabel_Edit";
        this.toolStripLabel_Edit.Size = new Size(41, 22);
        this.toolStripLabel_Edit.Text = "Edit:";
        // 
        // toolStripButton_Add
        // 
        this.toolStripButton_Add.Image = ImageResources.GetImageResource10();
        this.toolStripButton_Add.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_Add.Name = "toolStripButton_Add";
        this.toolStripButton_Add.Size = new Size(23, 22);
        // 
        // toolStripButton_Edit
        // 
        this.toolStripButton_Edit.Image = ImageResources.GetImageResource11();
        this.toolStripButton_Edit.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_Edit.Name = "toolStripButton_Edit";
        this.toolStripButton_Edit.Size = new Size(23, 22);
        // 
        // toolStripButton_Delete
        // 
        this.toolStripButton_Delete.Image = ImageResources.GetImageResource2();
        this.toolStripButton_Delete.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_Delete.Name = "toolStripButton_Delete";
        this.toolStripButton_Delete.Size = new Size(23, 22);
        // 
        // toolStripSeparator_2
        // 
        this.toolStripSeparator_2.Name = "toolStripSeparator_2";
        this.toolStripSeparator_2.Size = new Size(6, 25);
        // 
        // toolStripButton_Up
        // 
        this.toolStripButton_Up.Image = ImageResources.GetImageResource8();
        this.toolStripButton_Up.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_Up.Name = "toolStripButton_Up";
        this.toolStripButton_Up.Size = new Size(23, 22);
        // 
        // toolStripButton_Down
        // 
        this.toolStripButton_Down.Image = ImageResources.GetImageResource7();
        this.toolStripButton_Down.ImageTransparentColor = Color.Magenta;
        this.toolStripButton_Down.Name = "toolStripButton_Down";
        this.toolStripButton_Down.Size = new Size(23, 22);
        // 
        // toolStripSeparator_10
        // 
        this.toolStripSeparator_10.Name = "toolStripSeparator_10";
        this.toolStripSeparator_10.Size = new Size(6, 25);
        // 
        // toolStripDropDownButton_File_Load
        // 
        this.toolStripDropDownButton_File_Load.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem_File_Load_Replace,
            this.toolStripMenuItem_File_Load_Append});
        this.toolStripDropDownButton_File_Load.Image = ImageResources.GetImageResource13();
        this.toolStripDropDownButton_File_Load.ImageTransparentColor = Color.Magenta;
        this.toolStripDropDownButton_File_Load.Name = "toolStripDropDownButton_File_Load";
        this.toolStripDropDownButton_File_Load.SetCheckedItem(null);
        this.toolStripDropDownButton_File_Load.Size = new Size(60, 22);
        this.toolStripDropDownButton_File_Load.Text = "Load";
        // 
        // toolStripMenuItem_File_Load_Replace
        // 
        this.toolStripMenuItem_File_Load_Replace.Name = "toolStripMenuItem_File_Load_Replace";
        this.toolStripMenuItem_File_Load_Replace.Size = new Size(183, 22);
        this.toolStripMenuItem_File_Load_Replace.Text = "Replace current content";
        // 
        // toolStripMenuItem_File_Load_Append
        // 
        this.toolStripMenuItem_File_Load_Append.Name = "toolStripMenuItem_File_Load_Append";
        this.toolStripMenuItem_File_Load_Append.Size = new Size(183, 22);
        this.toolStripMenuItem_File_Load_Append.Text = "Append to current content";
        // 
        // toolStripDropDownButton_View
        // 
        this.toolStripDropDownButton_View.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem_View_List,
            this.toolStripMenuItem_View_TileSmall,
            this.toolStripMenuItem_View_TileLarge,
            this.toolStripMenuItem_View_GrayedLarge,
            this.toolStripMenuItem_View_SpaceGrayLarge,
            this.toolStripMenuItem_View_ContentLarge,
            this.toolStripMenuItem_View_SillyList});
        this.toolStripDropDownButton_View.Image = ImageResources.GetImageResource4();
        this.toolStripDropDownButton_View.ImageTransparentColor = Color.Magenta;
        this.toolStripDropDownButton_View.Name = "toolStripDropDownButton_View";
        this.toolStripDropDownButton_View.SetCheckedItem(null);
        this.toolStripDropDownButton_View.Size = new Size(64, 22);
        this.toolStripDropDownButton_View.Text = "View";
        // 
        // toolStripMenuItem_View_List
        // 
        this.toolStripMenuItem_View_List.Name = "toolStripMenuItem_View_List";
        this.toolStripMenuItem_View_List.Size = new Size(152, 22);
        this.toolStripMenuItem_View_List.Text = "List view";
        // 
        // toolStripMenuItem_View_TileSmall
        // 
        this.toolStripMenuItem_View_TileSmall.Name = "toolStripMenuItem_View_TileSmall";
        this.toolStripMenuItem_View_TileSmall.Size = new Size(152, 22);
        this.toolStripMenuItem_View_TileSmall.Text = "Tile small view";
        // 
        // toolStripMenuItem_View_TileLarge
        // 
        this.toolStripMenuItem_View_TileLarge.Name = "toolStripMenuItem_View_TileLarge";
        this.toolStripMenuItem_View_TileLarge.Size = new Size(152, 22);
        this.toolStripMenuItem_View_TileLarge.Text = "Tile large view";
        // 
        // toolStripMenuItem_View_GrayedLarge
        // 
        this.toolStripMenuItem_View_GrayedLarge.Name = "toolStripMenuItem_View_GrayedLarge";
        this.toolStripMenuItem_View_GrayedLarge.Size = new Size(152, 22);
        this.toolStripMenuItem_View_GrayedLarge.Text = "Grayed Large view";
        // 
        // toolStripMenuItem_View_SpaceGrayLarge
        // 
        this.toolStripMenuItem_View_SpaceGrayLarge.Name = "toolStripMenuItem_View_SpaceGrayLarge";
        this.toolStripMenuItem_View_SpaceGrayLarge.Size = new Size(152, 22);
        this.toolStripMenuItem_View_SpaceGrayLarge.Text = "Icon SG large view";
        // 
        // toolStripMenuItem_View_ContentLarge
        // 
        this.toolStripMenuItem_View_ContentLarge.Name = "toolStripMenuItem_View_ContentLarge";
        this.toolStripMenuItem_View_ContentLarge.Size = new Size(152, 22);
        this.toolStripMenuItem_View_ContentLarge.Text = "Content large view";
        // 
        // toolStripMenuItem_View_SillyList
        // 
        this.toolStripMenuItem_View_SillyList.Name = "toolStripMenuItem_View_SillyList";
        this.toolStripMenuItem_View_SillyList.Size = new Size(152, 22);
        this.toolStripMenuItem_View_SillyList.Text = "Silly list view";
        // 
        // EditorForm
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.toolStrip);
        this.Controls.Add(this.collapsiblePanel_Bottom);
        this.Name = "EditorForm";
        this.Size = new Size(521, 350);
        this.collapsiblePanel_Bottom.ResumeLayout(false);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// In silly-list mode, stretches each row to the grid's client width minus the item margin on
    /// both sides. For example, a client width of 513 and the margin of 20 set by the silly-list
    /// view give an item width of 473. The column widths are then replaced with six fixed values,
    /// the first of which is zero.
    /// </summary>
    void RefreshListView()
    {
        if (this.editViewSillyList)
        {
            this.listViewColors.GetLayout().SetItemWidth(
                this.listViewColors.ClientSize.Width -
                this.listViewColors.GetLayout().GetItemMargin() * 2);

            float[] subwidths = new float[] { 0, 200, 80, 80, 80, 80 };
            // The column list is set to an empty one before the widths are added, so after each
            // resize the layout holds just these six widths rather than a growing list.
            this.listViewColors.GetLayout().SetColumnWidths(new List<float>());
            this.listViewColors.GetLayout().GetColumnWidths().AddRange(subwidths);
        }
    }

    /// <summary>
    /// With nothing selected, a double-click opens the add dialog; otherwise it edits the first
    /// selected entry.
    /// </summary>
    void listViewColors_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        if (this.listViewColors.GetSelectedColors().Count < 1)
        {
            ActionAdd(sender, null);
        }
        else
        {
            ActionEdit(sender, null);
        }
    }

    /// <summary>
    /// The toolbar takes the control's new back colour and gets a fresh renderer built from that
    /// colour; the grid items are rebuilt afterwards.
    /// </summary>
    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);
        toolStrip.BackColor = this.BackColor;
        toolStrip.Renderer = new BackgroundToolStripRenderer(toolStrip.BackColor);
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// After the base call, the grid is pointed at colorSource's palette and rebuilt, so any
    /// palette the context brings is displayed.
    /// </summary>
    protected override void SetContext(ColorContext context)
    {
        base.SetContext(context);
        this.listViewColors.SetPalette(colorSource.GetPalette());
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Keys are handled here only while the grid holds focus. Up and Down move one row and Left and
    /// Right move ten rows, returning AdvanceRows's result as the handled flag. Space and Return
    /// edit the selection, while Back and Delete remove it, and these four keys always report the
    /// key as handled. Any other key, or any key while focus is elsewhere, falls through to the
    /// base class.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
        switch (keyData)
        {
            case Keys.Up:
                if (this.listViewColors.ContainsFocus)
                {
                    return this.listViewColors.AdvanceRows(-1);
                }
                break;

            case Keys.Left:
                if (this.listViewColors.ContainsFocus)
                {
                    return this.listViewColors.AdvanceRows(-10);
                }
                break;

            case Keys.Down:
                if (this.listViewColors.ContainsFocus)
                {
                    return this.listViewColors.AdvanceRows(1);
                }
                break;

            case Keys.Right:
                if (this.listViewColors.ContainsFocus)
                {
                    return this.listViewColors.AdvanceRows(10);
                }
                break;

            case Keys.Space:
            case Keys.Return:
                if (this.listViewColors.ContainsFocus)
                {
                    ActionEdit(this, null);
                    return true;
                }
                break;

            case Keys.Back:
            case Keys.Delete:
                if (this.listViewColors.ContainsFocus)
                {
                    ActionDelete(this, null);
                    return true;
                }
                break;
        }
        return base.ProcessDialogKey(keyData);
    }

    /// <summary>
    /// Asks for confirmation only when the palette has entries, and a No answer leaves it
    /// untouched. An empty palette is cleared and rebuilt without a prompt.
    /// </summary>
    void ActionClear(object sender, EventArgs e)
    {
        if (colorSource.GetPalette().Count > 0)
        {
            string message = "This deletes all color presets in use!";
            string caption = "Color Maker";

            if (MessageBox.Show(message, caption, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
        }
        colorSource.GetPalette().Clear();
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Serves both the Load button, whose sender is the button and so replaces the palette, and the
    /// drop-down items, which pass the clicked menu item as sender. Cancelling disposes the dialog
    /// and changes nothing.
    /// </summary>
    void toolStripButton_File_Load_Click(object sender, EventArgs e)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Title = "Load color presets";
        openFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        // The last directory is used only when it is non-empty and still exists on disk; otherwise
        // the dialog opens at its default location.
        if (!String.IsNullOrEmpty(colorSource.GetLastDirectory()) &&
                Directory.Exists(colorSource.GetLastDirectory()))
        {
            openFileDialog.InitialDirectory = colorSource.GetLastDirectory();
        }
        if (openFileDialog.ShowDialog() != DialogResult.OK)
        {
            openFileDialog.Dispose();
            return;
        }
        // Loading replaces the current palette, unless it came from the drop-down's Append item;
        // the palette is emptied only after the dialog returns OK, so cancelling keeps the
        // existing entries.
        if (sender != this.toolStripMenuItem_File_Load_Append)
        {
            colorSource.GetPalette().Clear();
        }
        // Entries read from the chosen file go into the same palette object the grid displays, so
        // a single rebuild afterwards is enough.
        new ColorNameSearcher().ReadPalette(openFileDialog.FileName, colorSource.GetPalette(), false);
        openFileDialog.Dispose();
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Writes the whole palette to the chosen file, not just the selection; cancelling the dialog
    /// writes nothing.
    /// </summary>
    void ActionSave(object sender, EventArgs e)
    {
        SaveFileDialog saveFileDialog = new SaveFileDialog();
        saveFileDialog.Title = "Save color presets";
        saveFileDialog.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        if (!String.IsNullOrEmpty(colorSource.GetLastDirectory()) &&
                Directory.Exists(colorSource.GetLastDirectory()))
        {
            saveFileDialog.InitialDirectory = colorSource.GetLastDirectory();
        }
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
        {
            saveFileDialog.Dispose();
            return;
        }
        new ColorNameSearcher().WritePalette(saveFileDialog.FileName, colorSource.GetPalette());
        saveFileDialog.Dispose();
    }

    /// <summary>
    /// A confirmed new colour is inserted at index 0, so it appears at the top of the list.
    /// Cancelling leaves the palette as it was.
    /// </summary>
    void ActionAdd(object sender, EventArgs e)
    {
        EntryEditDialog formColor = new EntryEditDialog();
        formColor.Text = "Add color";
        if (formColor.ShowDialog() != DialogResult.OK)
        {
            formColor.Dispose();
            return;
        }
        colorSource.GetPalette().Insert(0, formColor.GetColor());
        formColor.Dispose();
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Does nothing when nothing is selected. A single entry is deleted without asking. Several
    /// entries need a Yes first, for example "This deletes the 3 chosen color presets!" for three
    /// selected.
    /// </summary>
    void ActionDelete(object sender, EventArgs e)
    {
        ColorPalette selected = this.listViewColors.GetSelectedColors();
        if (selected.Count < 1)
        {
            return;
        }
        if (selected.Count > 1)
        {
            string message = "This deletes the " + selected.Count.ToString() + " chosen color presets!";
            string caption = "Color Maker";
            if (MessageBox.Show(message, caption, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
        }
        // Entries are removed by item rather than by index, so each removal does not shift the
        // positions of the entries still to be removed.
        foreach (ColorItem color in selected)
        {
            colorSource.GetPalette().Remove(color);
        }
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Only the first selected entry is edited, even when several are selected. The dialog is
    /// pre-filled with selected[0], and the result is written back at the first selected index.
    /// This relies on both lists listing the same entry first.
    /// </summary>
    void ActionEdit(object sender, EventArgs e)
    {
        ColorPalette selected = this.listViewColors.GetSelectedColors();
        if (selected.Count < 1)
        {
            return;
        }
        EntryEditDialog formColor = new EntryEditDialog();
        formColor.Text = "Edit color";
        formColor.SetColor(selected[0]);
        if (formColor.ShowDialog() != DialogResult.OK)
        {
            formColor.Dispose();
            return;
        }
        colorSource.GetPalette()[this.listViewColors.GetSelectedIndices()[0]] = formColor.GetColor();
        formColor.Dispose();
        this.listViewColors.RebuildItems();
    }

    /// <summary>
    /// Moves every selected entry up one place. Only the first selected index is checked against 0,
    /// and the loop runs front to back; together these assume the indices are in ascending order.
    /// </summary>
    void ActionMoveUp(object sender, EventArgs e)
    {
        List<int> selectedIndexes = this.listViewColors.GetSelectedIndices();
        if (selectedIndexes.Count < 1)
        {
            return;
        }
        if (selectedIndexes[0] > 0)
        {
            // The scroll position is saved before the rebuild. After the rebuild, the new
            // selection is restored and the first moved entry is scrolled into view.
            this.listViewColors.GetLayout().SaveScrollPosition(this.listViewColors);
            for (int i = 0; i < selectedIndexes.Count; i++)
            {
                // Each step takes the entry just above the selection and reinserts it one slot
                // lower. For selection {2,3}, the entry at 1 goes to 2, then that same displaced
                // entry goes from 2 to 3. The selection becomes {1,2}, and the displaced entry
                // ends up at 3.
                int index = selectedIndexes[i];
                #region Move

                ColorItem moveThis = colorSource.GetPalette()[index - 1];
                colorSource.GetPalette().RemoveAt(index - 1);
                colorSource.GetPalette().Insert(index, moveThis);
                #endregion

                selectedIndexes[i] = selectedIndexes[i] - 1;
            }
            this.listViewColors.RebuildItems();
            this.listViewColors.SetSelectedIndices(selectedIndexes);
            this.listViewColors.ScrollToItem(selectedIndexes[0]);
        }
    }

    /// <summary>
    /// The mirror of ActionMoveUp, which needs the last selected index to be below the palette's
    /// last index. The loop runs back to front so each entry below the selection moves above it.
    /// For selection {2,3} in five entries, the entry at 4 goes to 3, then it goes from 3 to 2. The
    /// selection becomes {3,4}.
    /// </summary>
    void ActionMoveDown(object sender, EventArgs e)
    {
        List<int> selectedIndexes = this.listViewColors.GetSelectedIndices();
        if (selectedIndexes.Count < 1)
        {
            return;
        }
        if ((selectedIndexes[selectedIndexes.Count - 1] < colorSource.GetPalette().Count - 1))
        {
            this.listViewColors.GetLayout().SaveScrollPosition(this.listViewColors);
            for (int i = selectedIndexes.Count - 1; i >= 0; i--)
            {
                #region Move

                ColorItem moveThis = colorSource.GetPalette()[selectedIndexes[i] + 1];
                colorSource.GetPalette().RemoveAt(selectedIndexes[i] + 1);
                colorSource.GetPalette().Insert(selectedIndexes[i], moveThis);
                #endregion

                selectedIndexes[i] = selectedIndexes[i] + 1;
            }
            this.listViewColors.RebuildItems();
            this.listViewColors.SetSelectedIndices(selectedIndexes);
            // Scrolls to the last moved entry, the one furthest down after the move.
            this.listViewColors.ScrollToItem(selectedIndexes[selectedIndexes.Count - 1]);
        }
    }

    /// <summary>
    /// Forwards the clicked menu item as the sender, which is how the load handler tells Append
    /// apart from Replace.
    /// </summary>
    void toolStripDropDownButton_File_Load_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if (e.ClickedItem == this.toolStripMenuItem_File_Load_Replace || e.ClickedItem == this.toolStripMenuItem_File_Load_Append)
        {
            toolStripButton_File_Load_Click(e.ClickedItem, e);
        }
    }

    /// <summary>
    /// Every branch resets the scroll offset to 0 and rebuilds the grid. Width/margin/image size
    /// are 16/16/1 for list, 24/24/2 for small tiles, 80/19/2 for large tiles, 140/32/2 for grayed,
    /// 90/48/2 for space gray and 160/48/2 for content. A clicked item matching no branch changes
    /// nothing.
    /// </summary>
    void toolStripDropDownButton_View_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        if (e.ClickedItem == this.toolStripMenuItem_View_SillyList)
        {
            this.editViewSillyList = true;
            // The width of 300 is immediately replaced by RefreshListView's full-width value. The
            // margin of 20 has to be set first, because that calculation subtracts it twice.
            this.listViewColors.GetLayout().SetItemWidth(300);
            this.listViewColors.GetLayout().SetItemMargin(20);
            this.listViewColors.SetViewStyle("silly");
            this.listViewColors.SetImageSize(1);
            this.listViewColors.SetScrollOffset(0);
            this.RefreshListView();
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_List)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(16);
            this.listViewColors.GetLayout().SetItemMargin(16);
            this.listViewColors.SetViewStyle("");
            this.listViewColors.SetImageSize(1);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_TileSmall)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(24);
            this.listViewColors.GetLayout().SetItemMargin(24);
            this.listViewColors.SetViewStyle("");
            this.listViewColors.SetImageSize(2);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_TileLarge)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(80);
            this.listViewColors.GetLayout().SetItemMargin(19);
            this.listViewColors.SetViewStyle("large");
            this.listViewColors.SetImageSize(2);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_GrayedLarge)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(140);
            this.listViewColors.GetLayout().SetItemMargin(32);
            this.listViewColors.SetViewStyle("grayed");
            this.listViewColors.SetImageSize(2);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_SpaceGrayLarge)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(90);
            this.listViewColors.GetLayout().SetItemMargin(48);
            this.listViewColors.SetViewStyle("spacegray");
            this.listViewColors.SetImageSize(2);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
            return;
        }
        else if (e.ClickedItem == this.toolStripMenuItem_View_ContentLarge)
        {
            this.editViewSillyList = false;
            this.listViewColors.GetLayout().SetItemWidth(160);
            this.listViewColors.GetLayout().SetItemMargin(48);
            this.listViewColors.SetViewStyle("content");
            this.listViewColors.SetImageSize(2);
            this.listViewColors.SetScrollOffset(0);
            this.listViewColors.RebuildItems();
        }
    }

    public override void LoadCurrentColor()
    {
    }
}
