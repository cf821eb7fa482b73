/*
 * Lets the user pick colors from a list of palettes shown in a combo box: four built-in sets, plus
 * palette files found under the application folder and its subfolders. The selected palette is
 * copied, optionally sorted by name or color, filtered by the text box, and then handed to the
 * grid. Choosing a grid color updates the inherited base color and raises the change listeners.
 * The palette list is built when the control loads, and selecting index 0 there triggers the first
 * refresh. File palettes are read only when first shown, and are then kept in their entry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public sealed class PaletteSelector : NamedColorBase
{
    private ComboBox paletteComboBox;
    private ToolStrip toolStrip;
    private ColorMenuStrip layoutMenu;
    private ToolStripMenuItem size16MenuItem;
    private ToolStripMenuItem size24MenuItem;
    private ToolStripMenuItem size80MenuItem;
    private ToolStripMenuItem size140MenuItem;
    private ToolStripMenuItem size90MenuItem;
    private ToolStripMenuItem size160MenuItem;
    private EntryGrid entryGrid;
    private ColorMenuStrip sortMenu;
    private ToolStripMenuItem nameSortMenuItem;
    private ToolStripMenuItem colorSortMenuItem;
    private ToolStripMenuItem noSortMenuItem;
    private ToolStripSeparator toolStripSeparator;
    private ToolStripLabel filterLabel;
    private HoverToolStripTextBox filterTextBox;
    private BorderPanel borderPanel;
    /// <summary>
    /// Holds the palettes in combo-box order: the combo's SelectedIndex indexes this list directly,
    /// so both are filled together in LoadPaletteList.
    /// </summary>
    private List<PaletteEntry> entries = new List<PaletteEntry>();
    private EventHandler changedHandler;
    private int sortMode; // 0:並べ替えなし, 1:色順, 2:名称順
    /// <summary>
    /// Set while a palette change clears the filter box, so OnFilterTextChanged skips its own
    /// refresh.
    /// </summary>
    private bool isResetting; // 置き換え中か

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PaletteSelector()
    {
        InitializeComponent();

        this.paletteComboBox.SelectedIndexChanged += new EventHandler(this.OnPaletteSelectedIndexChanged);
        this.entryGrid.AddSelectionChanged(new EventHandler(this.OnEntryGridChanged));
        this.filterTextBox.TextChanged += new EventHandler(this.OnFilterTextChanged);
        this.sortMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnSortMenuItemClicked);
        this.layoutMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.OnLayoutMenuItemClicked);
        // Applies the 140 layout at start by passing its menu item as if it had been clicked,
        // overriding the grid settings made in InitializeComponent.
        this.OnLayoutMenuItemClicked(this, new ToolStripItemClickedEventArgs(this.size140MenuItem)); // 140pix
    }
    /// <summary>
    /// InitializeComponent
    /// </summary>
    private void InitializeComponent()
    {
        this.toolStrip = new ToolStrip();
        this.layoutMenu = new ColorMenuStrip();
        this.size16MenuItem = new ToolStripMenuItem();
        this.size24MenuItem = new ToolStripMenuItem();
        this.size80MenuItem = new ToolStripMenuItem();
        this.size140MenuItem = new ToolStripMenuItem();
        this.size90MenuItem = new ToolStripMenuItem();
        this.size160MenuItem = new ToolStripMenuItem();
        this.sortMenu = new ColorMenuStrip();
        this.noSortMenuItem = new ToolStripMenuItem();
        this.nameSortMenuItem = new ToolStripMenuItem();
        this.colorSortMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator = new ToolStripSeparator();
        this.filterLabel = new ToolStripLabel();
        this.filterTextBox = new HoverToolStripTextBox();
        this.paletteComboBox = new ComboBox();
        this.borderPanel = new BorderPanel();
        this.entryGrid = new EntryGrid();
        this.toolStrip.SuspendLayout();
        this.borderPanel.SuspendLayout();
        base.SuspendLayout();

        this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        this.toolStrip.Items.AddRange(new ToolStripItem[] { this.layoutMenu, this.sortMenu, this.toolStripSeparator, this.filterLabel, this.filterTextBox });
        this.toolStrip.Location = new System.Drawing.Point(0, 0);
        this.toolStrip.Name = StringTable.amm(356905211);
        this.toolStrip.Size = new System.Drawing.Size(434, 25);
        this.toolStrip.TabIndex = 0;

        this.layoutMenu.DropDownItems.AddRange(new ToolStripItem[] { this.size16MenuItem, this.size24MenuItem, this.size80MenuItem, this.size140MenuItem, this.size90MenuItem, this.size160MenuItem });
        this.layoutMenu.Image = ImageResources.GetImageResource4();
        this.layoutMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.layoutMenu.Name = StringTable.amm(356907849);
        this.layoutMenu.SetCheckedItem(null);
        this.layoutMenu.Size = new System.Drawing.Size(64, 22);
        this.layoutMenu.Text = StringTable.amm(356906642);

        this.size16MenuItem.Name = StringTable.amm(356897733);
        this.size16MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size16MenuItem.Text = StringTable.amm(356908938);
        this.size24MenuItem.Name = StringTable.amm(356897763);
        this.size24MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size24MenuItem.Text = StringTable.amm(356909017);
        this.size80MenuItem.Name = StringTable.amm(356897294);
        this.size80MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size80MenuItem.Text = StringTable.amm(356909039);
        this.size140MenuItem.Name = StringTable.amm(356897335);
        this.size140MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size140MenuItem.Text = StringTable.amm(356908604);
        this.size90MenuItem.Name = StringTable.amm(356897373);
        this.size90MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size90MenuItem.Text = StringTable.amm(356908610);
        this.size160MenuItem.Name = StringTable.amm(356897403);
        this.size160MenuItem.Size = new System.Drawing.Size(150, 22);
        this.size160MenuItem.Text = StringTable.amm(356908691);

        this.sortMenu.DropDownItems.AddRange(new ToolStripItem[] { this.noSortMenuItem, this.nameSortMenuItem, this.colorSortMenuItem });
        this.sortMenu.Image = ImageResources.GetImageResource13();
        this.sortMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.sortMenu.Name = StringTable.amm(356897376);
        this.sortMenu.SetCheckedItem(null);
        this.sortMenu.Size = new System.Drawing.Size(60, 22);
        this.sortMenu.Text = StringTable.amm(356908287);

        this.noSortMenuItem.Name = StringTable.amm(356897424);
        this.noSortMenuItem.Size = new System.Drawing.Size(146, 22);
        this.noSortMenuItem.Text = StringTable.amm(356897412);
        this.nameSortMenuItem.Name = StringTable.amm(356897448);
        this.nameSortMenuItem.Size = new System.Drawing.Size(146, 22);
        this.nameSortMenuItem.Text = StringTable.amm(356897490);
        this.colorSortMenuItem.Name = StringTable.amm(356897473);
        this.colorSortMenuItem.Size = new System.Drawing.Size(146, 22);
        this.colorSortMenuItem.Text = StringTable.amm(356897514);

        this.toolStripSeparator.Name = StringTable.amm(356907257);
        this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
        this.filterLabel.Name = StringTable.amm(356898072);
        this.filterLabel.Size = new System.Drawing.Size(33, 22);
        this.filterLabel.Text = StringTable.amm(356898062);

        this.filterTextBox.BorderStyle = BorderStyle.None;
        this.filterTextBox.Margin = new Padding(4, 0, 1, 0);
        this.filterTextBox.Name = StringTable.amm(356898107);
        this.filterTextBox.Padding = new Padding(2);
        this.filterTextBox.Size = new System.Drawing.Size(96, 25);

        this.paletteComboBox.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
        this.paletteComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.paletteComboBox.FormattingEnabled = true;
        this.paletteComboBox.Location = new System.Drawing.Point(0, 28);
        this.paletteComboBox.Name = StringTable.amm(356898093);
        this.paletteComboBox.Size = new System.Drawing.Size(434, 21);
        this.paletteComboBox.TabIndex = 1;

        this.borderPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
        this.borderPanel.SetBorderStyle(Border3DStyle.Flat);
        this.borderPanel.Controls.Add(this.entryGrid);
        this.borderPanel.Location = new System.Drawing.Point(0, 55);
        this.borderPanel.Name = StringTable.amm(356907865);
        this.borderPanel.Padding = new Padding(1);
        this.borderPanel.Size = new System.Drawing.Size(434, 261);
        this.borderPanel.TabIndex = 2;

        this.entryGrid.AutoScroll = true;
        this.entryGrid.AutoScrollMinSize = new System.Drawing.Size(4, 4);
        this.entryGrid.Dock = DockStyle.Fill;
        this.entryGrid.SetScrollOffset(0);
        this.entryGrid.SetImageSize(2);
        this.entryGrid.SetFocusedIndex(0);
        this.entryGrid.Location = new System.Drawing.Point(1, 1);
        this.entryGrid.Name = StringTable.amm(356908446);
        this.entryGrid.Size = new System.Drawing.Size(432, 259);
        this.entryGrid.TabIndex = 4;
        this.entryGrid.SetViewStyle(StringTable.amm(356908502));

        base.Controls.Add(this.borderPanel);
        base.Controls.Add(this.toolStrip);
        base.Controls.Add(this.paletteComboBox);
        base.Name = StringTable.amm(356898129);
        base.Size = new System.Drawing.Size(434, 316);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.borderPanel.ResumeLayout(false);
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    /// <summary>
    /// イベント追加
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangeListener(EventHandler eh)
    {
        // Synchronized makes add and remove take a lock on this instance, so only one runs at a
        // time.
        this.changedHandler += eh;
    }

    /// <summary>
    /// イベント削除
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangeListener(EventHandler eh)
    {
        this.changedHandler -= eh;
    }

    /// <summary>
    /// イベント発生
    /// </summary>
    protected void RaiseChanged()
    {
        if (this.changedHandler != null)
        {
            // Listeners receive this control as sender and null as EventArgs, so they must not
            // read the event arguments.
            this.changedHandler(this, null);
        }
    }

    /// <summary>
    /// 選択中の色リスト取得
    /// </summary>
    public ColorPalette GetSelectedColors()
    {
        return this.entryGrid.GetSelectedColors();
    }

    /// <summary>
    /// BackColor Changed
    /// </summary>
    protected override void OnBackColorChanged(EventArgs e)
    {
        base.OnBackColorChanged(e);
        this.toolStrip.BackColor = this.BackColor;
        // A new renderer is created with the new color each time, since the color is given to it
        // when it is constructed.
        this.toolStrip.Renderer = new BackgroundToolStripRenderer(this.toolStrip.BackColor);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        // The palette list is filled here, not in the constructor, so until load the combo box is
        // empty and RefreshEntries returns early on index -1.
        base.OnLoad(e);

        // 色セットファイルリスト作成
        this.LoadPaletteList();
    }

    /// <summary>
    /// SelectedIndexChanged
    /// </summary>
    private void OnPaletteSelectedIndexChanged(object sender, EventArgs e)
    {
        // 絞り込み文字列をクリアして表示を作り直す

        this.isResetting = true;
        // Clearing the text raises TextChanged; the flag around it makes that handler return, so
        // the grid is rebuilt once for the new palette, by the call below.
        this.filterTextBox.Text = string.Empty;
        this.isResetting = false;

        this.RefreshEntries();
    }

    /// <summary>
    /// 色変更
    /// </summary>
    private void OnEntryGridChanged(object sender, EventArgs e)
    {
        // With no color selected, the base color stays as it was, but listeners are still raised
        // below.
        if (this.entryGrid.GetSelectedColors().Count > 0)
        {
            // When several colors are selected, only the first becomes the base color.
            this.baseColor = (ColorItem)this.entryGrid.GetSelectedColors()[0].GetColor();
            NotifyColorChanged();
        }
        this.RaiseChanged();
    }

    /// <summary>
    /// Text Changed
    /// </summary>
    private void OnFilterTextChanged(object sender, EventArgs e)
    {
        if (this.isResetting)
        {
            return;
        }

        // 入力された値で色セットを絞り込む
        this.RefreshEntries();
    }

    /// <summary>
    /// Click
    /// </summary>
    private void OnSortMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // 並べ替え種別取得

        if (e.ClickedItem == this.noSortMenuItem)
        {
            // A click on any other item leaves sortMode unchanged but still rebuilds the view.
            this.sortMode = 0;
        }
        else if (e.ClickedItem == this.colorSortMenuItem)
        {
            this.sortMode = 1;
        }
        else if (e.ClickedItem == this.nameSortMenuItem)
        {
            this.sortMode = 2;
        }

        // 表示を作り直す
        this.RefreshEntries();
    }

    /// <summary>
    /// Click
    /// </summary>
    private void OnLayoutMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // 色セットの体裁を設定
        if (e.ClickedItem == this.size16MenuItem)
        {
            // Each size sets the item width and margin, the view style and the image size, then
            // resets the scroll offset to 0 before rebuilding; for example, the 80 item uses width
            // 80 and margin 19.
            this.entryGrid.GetLayout().SetItemWidth(16); // 16pix
            this.entryGrid.GetLayout().SetItemMargin(16); // 16pix
            this.entryGrid.SetViewStyle(string.Empty);
            this.entryGrid.SetImageSize(1);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
        else if (e.ClickedItem == this.size24MenuItem)
        {
            this.entryGrid.GetLayout().SetItemWidth(24); // 24pix
            this.entryGrid.GetLayout().SetItemMargin(24); // 24pix
            this.entryGrid.SetViewStyle(string.Empty);
            this.entryGrid.SetImageSize(2);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
        else if (e.ClickedItem == this.size80MenuItem)
        {
            this.entryGrid.GetLayout().SetItemWidth(80); // 80pix
            this.entryGrid.GetLayout().SetItemMargin(19); // 19pix
            this.entryGrid.SetViewStyle(StringTable.amm(356901344));
            this.entryGrid.SetImageSize(2);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
        else if (e.ClickedItem == this.size140MenuItem)
        {
            this.entryGrid.GetLayout().SetItemWidth(140); // 140pix
            this.entryGrid.GetLayout().SetItemMargin(32); // 32pix
            this.entryGrid.SetViewStyle(StringTable.amm(356900892));
            this.entryGrid.SetImageSize(2);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
        else if (e.ClickedItem == this.size90MenuItem)
        {
            this.entryGrid.GetLayout().SetItemWidth(90); // 90pix
            this.entryGrid.GetLayout().SetItemMargin(48); // 48pix
            this.entryGrid.SetViewStyle(StringTable.amm(356900926));
            this.entryGrid.SetImageSize(2);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
        else if (e.ClickedItem == this.size160MenuItem)
        {
            this.entryGrid.GetLayout().SetItemWidth(160); // 160pix
            this.entryGrid.GetLayout().SetItemMargin(48); // 48pix
            // The 160 layout uses the same view style string that InitializeComponent set.
            this.entryGrid.SetViewStyle(StringTable.amm(356908502));
            this.entryGrid.SetImageSize(2);
            this.entryGrid.SetScrollOffset(0);

            this.entryGrid.RebuildItems();
        }
    }

    /// <summary>
    /// テキストボックスにフォーカスがある場合はtrue
    /// </summary>
    public bool AcceptsKey(Keys key)
    {
        // The key argument is not consulted; only focus in the filter box decides the result.
        if (this.filterTextBox.Focused)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 色セットファイルリスト取得
    /// </summary>
    private void LoadPaletteList()
    {
        // 色セットファイルリスト取得
        this.entries.Clear();
        // Built-ins are added first, so index 0 exists even when no palette file is found.
        this.AddBuiltInPalettes();
        // Passing true makes the scan go into every subfolder of the startup folder.
        this.FindPaletteFiles(Application.StartupPath, true);

        // リスト表示
        this.paletteComboBox.BeginUpdate();
        // Items.Clear resets the selection to -1, so setting SelectedIndex to 0 raises
        // SelectedIndexChanged, which builds the first grid view through RefreshEntries.
        this.paletteComboBox.Items.Clear();
        foreach (PaletteEntry entry in this.entries)
        {
            this.paletteComboBox.Items.Add(entry.DisplayName);
        }

        // 0は必ずある前提
        this.paletteComboBox.SelectedIndex = 0;

        this.paletteComboBox.EndUpdate();
    }

    /// <summary>
    /// 色セット一覧を作る
    /// </summary>
    private void AddBuiltInPalettes()
    {
        // 標準色
        {
            ColorPalette colorSet = new ColorPalette();
            colorSet.SetPaletteName(StringTable.amm(356898174));
            colorSet.AddStandardColors();
            // Each set is inserted at index 0, so the final order is reversed: known colors,
            // professional, system, then standard.
            this.entries.Insert(0, new PaletteEntry(colorSet));
        }

        // システム色
        {
            ColorPalette colorSet = new ColorPalette();
            colorSet.SetPaletteName(StringTable.amm(356906915));
            colorSet.AddSystemColors();
            this.entries.Insert(0, new PaletteEntry(colorSet));
        }

        // プロフェッショナル色
        {
            ColorPalette colorSet = new ColorPalette();
            colorSet.SetPaletteName(StringTable.amm(356898149));
            colorSet.AddProfessionalColors();
            this.entries.Insert(0, new PaletteEntry(colorSet));
        }

        // 既知色
        {
            ColorPalette colorSet = new ColorPalette();
            colorSet.SetPaletteName(StringTable.amm(356906939));
            colorSet.AddKnownColors();
            this.entries.Insert(0, new PaletteEntry(colorSet));
        }
    }

    /// <summary>
    /// 色セットファイルリスト取得
    /// </summary>
    private void FindPaletteFiles(string dirPath, bool isSub)
    {
        // If listing this folder throws, the catch skips it along with its subfolders; a failure
        // in a subfolder is caught inside that nested call, so its sibling folders are still
        // scanned.
        try
        {
            {
                string[] files = System.IO.Directory.GetFiles(dirPath);
                string name;

                foreach (string s in files)
                {
                    // Replace removes the startup folder path plus a fixed StringTable suffix
                    // wherever it occurs, and the rest of the full path becomes the display name.
                    name = s.Replace(Application.StartupPath + StringTable.amm(356903469), string.Empty);

                    // Two file endings are accepted, compared case-insensitively; both create a
                    // file entry whose Palette stays null until it is shown, and RefreshEntries
                    // picks the loader by the same endings. Other files are ignored.
                    if (s.EndsWith(StringTable.amm(356898234), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.entries.Add(new PaletteEntry(name, s));
                    }
                    else if (s.EndsWith(StringTable.amm(356898225), StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.entries.Add(new PaletteEntry(name, s));
                    }
                }
            }

            // サブディレクトリ
            if (isSub)
            {
                string[] dirs = System.IO.Directory.GetDirectories(dirPath);
                foreach (string s in dirs)
                {
                    this.FindPaletteFiles(s, isSub);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// 絞込表示を作り直す
    /// </summary>
    private void RefreshEntries()
    {
        int index = this.paletteComboBox.SelectedIndex;
        // An index of -1 (nothing selected) or one past the list leaves the grid as it is.
        if (index < 0 || index >= this.entries.Count)
        {
            return;
        }

        PaletteEntry entry = this.entries[index];
        // 色セットパレット読み込み
        if (entry.Palette == null)
        {
            // Built-in entries already hold their palette; a file entry is read once here and
            // kept, so later sorts and filters reuse it without reading the file again.
            entry.Palette = new ColorPalette();
            if (entry.FilePath.EndsWith(StringTable.amm(356898234), StringComparison.InvariantCultureIgnoreCase))
            {
                entry.Palette.LoadSwatchFile(entry.FilePath);
            }
            else if (entry.FilePath.EndsWith(StringTable.amm(356898225), StringComparison.InvariantCultureIgnoreCase))
            {
                entry.Palette.LoadTextFile(entry.FilePath);
            }
        }
        // An empty set empties the grid, so the previous set's colours are not left showing.
        if (entry.Palette == null || entry.Palette.Count < 1)
        {
            this.entryGrid.SetPalette(new ColorPalette());
            this.entryGrid.RebuildItems();
            return;
        }

        // ソート
        ColorPalette shown = new ColorPalette();
        // Sorting and filtering work on this copy, so entry.Palette keeps the file's order, and
        // choosing no sort later shows the original order again.
        shown.AddRange(entry.Palette);

        if (this.sortMode == 2)
        {
            shown.SortByName();
        }
        else if (this.sortMode == 1)
        {
            shown.SortByColor();
        }

        // 絞り込み

        string word = this.filterTextBox.Text;
        if (!string.IsNullOrEmpty(word))
        {
            // Walking backwards lets RemoveAt drop items without shifting the ones still to be
            // checked; for example, with 3 colors, removing index 2 and then 1 leaves index 0 in
            // place.
            for (int i = shown.Count - 1; i >= 0; i--)
            {
                // Each color is matched on its name and its hex text joined by a fixed separator,
                // case-insensitively, so the filter can match either part.
                string s = shown[i].GetName() + StringTable.amm(356903910) + ColorConverter.ToHexString(shown[i].GetColor(), true);
                if (s.IndexOf(word, StringComparison.InvariantCultureIgnoreCase) < 0)
                {
                    shown.RemoveAt(i);
                }
            }
        }

        // 描画
        this.entryGrid.SetPalette(shown);
        this.entryGrid.RebuildItems();
    }

    /// <summary>
    /// 色情報
    /// </summary>
    private sealed class PaletteEntry
    {
        /// <summary>
        /// Stays null for a file entry until RefreshEntries first loads it.
        /// </summary>
        public ColorPalette Palette; // 色レコードコレクション

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PaletteEntry(ColorPalette colorSet)
        {
            // The name is copied once, so renaming the palette later does not change its combo-box
            // text.
            this.DisplayName = colorSet.GetPaletteName();
            this.Palette = colorSet;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PaletteEntry(string name, string filePath)
        {
            this.DisplayName = name; // リスト内表示用名
            this.FilePath = filePath; // ファイルパス
        }

        /// <summary>
        /// FilePath stays empty for built-in entries; they never reach the file-loading branch,
        /// because their Palette is already set.
        /// </summary>
        public string DisplayName = string.Empty;
        public string FilePath = string.Empty;

        /// <summary>
        /// 文字列化
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}
