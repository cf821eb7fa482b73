using System.Collections.Generic;
using System.IO;
using System;
using System.Windows.Forms;

/// <summary>This class holds the color state shared by the screens and shows those screens.</summary>
public sealed class ColorContext
{
    #region Events
    /// <summary>This method adds a handler that is called when the current color is set.</summary>
    /// <param name="handler">The handler to add.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddColorChangedHandler(EventHandler handler)
    {
         // Synchronized locks this instance, so concurrent subscriptions cannot lose a handler.
         myColorChanged += handler;
    }

    /// <summary>This method removes a handler that is called when the current color is set.</summary>
    /// <param name="handler">The handler to remove.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveColorChangedHandler(EventHandler handler)
    {
         myColorChanged -= handler;
    }

    /// <summary>This method calls the handlers for the current color.</summary>
    public void RaiseColorChanged()
    {
        if (myColorChanged != null)
        {
            // Handlers receive null args, not EventArgs.Empty.
            myColorChanged(this, null);
        }
    }

    /// <summary>This method adds a handler for the second event.</summary>
    /// <param name="handler">The handler to add.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddSavedHandler(EventHandler handler)
    {
         mySaved += handler;
    }

    /// <summary>This method removes a handler for the second event.</summary>
    /// <param name="handler">The handler to remove.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveSavedHandler(EventHandler handler)
    {
         mySaved -= handler;
    }

    /// <summary>This method calls the handlers for the second event.</summary>
    public void RaiseSaved()
    {
        if (mySaved != null)
        {
            mySaved(this, null);
        }
    }

    /// <summary>This method adds a handler that is called on <see cref="NotifyChanged"/>.</summary>
    /// <param name="handler">The handler to add.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddChangedHandler(EventHandler handler)
    {
         myChanged += handler;
    }

    /// <summary>This method removes a handler that is called on <see cref="NotifyChanged"/>.</summary>
    /// <param name="handler">The handler to remove.</param>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveChangedHandler(EventHandler handler)
    {
         myChanged -= handler;
    }

    /// <summary>This method calls the handlers for changes.</summary>
    private void RaiseChanged()
    {
        if (myChanged != null)
        {
            myChanged(this, null);
        }
    }
    #endregion

    #region Read/Write Color
    /// <summary>This method gets the current color choice.</summary>
    /// <returns>Current color.</returns>
    public ColorItem GetCurrentColor()
    {
        return Store.GetOptions().GetCurrentColor();
    }

    /// <summary>This method sets the current color choice.</summary>
    /// <param name="pair">A <see cref="ColorItem"/> instance to use.</param>
    public void SetCurrentColor(ColorItem pair)
    {
        Store.GetOptions().SetCurrentColor(pair);
        // The color is stored before raising the event, so handlers that call GetCurrentColor see
        // the new value.
        RaiseColorChanged();
    }
    #endregion

    #region Read/Write Palettes
    /// <summary>This method gets the current palette.</summary>
    /// <returns>The current palette.</returns>
    public ColorPalette GetPalette()
    {
        return Store.GetPalette();
    }

    /// <summary>This method gets the root directory.</summary>
    /// <returns>The root directory.</returns>
    public string GetStartupFolder()
    {
        return myRootDirectory;
    }

    /// <summary>This method gets the file name of the settings file.</summary>
    /// <returns>A string holding a fully qualified file name for the settings.</returns>
    public string GetSettingsPath()
    {
        if (!string.IsNullOrEmpty(myRootDirectory))
        {
            // The settings file name includes the executable's file name. An empty root gives an
            // empty path.
            return myRootDirectory + StringTable.Get(356903469) + Path.GetFileName(Application.ExecutablePath) + StringTable.Get(356898251);
        }
        return string.Empty;
    }

    /// <summary>This method gets the name of the directory holding color palettes.</summary>
    /// <returns>A string holding a fully qualified directory name that holds color palettes.</returns>
    public string GetPalettesFolder()
    {
        if (!string.IsNullOrEmpty(myRootDirectory))
        {
            return myRootDirectory + StringTable.Get(356898298);
        }
        return string.Empty;
    }

    /// <summary>This method gets the directory the file dialogs open in.</summary>
    /// <returns>The directory holding color palettes.</returns>
    public string GetLastDirectory()
    {
        return GetPalettesFolder();
    }

    /// <summary>This method gets the name of the directory holding user data.</summary>
    /// <returns>A string holding a fully qualified directory name.</returns>
    public string GetCustomFolder()
    {
        if (!string.IsNullOrEmpty(myRootDirectory))
        {
            return myRootDirectory + StringTable.Get(356898280);
        }
        return string.Empty;
    }

    /// <summary>This method gets the available known color palette inventories.</summary>
    /// <returns>List of known color palette inventories.</returns>
    public List<ColorPointList> GetPaletteFiles()
    {
        return myPaletteInventories;
    }

    /// <summary>This method gets the current palette as points relative to its first color.</summary>
    /// <returns>A new point list made from the current palette.</returns>
    public ColorPointList GetFavoritePoints()
    {
        ColorPointList points = new ColorPointList();
        points.AddValues(GetPalette());
        return points;
    }

    /// <summary>This method sets the root location.</summary>
    /// <param name="rootDirectory">A <see cref="string"/> instance to use.</param>
    /// <returns>True if successful.</returns>
    public bool InitializeFolder(string rootDirectory)
    {
        try
        {
            // Remember the root directory and initialize.
            if (!string.IsNullOrEmpty(rootDirectory))
            {
                // A folder is used as given, and a file path contributes its folder. If neither
                // exists, the previous root is kept, which starts as the startup path.
                if (Directory.Exists(rootDirectory))
                {
                    myRootDirectory = rootDirectory;
                }
                else if (File.Exists(rootDirectory))
                {
                    myRootDirectory = Path.GetDirectoryName(rootDirectory);
                }
            }
            Store.Load(GetSettingsPath());
            // A palette still empty after loading is seeded with the known colors.
            if (GetPalette().Count < 1)
            {
                GetPalette().AddKnownColors();
            }

            // Get the saved set of palettes.
            ScanPaletteFiles();
            return true;
        }
        catch { }
        return false;
    }

    /// <summary>This method writes the settings file.</summary>
    /// <returns>True if successful.</returns>
    public bool SaveSettings()
    {
        try
        {
            // Write the settings file.
            if (!Store.Save(GetSettingsPath()))
            {
                return false;
            }
            return true;
        }
        catch { }
        return false;
    }

    /// <summary>This method writes the settings file and tells the subscribers that the context has closed.</summary>
    public void CloseContext()
    {
        SaveSettings();
        RaiseSaved();
    }

    /// <summary>This method refreshes the inventory of palettes.</summary>
    public void ScanPaletteFiles()
    {
        try
        {
            // An empty folder path returns before Clear, so the previous inventory is kept.
            string root = GetPalettesFolder();
            if (string.IsNullOrEmpty(root))
            {
                return;
            }

            PresetFile reader = new PresetFile();
            myPaletteInventories.Clear();
            // Stock lists always come first, followed by whatever the files provide.
            myPaletteInventories.AddRange(ColorPointList.GetStock());
            List<string> folders = new List<string>();
            folders.Add(root);
            // This is a breadth-first walk over every subfolder depth. The list acts as a queue
            // that grows while it is read. If a folder cannot be listed, the catch ends the scan
            // there and keeps what was added so far.
            for (int i = 0; i < folders.Count; i++)
            {
                string path = folders[i];
                foreach (string folderName in Directory.GetDirectories(path))
                {
                    folders.Add(folderName);
                }
                foreach (string fileName in Directory.GetFiles(path))
                {
                    // The extension match ignores case.
                    if (fileName.EndsWith(StringTable.Get(356897816), StringComparison.InvariantCultureIgnoreCase))
                    {
                        List<ColorPointList> pals = new List<ColorPointList>();
                        // Each file gets its own list, so a failed read adds nothing.
                        if (reader.LoadSections(fileName, pals) && pals.Count > 0)
                        {
                            myPaletteInventories.AddRange(pals);
                        }
                    }
                }
            }
        }
        catch { }
    }
    #endregion

    #region Screens
    /// <summary>This method tells the subscribers that something changed.</summary>
    public void NotifyChanged()
    {
        RaiseChanged();
    }

    /// <summary>This method shows the screen that was selected last.</summary>
    public void ShowCurrentView()
    {
        // Index 0 means the editor. Any other value shows the viewer.
        if (Store.GetSelectedIndex() == 0)
        {
            ShowEditorView();
            return;
        }
        ShowViewerView();
    }

    /// <summary>This method displays the color editor screen.</summary>
    public void ShowEditorView()
    {
        // The other screen is hidden first, so only one screen shows at a time.
        if (myScreenMgr != null)
        {
            myScreenMgr.Reset();
            myScreenMgr.Hide();
        }

        // The form is created once and reused. SetContext runs only on creation.
        if (myScreenColor is null)
        {
            myScreenColor = new ColorPickerForm();
            myScreenColor.SetContext(this);
        }

        // The index is stored before showing, so ShowCurrentView reopens this screen.
        Store.SetSelectedIndex(0);
        myScreenColor.LoadFromContext();
        myScreenColor.Show();
        // DoEvents pumps pending messages so the form is shown before it is brought to front and
        // activated.
        Application.DoEvents();
        myScreenColor.BringToFront();
        Application.DoEvents();
        myScreenColor.Activate();
    }

    /// <summary>This method displays the viewer screen.</summary>
    public void ShowViewerView()
    {
        if (myScreenColor != null)
        {
            myScreenColor.Reset();
            myScreenColor.Hide();
        }

        if (myScreenMgr is null)
        {
            myScreenMgr = new MainForm();
            myScreenMgr.SetDocument(this);
        }

        Store.SetSelectedIndex(1);
        myScreenMgr.LoadDocumentState();
        myScreenMgr.Show();
        Application.DoEvents();
        myScreenMgr.BringToFront();
        Application.DoEvents();
        myScreenMgr.Activate();
    }
    #endregion

    #region Data Members
    private EventHandler myColorChanged;
    private EventHandler mySaved;
    private EventHandler myChanged;
    private ColorPickerForm myScreenColor;
    private MainForm myScreenMgr;
    public ColorSchemeSettings Store = new ColorSchemeSettings();
    /// <summary>
    /// The root starts as the startup path until InitializeFolder changes it.
    /// </summary>
    private string myRootDirectory = Application.StartupPath;
    private List<ColorPointList> myPaletteInventories = new List<ColorPointList>();
    #endregion
}
