/*
 * Hosts the main editing window for a schematic dataset: the left pane shows the dataset's items
 * either as a tree (projectTreeView) or as a grouped list (projectListView), and the right pane
 * shows one editor control per item kind inside tab pages. Selecting an item in either view runs
 * SetSelectedItem and then SelectObject, which picks the tab pages and calls InvokeEdit on the
 * matching editor. The editors raise create, cancel and change events back to the form. The form
 * then rebuilds nodes through DatasetLoader and reselects items by their text path built with
 * GetNamePath. The shared flag _ignoreEvents is set around bulk reloads so that the view event
 * handlers return early instead of re-entering the selection logic. Window geometry, the view mode
 * and the last selected item of each dataset are restored from Properties.Settings in the Load
 * handler and written back in the FormClosing handler.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SystemUI;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using SchematicDatasetEditor.CustomControls;

namespace SchematicDatasetEditor.Dialogs
{
	/// <summary>
	/// Both project views live in the left split panel and only one of them is visible at a time.
	/// Most commands act on whichever item is selected in the visible view, so nearly every handler
	/// starts from GetSelectedProjectViewItem or SelectItemInProjectView.
	/// </summary>
	public class SchematicDatasetEditorDialog :  System.Windows.Forms.Form
	{
        /// <summary>
        /// Native entry point that menuItem_DiagramClass_ImportFromFeatureLayers_Click calls with
        /// this form's window handle as owner and the selected diagram class. Only a true result
        /// makes the caller reload that diagram class. By default the bool return is marshalled as
        /// a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("SchematicUILib.dll"), PreserveSig]
        static extern bool ImportLayersDialog(IntPtr hWnd, [MarshalAs(UnmanagedType.Interface)] ISchematicDiagramClass diagramClass);

        #region Private Members

        /// <summary>
        /// Splash screen handed in by the caller. It is lent to DatasetLoader only while the
        /// startup load runs, and the Load handler closes it if it is still visible.
        /// </summary>
        private SplashScreen _splash;
        /// <summary>
        /// Decides which view the selection helpers read and write: GetSelectedProjectViewItem,
        /// SelectItemInProjectView, GetReselectNamePath and SaveLastSelectedItem all branch on it.
        /// Only ShowProjectView assigns it, which keeps it in step with the visibility of the two
        /// views.
        /// </summary>
        private bool _isProjectTreeView = true; // true, if current view is the tree view; flase, if it is the list view;  
        /// <summary>
        /// Set by AfterLoadingDataset from the loader, and forced to true when no dataset is
        /// loaded. It suppresses the save prompts, the new-item handlers, the edit and new menu
        /// entries, and the class context menus in the list view.
        /// </summary>
        private bool _isReadOnly = false;

        /// <summary>
        /// Wraps the resource manager and is used for localized form texts, for macro replacement
        /// in messages and for stripping menu texts down to dialog captions.
        /// </summary>
        private ResourceUtilities _resUtils;
        /// <summary>
        /// Created in the Load handler rather than in the constructor. It supplies the window
        /// title, the new-class test in DeleteObject and the data source snapshots used by the
        /// import handlers.
        /// </summary>
        private SchematicUtilities _schematicUtils;
        private DatasetLoader _datasetLoader;
        /// <summary>
        /// First item of the status strip, assigned in the Load handler. The
        /// DisplayStatusDescription overloads return early while it is null, so status updates made
        /// before Load do nothing.
        /// </summary>
        private ToolStripStatusLabel _statusLabel;
        /// <summary>
        /// List item that corresponds to the tree selection at the moment the list view is shown.
        /// It is cleared whenever the tree view is shown again.
        /// </summary>
        private ListViewItem _homeListViewItem = null;
        /// <summary>
        /// While true, AfterSelect, BeforeExpand and ItemSelectionChanged return without doing
        /// anything. Code that reloads or removes many nodes sets it first and clears it
        /// afterwards. The selection helpers call SetSelectedItem directly, so explicit reselection
        /// still works while the flag is set.
        /// </summary>
        private bool _ignoreEvents = false;
        /// <summary>
        /// Updated on every handled AfterSelect. CorrespondingTreeNode uses it to choose between
        /// several tree nodes that share a list item's name.
        /// </summary>
        private TreeNode _lastSelectedTreeNode = null;
        /// <summary>
        /// Snapshot taken by SaveRestoreSelectedItem(true) before a reload or before a new-item
        /// editor opens, and used by SaveRestoreSelectedItem() afterwards. In list view it holds a
        /// bare item name instead of a full path. The cancel handlers replace an empty value with
        /// the dataset node's path.
        /// </summary>
        private string SaveRestore_selectedItemNamePath = null;
        /// <summary>
        /// Expansion state of the saved tree node. On restore it is applied only when the current
        /// view is the tree and the reselection succeeded.
        /// </summary>
        private bool SaveRestore_nodeIsExpanded = false;
        private bool SaveRestore_isProjectTreeView = true;

        // m_lastSelectedItems remembers the last selected datasets and their last selected items (diagram class or element class)
        // Key is the datset name, Value are the last selected items; 
        // stored in Settings.Default.LastSelectedItem_Keys and Settings.Default.LastSelectedItem_Values
        private IDictionary<string, string> m_lastSelectedItems = null;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent runs first so that every designer control exists before localized
        /// strings are applied and handlers are attached. All setup that depends on data or
        /// settings waits until the Load handler.
        /// </summary>
        public SchematicDatasetEditorDialog(SplashScreen splash)
		{
			//
			// Windows Form-Designer Unterstuetzung
			//
			InitializeComponent();

			_splash = splash;
            // The resource manager given here supplies the strings that LoadResourceStrings
            // applies to the form's controls on the next line.
            _resUtils = new ResourceUtilities(global::SchematicDatasetEditor.Properties.Resources.ResourceManager);
			_resUtils.LoadResourceStrings(this);

            // mirror image picture if Right-to-Left is chosen
            if (RightToLeft == RightToLeft.Yes)
            { // Right-to-Left is chosen
                // Attribute icons are mirrored horizontally for right-to-left layouts. Only these
                // keys are listed, so the other icons keep their orientation.
                string[] keys = new string[] { 
                    "AttributeConstant", "AttributeDynamic", "AttributeField", "AttributeFormatted",
                    "AttributeFunction", "AttributeGeometry", "AttributeProperty", "AttributeQuery",
                    "AttributeScript", "AttributeStatic" };

                // The ImageList indexer returns a new bitmap, so flipping it leaves the stored
                // image unchanged. Each flipped copy is therefore written back under the same key.
                // Re-adding moves the image to the end of the list, which is harmless because all
                // lookups here use keys, not indexes.
                foreach (string key in keys)
                {
                    Image small = smallImageList.Images[key];
                    small.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    smallImageList.Images.RemoveByKey(key);
                    smallImageList.Images.Add(key, small);

                    // The large list gets the same treatment, so the picture above the properties
                    // pane matches the mirrored small icons used in the tree, list and status bar.
                    Image large = largeImageList.Images[key];
                    large.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    largeImageList.Images.RemoveByKey(key);
                    largeImageList.Images.Add(key, large);
                }
            }

            #region Form

			// The closing handler can cancel the close when a requested save fails. It also writes
			// window geometry and the last selected items to the settings.
			FormClosing +=new FormClosingEventHandler(SchematicDatasetEditorDialog_FormClosing);

            #endregion

			#region Tree View

			// The data sources folder is filled lazily when it is first expanded. AfterSelect is
			// wired in InitializeComponent, not here.
			projectTreeView.BeforeExpand += new TreeViewCancelEventHandler(projectTreeView_BeforeExpand);
            // Context menu commands act on the selected node. Selecting the node under a
            // right-click makes them target the node the user clicked instead of the previous
            // selection.
            projectTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(projectTreeView_NodeMouseClick);

			#endregion

            #region List View

            // Fires for both selection and deselection. The handler acts only on the selected
            // case.
            projectListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(projectListView_ItemSelectionChanged);

            #endregion

            #region Project Views Button and Menu item

            // The toolbar button and all five view menu items share SetProjectView, which tells
            // them apart by sender. A click on the button itself cycles through views instead of
            // picking one.
            projectToolStripSplitButton_Views.ButtonClick += new EventHandler(SetProjectView);

            viewsMenuItem_Tree.Click += new EventHandler(SetProjectView);
            viewsMenuItem_Tiles.Click += new EventHandler(SetProjectView);
            viewsMenuItem_LargeIcons.Click += new EventHandler(SetProjectView);
            viewsMenuItem_SmallIcons.Click += new EventHandler(SetProjectView);
            viewsMenuItem_Details.Click += new EventHandler(SetProjectView);

            #endregion

            #region Delete Buttons and Menu Items

            // All five delete entries share DeleteObject. It deletes the item selected in the
            // project view and uses the clicked menu item only for the dialog captions.
            menuItem_Attribute_Delete.Click += new EventHandler(DeleteObject);
            menuItem_DataSource_Delete.Click += new EventHandler(DeleteObject);
            menuItem_DiagramClass_Delete.Click += new EventHandler(DeleteObject);
            menuItem_Edit_Delete.Click += new EventHandler(DeleteObject);
            menuItem_ElementClass_Delete.Click += new EventHandler(DeleteObject);
           
            #endregion

            // The dataset context menu's Save reuses the toolbar handler, so both paths reset the
            // editors' change flags in the same way.
            menuItem_Dataset_Save.Click += new EventHandler(projectToolStripButton_Save_Click);

            #region EditAssociations Custom Contol

            // Association changes trigger a reload of the affected diagram classes. The other two
            // events navigate to an item and update the status bar.
            editAssociations1.OnAssociationsChanged += new EventHandler<EditAssociations.OnAssociationsChangedEventArgs>(editAssociations1_OnAssociationsChanged);
            editAssociations1.OnShowSelectedItem += new EventHandler<EditAssociations.OnShowSelectedItemEventArgs>(editAssociations1_OnShowSelectedItem);
            editAssociations1.OnUpdateStatusDescription += new EventHandler<SchematicDatasetEditor.CustomControls.EditAssociations.OnUpdateStatusDescriptionEventArgs>(editAssociations1_OnUpdateStatusDescription);

            #endregion

            #region New DiagramClass

            // Creating an item follows the same cycle for every kind: a menu click opens the
            // editor with a temporary item, OnCreate inserts the real node and selects it, and
            // OnCancel restores the selection saved when the editor opened.
            menuItem_Dataset_NewDiagramClass.Click += new EventHandler(menuItem_NewItem_NewDiagramClass_Click);
            editDiagramClass1.OnCreate += new EventHandler<EditDiagramClass.OnCreateEventArgs>(editDiagramClass1_OnCreate);
            editDiagramClass1.OnCancel += new EventHandler(editDiagramClass1_OnCancel);

            #endregion

            #region New ElementClass

            // Three menus share one handler, which chooses the parent of the new element class
            // from the current selection.
            menuItem_Dataset_NewElementClass.Click += new EventHandler(menuItem_NewItem_NewElementClass_Click);
            menuItem_DiagramClass_NewElementClass.Click += new EventHandler(menuItem_NewItem_NewElementClass_Click);
            menuItem_ElementClass_NewElementClass.Click += new EventHandler(menuItem_NewItem_NewElementClass_Click);
            editElementClass1.OnCreate += new EventHandler<EditElementClass.OnCreateEventArgs>(editElementClass1_OnCreate);
            editElementClass1.OnCancel += new EventHandler(editElementClass1_OnCancel);

            #endregion

            #region New Attribute

            // Both class context menus reach the same handler, which accepts only a selected
            // diagram class or element class as parent.
            menuItem_DiagramClass_NewAttribute.Click += new EventHandler(menuItem_NewItem_NewAttribute_Click);
            menuItem_ElementClass_NewAttribute.Click += new EventHandler(menuItem_NewItem_NewAttribute_Click);
            editAttribute1.OnCreate += new EventHandler<EditAttribute.OnCreateEventArgs>(editAttribute1_OnCreate);
            editAttribute1.OnCancel += new EventHandler(editAttribute1_OnCancel);

            #endregion

            #region New DataSource

            menuItem_DataSources_NewDataSource.Click += new EventHandler(menuItem_NewItem_NewDataSource_Click);
            editDataSource1.OnCreate += new EventHandler<EditDataSource.OnCreateEventArgs>(editDataSource1_OnCreate);
            editDataSource1.OnCancel += new EventHandler(editDataSource1_OnCancel);
            // Raised when a data source is assigned to another parent, so its tree node and list
            // item must be moved.
            editDataSource1.OnParentChanged += new EventHandler<EditDataSource.OnParentChangedEventArgs>(editDataSource1_OnParentChanged);

            #endregion

            #region New ExternalReference

            // The editor's OnShowSelectedItem switches to the tree view before selecting, because
            // it passes a tree node.
            menuItem_ExternalReferences_NewExternalReference.Click += new EventHandler(menuItem_NewItem_NewExternalReference_Click);
            editReference1.OnCreate += new EventHandler<EditReference.OnCreateEventArgs>(editReference1_OnCreate);
            editReference1.OnCancel += new EventHandler(editReference1_OnCancel);
            editReference1.OnShowSelectedItem += new EventHandler<EditReference.OnShowSelectedItemEventArgs>(editReference1_OnShowSelectedItem);

            #endregion
        }

		#endregion

        #region Form/Control Events
        /// <summary>
        /// The form stays hidden and view events are suppressed while settings, views and the
        /// optional command-line dataset are prepared. The form is shown only at the end, so the
        /// user never sees the intermediate states. If opening from the command line is cancelled,
        /// the form closes before it is ever shown.
        /// </summary>
        private void SchematicDatasetEditorDialog_Load(object sender, EventArgs e)
		{
            Visible = false;
            _ignoreEvents = true;

            // Supplies the assembly title used as the window caption.
            _schematicUtils = new SchematicUtilities();
			Text = _schematicUtils.AssemblyTitle;

            // Both views fill the same panel. ShowProjectView decides which of them is visible.
            projectTreeView.Dock = DockStyle.Fill;
            projectListView.Dock = DockStyle.Fill;

            // restore window size, state and location
            Size = Properties.Settings.Default.DatasetEditorWindowSize;
            // The window state is restored after the size, so a maximized window keeps the stored
            // normal size for when it is restored.
            WindowState = Properties.Settings.Default.DatasetEditorWindowState;
            // A stored location of (0,0) is treated as "not set", and the designer's start
            // position is kept in that case.
            if (Properties.Settings.Default.DatasetEditorWindowLocation != new Point(0, 0))
                Location = Properties.Settings.Default.DatasetEditorWindowLocation;

            // The setting is a tri-state CheckState. Only Checked shows lines, so Indeterminate
            // counts as off.
            projectTreeView.ShowLines = (Properties.Settings.Default.ShowTreeLines == CheckState.Checked);

            // restore project view and categorized view
            if (Properties.Settings.Default.ShowProjectTree)
                ShowProjectView(true);
            else
                SetCategorizedView(Properties.Settings.Default.CategorizedView);

            // Relies on the status label being the strip's first item, as InitializeComponent adds
            // it. The "as" cast leaves the field null for any other item type.
            _statusLabel = projectStatusStrip.Items[0] as ToolStripStatusLabel;

            // The tab control stays hidden until an item with its own editor is selected.
            // ShowTabPages makes it visible.
            propertiesTabControl.Visible = false; // Hide special tabPages but tabPage_Properties_DiagramClass
			projectToolStripButton_Verify.Visible = false;
			projectToolStripButton_Save.Visible = false;
            projectListView.HeaderStyle = ColumnHeaderStyle.None;

            // All items and groups are cleared so that only nodes created by DatasetLoader appear.
            projectTreeView.Nodes.Clear();
            projectListView.Items.Clear();
            projectListView.Groups.Clear();

            // set references already here to avoid NotInitialized exceptions
            editDiagramClass1.ItemLabel = itemLabel;
            // The editors use these shared header controls to show the item being created. They
            // are assigned before any InvokeEdit can run.
            editElementClass1.ItemPictureBox = itemPictureBox;
            editElementClass1.LargeImageList = largeImageList;
            editElementClass1.ItemLabel = itemLabel;
            editAttribute1.ItemPictureBox = itemPictureBox;
            editAttribute1.LargeImageList = largeImageList;
            editAttribute1.ItemLabel = itemLabel;
            editDataSource1.ItemPictureBox = itemPictureBox;
            editDataSource1.LargeImageList = largeImageList;
            editDataSource1.ItemLabel = itemLabel;

            projectDropDownButton_New.Visible = false;

            // Passing null hides all edit and new commands, because no dataset is loaded yet.
            EnableEditing(null);

            // remove special TabPages but tabPage_Properties_DiagramClass
            foreach (TabPage tabPage in propertiesTabControl.TabPages)
                if (tabPage != tabPage_Properties_DiagramClass)
                    propertiesTabControl.TabPages.Remove(tabPage);

            // The loader receives the form so that it can fill both project views and read their
            // settings.
            _datasetLoader = new DatasetLoader(this);
            _datasetLoader.SplashScreen = _splash;

            #region File associations 

            // Empty unless the program was started with a dataset path, for example through a file
            // association.
            string commandline = GetCommandLineArgument();

            if (commandline.Length > 0)
            { // file association
                // The Open button stays hidden while the command-line dataset loads. It is shown
                // again only if the loader returns null from the open call.
                projectToolStripSeparator_Open.Visible = false;
                projectToolStripButton_Open.Visible = false;

                // open the Schematic Dataset and save its gxPath in gxPath
                projectToolStripButton_Open.Visible = (_datasetLoader.OpenSchematicDatasetFromGxPath(commandline) == null);

                // A cancelled open closes the form right away. Returning here skips showing the
                // form and leaves _ignoreEvents set, which no longer matters once the form is
                // closing.
                if (_datasetLoader.IsCanceled)
                {
                    Close(); // opening the Schematic Dataset was canceled
                    return;
                }

                // Separator shown again, so that it divides the Open button from the Views button
                // when that button reappears.
                projectToolStripSeparator_Open.Visible = true;

                // Runs while _ignoreEvents is still true. The initial selection still reaches the
                // editors, because SelectItemInProjectView calls SetSelectedItem itself.
                AfterLoadingDataset();
            }

            #endregion File associations 

            // show Form
            Visible = true;

            // restore SplitterDistance
            projectSplitContainer.SplitterDistance = Properties.Settings.Default.SplitterDistance_ProjectView;

            // Cleared only after the splitter has been restored, so layout changes made during
            // startup cannot trigger selection handlers.
            _ignoreEvents = false;

            // if an opening SplashScreen is still visible, close it now
            if (_splash != null && _splash.Visible)
                _splash.Close();
            // The loader drops its reference, so that later Open commands do not report progress
            // to a splash screen that has already closed.
            _datasetLoader.SplashScreen = null;
		}

        /// <summary>
        /// Returns the dataset path passed on the command line, or an empty string. With one
        /// argument (the program alone) it returns empty, and with two it returns the second. With
        /// more it assumes that an unquoted path containing spaces was split apart, and it re-reads
        /// the raw command line after the program part.
        /// </summary>
        private string GetCommandLineArgument()
        {
            string[] args = System.Environment.GetCommandLineArgs();
            if (args.Length < 2) // file association (e.g. "C:\Program Files\SchematicDatasetEditor\SchematicDatasetEditor.exe")
                return string.Empty;
            if (args.Length == 2) // file association (e.g. "C:\Program Files\SchematicDatasetEditor\SchematicDatasetEditor.exe" "C:\Documents and Settings\User\My Documents\SchematicDataset.ssd")
                return args[1];

            // file association with more than one argument should only happen, if the file path includes one or more spaces
            // (e.g. "C:\Program Files\SchematicDatasetEditor\SchematicDatasetEditor.exe" C:\Documents and Settings\User\My Documents\SchematicDataset.ssd)"
            string commandline = System.Environment.CommandLine;
            string rightCommand = string.Empty;

            // The search starts at index 1 to skip the opening quote of a quoted program path and
            // find its closing quote. For `"C:\App\Ed.exe" C:\My Docs\a.ssd` the text after that
            // quote is ` C:\My Docs\a.ssd`, which the Trim below turns into `C:\My Docs\a.ssd`.
            int index = commandline.IndexOf('\"', 1);
            if (index >= 0)
                rightCommand = commandline.Substring(index + 1);
            else
            {
                // If the program path is not quoted, everything after the first space is taken as
                // the argument. This also covers an unquoted program path with an unquoted data
                // path.
                index = commandline.IndexOf(" ");
                if (index >= 0)
                    rightCommand = commandline.Substring(index + 1);
            }

            // Removes the space that follows the program part, so the path starts with its first
            // character.
            rightCommand = rightCommand.Trim();
            return rightCommand;
        }

        /// <summary>
        /// Offers to save only when the dataset is editable and has changes. Choosing Yes with a
        /// failing save cancels the close. Choosing No closes without saving. Settings are written
        /// only when the close goes ahead.
        /// </summary>
        void SchematicDatasetEditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_isReadOnly)
            {
                if (_datasetLoader.SchematicDatasetHasChanged)
                {
                    if (MessageBox.Show(this, Properties.Resources.message_SaveDataset,
                        Properties.Resources.message_SaveDataset_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        if (!SaveSchematicDataset())
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }

            // The state is stored separately from the bounds. The Load handler restores the size
            // first and the state second.
            Properties.Settings.Default.DatasetEditorWindowState = WindowState;
            // In Normal state the live size and location are stored. In any other state
            // RestoreBounds is stored instead, so a window closed while maximized reopens with its
            // earlier normal geometry rather than the screen's size.
            if (WindowState == FormWindowState.Normal)
            {
                Properties.Settings.Default.DatasetEditorWindowSize = Size;
                Properties.Settings.Default.DatasetEditorWindowLocation = Location;
            }
            else
            {
                Properties.Settings.Default.DatasetEditorWindowSize = RestoreBounds.Size;
                Properties.Settings.Default.DatasetEditorWindowLocation = RestoreBounds.Location;
            }

            // save SplitterDistance
            Properties.Settings.Default.SplitterDistance_ProjectView = projectSplitContainer.SplitterDistance;

            // Must come before Save, because it copies the in-memory dictionary into the settings
            // strings that Save persists.
            WriteLastSelectedItems();

            // save settings
            Properties.Settings.Default.Save();
        }

        #endregion Form/Control Events

        #region TreeView Events

        /// <summary>
        /// The node is selected on the right mouse button only. Left clicks are already selected by
        /// the tree itself.
        /// </summary>
        private void projectTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        { // select the node, the mouse was righ-clicked
            if (e.Button == MouseButtons.Right)
                projectTreeView.SelectedNode = e.Node;
        }

        /// <summary>
        /// The node is remembered even when it has no ProjectViewItem, so that
        /// CorrespondingTreeNode can compare against it later.
        /// </summary>
        private void projectTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_ignoreEvents || e.Node == null) return;

            _lastSelectedTreeNode = e.Node;
            SetSelectedItem(e.Node);
        }	

        /// <summary>
		/// Occurs before a tree node is expanded
		/// </summary>
		private void projectTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// The data sources folder starts with one placeholder child keyed "ExpansionNode". The
			// first expansion replaces it with the real data sources. After that the placeholder
			// is gone, so later expansions load nothing. The match relies on the folder's Name
			// being the localized plural resource text.
			if (_ignoreEvents || e.Node == null) return;

			if (e.Node.Name == Properties.Resources.item_DataSource_plural && e.Node.Nodes["ExpansionNode"] != null)
                _datasetLoader.TreeView_LoadDataSources(); // load data sources

        }

		#endregion

        #region ListView Events

        /// <summary>
        /// MultiSelect is off in the designer, so a selection change means one item was deselected
        /// and another selected. Only the selected item is handled.
        /// </summary>
        private void projectListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (_ignoreEvents || e.Item == null) return;

            // ? remove all DataSources Nodes and load the single children into the TreeView
            if (e.Item != null && e.Item.Selected)
            {
                // This placeholder item stands in for several data sources inside the data sources
                // group. Selecting it expands the group into the individual data sources instead
                // of editing anything.
                if (e.Item.Name == Properties.Resources.item_ListDataSources)
                {
                    if (e.Item.Group != null)
                    {
                        // The placeholder is removed with events suppressed, so the selection
                        // change caused by the removal is ignored. The individual data sources are
                        // loaded afterwards. Under Mono the whole step is posted with BeginInvoke
                        // after dropping the item's focus, as the code's own note explains.
                        MethodInvoker listDataSources = delegate
                        {
                            _ignoreEvents = true;
                            e.Item.Remove();
                            _ignoreEvents = false;
                            _datasetLoader.ListView_LoadDataSources(); // re-load more than one data source
                        };
                        // Mono raises this event while it is still selecting and focusing the clicked item: change the list once that is done
                        if (Type.GetType("Mono.Runtime") != null)
                            BeginInvoke((MethodInvoker)delegate { e.Item.Focused = false; listDataSources(); });
                        else
                            listDataSources();
                        // Returns without SetSelectedItem, because the placeholder has no
                        // schematic object to edit.
                        return;
                    }
                }
                else
                    SetSelectedItem(e.Item);
            }
        }

        #endregion

        #region Button Events (Project Tool Bar)

        /// <summary>
        /// Unsaved changes may be saved first. If the user chose to save and the save fails,
        /// opening is abandoned so the changes are not lost.
        /// </summary>
        private void projectToolStripButton_Open_Click(object sender, EventArgs e)
		{
            if (!_isReadOnly && _datasetLoader.SchematicDatasetHasChanged) // project has changed
                if (MessageBox.Show(this, Properties.Resources.message_SaveDataset,
                    Properties.Resources.message_SaveDataset_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    if (!SaveSchematicDataset()) return;

			// Hiding and showing the button again leaves it visible. The toggle only makes the
			// tool strip lay out and redraw it.
			projectToolStripButton_Open.Visible = false;
			projectToolStripButton_Open.Visible = true;
			// The toolbar is disabled during browsing, so no second Open or Save can start while
			// the dialog and the load run.
			projectToolStrip.Enabled = false;
            _ignoreEvents = true;
            
            // Events stay suppressed while the loader rebuilds both views, which avoids handling a
            // selection for every node it adds.
            _datasetLoader.BrowseToOpenSchematicDataset();
            
            _ignoreEvents = false;
            // Runs even when browsing was cancelled. With no dataset, AfterLoadingDataset makes
            // everything read-only and returns before selecting anything.
            AfterLoadingDataset();
			projectToolStrip.Enabled = true;
		}

        /// <summary>
        /// Applies the dataset's read-only state to the Save button and to all eight editors, then
        /// chooses the initial selection. It first tries the item remembered for this dataset.
        /// Otherwise it tries, in order: the first diagram class among the dataset node's children,
        /// the first element class there, the dataset node itself, and the tree's first root node.
        /// </summary>
        private void AfterLoadingDataset()
        {
            // check read-write-status of schematic dataset
            if (_datasetLoader.SchematicDataset != null)
            {
                _isReadOnly = _datasetLoader.IsReadOnly;
                projectToolStripButton_Save.Visible = !_isReadOnly;
                // Save stays disabled until an edit sets it, even though it is visible for a
                // writable dataset.
                projectToolStripButton_Save.Enabled = false;
            }
            else
            {
                // With no dataset loaded, the form is treated as read-only, so the new and edit
                // commands stay hidden.
                _isReadOnly = true;
                projectToolStripButton_Save.Visible = false;
            }

            // Every editor receives the same flag. An editor that was not updated here would keep
            // the previous dataset's state.
            editDiagramClass1.IsReadOnly = _isReadOnly;
            editAssociations1.IsReadOnly = _isReadOnly;
            editLayouts1.IsReadOnly = _isReadOnly;
            editRules1.IsReadOnly = _isReadOnly;
            editElementClass1.IsReadOnly = _isReadOnly;
            editAttribute1.IsReadOnly = _isReadOnly;
            editDataSource1.IsReadOnly = _isReadOnly;
            editReference1.IsReadOnly = _isReadOnly;

            if (_datasetLoader.SchematicDataset == null)
                return;

            // try to restore the last selected item (diagram class or element class) of the loaded dataset
            if (RestoreLastSelectedItem())
                return;

            // Reached only when there is no remembered item for this dataset or it can no longer
            // be selected.
            TreeNode datsetNode = _datasetLoader.SchematicDatasetNode;

            // Without a dataset node the roots are searched instead. Either way Nodes[0] below
            // exists, because the tree then holds at least the dataset node or a non-empty root
            // collection.
            TreeNodeCollection nodes = null;
            if (datsetNode != null)
                nodes = datsetNode.Nodes;
            else
                nodes = projectTreeView.Nodes;

            if (nodes != null && nodes.Count > 0)
            {
                // 1st try to select the 1st DiagramClass
                foreach (TreeNode node in nodes)
                {
                    // Only direct children are checked, so a diagram class nested deeper is not
                    // picked by this pass.
                    ProjectViewItem pvItem = node.Tag as ProjectViewItem;
                    if (pvItem != null && pvItem.ItemType == ItemType.DiagramClass)
                        if (SelectItemInProjectView(GetNamePath(node)))
                            return;
                }

                // 2nd: try to select the 1st ElementClass
                foreach (TreeNode node in nodes)
                {
                    // Runs only when no direct child diagram class could be selected.
                    ProjectViewItem pvItem = node.Tag as ProjectViewItem;
                    if (pvItem != null && pvItem.ItemType == ItemType.ElementClass)
                        if (SelectItemInProjectView(GetNamePath(node)))
                            return;
                }

                // 3rd: try to select the SchematicDatsetNode
                if (SelectItemInProjectView(GetNamePath(datsetNode)))
                    return;

                // 4th: try to select the 1st Node
                if (SelectItemInProjectView(GetNamePath(projectTreeView.Nodes[0])))
                    return;

                // 5th: try to select the Schematic Dataset
                if (datsetNode == null) return;

                // Last resort when nothing could be selected: the edit and new commands are at
                // least set up for the dataset item, so creating a first class stays possible.
                ProjectViewItem pvDatasetItem = datsetNode.Tag as ProjectViewItem;
                if (pvDatasetItem != null)
                    EnableEditing(pvDatasetItem);
            }
        }

        /// <summary>
        /// The result is ignored here. A failed save leaves the dataset's changed state to the
        /// loader.
        /// </summary>
        private void projectToolStripButton_Save_Click(object sender, EventArgs e)
        {
            SaveSchematicDataset();
        }

        /// <returns>true, if no dataset is loaded or the dataset was saved</returns>
        private bool SaveSchematicDataset()
        {
            // Reports success when nothing is loaded, so the closing and opening prompts can carry
            // on.
            if (_datasetLoader.SchematicDataset == null)
                return true;

            // The loader writes the dataset. Its result is returned after the editors have been
            // reset.
            bool ok = _datasetLoader.SaveSchematicDataset();

            // enable editing because the Schematic Layer Templates are not saved yet
            editDiagramClass1.EnableNonPersistedEditing();
            editElementClass1.EnableNonPersistedEditing();
            editAttribute1.EnableNonPersistedEditing();

            // The change flags of all eight editors are cleared after every save attempt, whatever
            // the result.
            editAssociations1.HasChanged = false;
            editAttribute1.HasChanged = false;
            editDataSource1.HasChanged = false;
            editDiagramClass1.HasChanged = false;
            editElementClass1.HasChanged = false;
            editLayouts1.HasChanged = false;
            editReference1.HasChanged = false;
            editRules1.HasChanged = false;

            return ok;
        }

        #endregion

        #region EditAssociation Custom Control Events

        /// <summary>
        /// One, more or all DiagramClasses' Associations have changed
        /// </summary>
        private void editAssociations1_OnAssociationsChanged(object sender, EditAssociations.OnAssociationsChangedEventArgs e)
        {
            // store the schematic object before Project View reload all DiagramClasses
            // to be able to restore the selected item after the reload
            SaveRestoreSelectedItem(true);

            // Reloading many classes can take a while. The wait cursor and the suppressed events
            // cover the whole rebuild.
            Cursor = Cursors.WaitCursor;
            _ignoreEvents = true;

            // The event says whether every diagram class must be rebuilt or only those it lists.
            // Each listed class is reloaded on its own.
            if (e.ReloadAllDiagramClasses)
                _datasetLoader.LoadDiagramClasses(false);
            else
                foreach (ISchematicDiagramClass diagramClass in e.DiagramClasses)
                    _datasetLoader.LoadDiagramClass(diagramClass, false);

            // The unassociated element classes folder is rebuilt after every association change,
            // whichever classes were reloaded.
            _datasetLoader.LoadUnnasociatedElementClasses(true);

            // Refreshes the diagram class editor's list of node element classes, which depends on
            // the associations that were just changed.
            editDiagramClass1.LoadNodeElementClasses();
            _ignoreEvents = false;
            Cursor = Cursors.Default;

            // select the previously selected schematic object
            SaveRestoreSelectedItem();
        }

        /// <summary>
        /// SelectedItemName contains the name of the item (e.g. DiagramClass) to be displaed with context menu 'Show in Project View'
        /// </summary>
        private void editAssociations1_OnShowSelectedItem(object sender, EditAssociations.OnShowSelectedItemEventArgs e)
        {
            // The event carries a bare item name. With no path separator in it,
            // SelectItemInProjectView searches the whole tree or list for that name.
            SelectItemInProjectView(e.SelectedItemName);
        }

        private void editAssociations1_OnUpdateStatusDescription(object sender, SchematicDatasetEditor.CustomControls.EditAssociations.OnUpdateStatusDescriptionEventArgs e)
        {
            DisplayStatusDescription(e.Item);
        }

        #endregion

        #region WinDialogs

        /// <summary>
        /// Returns a schematic layer or a schematic diagram class layer chosen by the user. It
        /// returns null when the dialog is cancelled or the selection is not a layer. A layer of
        /// any other type raises an exception that the method's own catch turns into a warning,
        /// also returning null. The status hint is cleared in the finally block whatever happens.
        /// </summary>
        public ILayer BrowseForSchematicLayer()
        {
            statusLabel.Text = Properties.Resources.GxDialog_SelectSchematicLayer_status;
            // Repainting the status strip now makes the hint visible before the modal dialog takes
            // over the message loop.
            statusLabel.Owner.Refresh();

            ILayer layer = null;

            try
            {
                // The layer filter limits the browser to layer files. Multi-select is off, so at
                // most one object comes back.
                IGxDialog dialog = new GxDialogClass();
                IGxObjectFilter objFilter = new GxFilterLayersClass();
                dialog.Title = Properties.Resources.GxDialog_SelectSchematicLayer;
                dialog.ButtonCaption = Properties.Resources.GxDialog_Button_Open;
                dialog.AllowMultiSelect = false;
                dialog.ObjectFilter = objFilter;

                IEnumGxObject selected = null;
                // The dialog takes the owner window as a 32-bit handle, hence ToInt32.
                if (dialog.DoModalOpen(this.Handle.ToInt32(), out selected))
                {
                    // Reset positions the enumeration before its first element, so Next returns
                    // the single selection.
                    selected.Reset();
                    IGxLayer gxlayer = selected.Next() as IGxLayer;
                    if (gxlayer != null)
                    {
                        layer = gxlayer.Layer;

                        // Accepts a layer that implements either schematic layer interface. The
                        // caller converts a diagram class layer into a template.
                        if (layer as ISchematicLayer == null && layer as ISchematicDiagramClassLayer == null)
                            throw new System.SystemException(_resUtils.ReplaceMacros(Properties.Resources.error_NotSchematicLayer, new string[] { layer.Name }));
                    }
                }
            }
            catch (Exception ex)
            {
                // The VerboseErrorMessages setting chooses between the full exception text with
                // stack trace and just the message.
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                layer = null;
            }
            finally
            {
                // Clears the status text instead of restoring it, unlike BrowseForFeatureClasses,
                // which puts back the previous text.
                statusLabel.Text = string.Empty;
            }

            return layer;
        }

        #endregion		

		#region Project Tool Bar Buttons and related Menu Item Events

        #region Delete Buttons and Menu Items

        // Delte Buttons and Menu Items
        private void DeleteObject(object sender, EventArgs e)
        {
            // The hard cast assumes that only menu items are wired to this handler. Their text
            // supplies the captions of the confirmation dialogs.
            ToolStripMenuItem clickedMenuItem = (ToolStripMenuItem)sender;
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null)
                return;

            #region Requests Before Execution

            // Set only when the item's class still holds rows. Its text becomes an extra Yes/No
            // confirmation before anything is deleted.
            string alertMessage = null;

            switch (pvItem.ItemType)
            {
                // A data source may be deleted only while unused. Its unused state is recomputed
                // first, under a wait cursor, because it may be out of date.
                case ItemType.DataSource:
                    // reset the CheckState to unused, because this cannot be guaranteed anymore, because a new diagram may have used the unused data source
                    this.Cursor = Cursors.WaitCursor;
                    pvItem.UpdateUnusedDataSource();
                    this.Cursor = Cursors.Default;

                    // A data source still in use is not deleted. The user gets a warning instead,
                    // and no further prompt follows.
                    if (!pvItem.IsUnusedDataSource)
                    {
                        MessageBox.Show(
                            _resUtils.ReplaceMacros(Properties.Resources.error_DeletingDataSource, new string[] { pvItem.Text }),
                            _resUtils.RemoveSpecialCharacters(((ToolStripMenuItem)sender).Text),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                    }
                    break;

                // Classes that are still new skip the row check. For an existing diagram class,
                // RowCount(null) counts all rows of its table, and a count above zero adds the
                // associated-diagrams warning. Exceptions from the count are ignored, so the
                // delete goes on without that warning.
                case ItemType.DiagramClass:
                    ISchematicDiagramClass schematicDiagramClass = pvItem.SchematicObject as ISchematicDiagramClass;
                    if (!_schematicUtils.IsNewClass(schematicDiagramClass))
                    {
                        ITable table = schematicDiagramClass as ITable;
                        if (table != null)
                        {
                            try
                            {
                                if (table.RowCount(null) > 0)
                                    alertMessage = _resUtils.ReplaceMacros(Properties.Resources.message_DeleteWithAssociatedDiagrams, new string[] { pvItem.Text, Properties.Resources.item_DiagramClass_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture) });
                            }
                            catch (Exception) { } // table may have been deleted
                        }
                    }
                    break;

                // Same check for element classes. Rows here lead to the associated-features
                // warning.
                case ItemType.ElementClass:
                    ISchematicElementClass schematicElementClass = pvItem.SchematicObject as ISchematicElementClass;
                    if (!_schematicUtils.IsNewClass(schematicElementClass))
                    {
                        ITable table = schematicElementClass as ITable;
                        if (table != null)
                        {
                            try
                            {
                                if (table.RowCount(null) > 0)
                                    alertMessage = _resUtils.ReplaceMacros(Properties.Resources.message_DeleteWithAssociatedFeatures, new string[] { pvItem.Text, Properties.Resources.item_ElementClass_singular.ToLower(System.Globalization.CultureInfo.CurrentUICulture) });
                            }
                            catch (Exception) { } // table may have been deleted
                        }
                    }
                    break;
            }

            // request confirmation of deleting Project View Item (if the item contains data and this data are about to be deleted)
            if (alertMessage != null)
            {
                // The second button (No) is the default, so pressing Enter does not confirm
                // deleting data.
                using (MessageBoxEx frmMessageBoxEx = new MessageBoxEx(alertMessage, _resUtils.RemoveSpecialCharacters(clickedMenuItem.Text), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                {
                    if (frmMessageBoxEx.ShowDialog(this) != DialogResult.Yes)
                        return;
                }
            }

            // Only diagram classes and element classes are queried for child classes. The count
            // comes from the container's enumeration of schematic object classes.
            bool hasChildren = false;
            int allChildrenCount = 0;
            if (pvItem.ItemType == ItemType.DiagramClass || pvItem.ItemType == ItemType.ElementClass)
            {
                ISchematicObjectClassContainer schematicObjectClassContainer = pvItem.SchematicObject as ISchematicObjectClassContainer;
                if (schematicObjectClassContainer != null)
                {
                    IEnumSchematicObjectClass enumChildren = schematicObjectClassContainer.SchematicObjectClasses;
                    if (enumChildren != null)
                        allChildrenCount = enumChildren.Count;

                    hasChildren = (allChildrenCount > 0);
                }
            }

            bool deleteWithChildren = false;
            if (hasChildren)
            {
                // The singular or plural child label follows the count. For example, one child
                // gives the singular wording and three children give the plural.
                string itemSubTypName = string.Empty;
                if (pvItem.ItemType == ItemType.DiagramClass)
                    itemSubTypName = (allChildrenCount == 1) ? Properties.Resources.item_ChildDiagramClass_singular : Properties.Resources.item_ChildDiagramClass_plural;
                else
                    itemSubTypName = (allChildrenCount == 1) ? Properties.Resources.item_ChildElementClass_singular : Properties.Resources.item_ChildElementClass_plural;

                using (MessageBoxEx frmMessageBoxEx = new MessageBoxEx(
                    _resUtils.ReplaceMacros(Properties.Resources.message_DeleteChildItems, new string[] { pvItem.Text, allChildrenCount.ToString(), itemSubTypName.ToLower(System.Globalization.CultureInfo.CurrentUICulture) }),
                    _resUtils.RemoveSpecialCharacters(clickedMenuItem.Text), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    // The Yes and No buttons are relabelled so the three choices read as "delete
                    // with children", "delete selected only" and "cancel".
                    frmMessageBoxEx.Yes = Properties.Resources.MessageBoxButton_DeleteWithChildItems;
                    frmMessageBoxEx.No = Properties.Resources.MessageBoxButton_DeleteSelectedItemOnly;

                    DialogResult dr = frmMessageBoxEx.ShowDialog(this);
                    // Cancel aborts and Yes deletes with children. No matches neither case, so
                    // deleteWithChildren stays false and only the selected item is deleted.
                    switch (dr)
                    {
                        case DialogResult.Cancel:
                            return;

                        case DialogResult.Yes:
                            deleteWithChildren = true;
                            break;
                    }
                }
            }

            #endregion Requests Before Execution

            // The path to select afterwards is computed while the item's node still exists,
            // because the sibling and parent lookups need it.
            string reselectNamePath = GetReselectNamePath();

            // The parent is captured before the deletion, so its list subitems can be refreshed
            // afterwards.
            ProjectViewItem parentPVItem = null;
            if (pvItem.TreeNode != null && pvItem.TreeNode.Parent != null)
            {
                TreeNode parentNode = ((TreeNode)pvItem.TreeNode).Parent;
                if (parentNode != null)
                    parentPVItem = parentNode.Tag as ProjectViewItem;
            }

            // Removing nodes changes the selection. Those events are ignored, and reselection
            // happens explicitly at the end.
            _ignoreEvents = true;
            pvItem.DeleteObject(deleteWithChildren);
            _ignoreEvents = false;

            // Deleting with children rebuilds every diagram class. Deleting a diagram class, or an
            // element class that had children, rebuilds only the unassociated element classes
            // folder. Other deletions rely on what DeleteObject changed in the views.
            if (deleteWithChildren)
                _datasetLoader.LoadDiagramClasses(true);
            else
                if (pvItem.ItemType == ItemType.DiagramClass || (pvItem.ItemType == ItemType.ElementClass && hasChildren))
                _datasetLoader.LoadUnnasociatedElementClasses(true);

            // The parent's list subitems are refreshed so its displayed counts match the remaining
            // children.
            if (parentPVItem != null)
                parentPVItem.UpdateListViewSubItems();

            // An empty path selects nothing and leaves the previous editor state in place.
            SelectItemInProjectView(reselectNamePath);
        }

        /// <summary>
        /// External references are deleted by their editor without the data checks above. The
        /// neighbour path is still taken first so a nearby item can be selected afterwards.
        /// </summary>
        private void menuItem_ExternalReference_Delete_Click(object sender, EventArgs e)
        { // delete only the External Reference (no furhter requests)
            string reselectNamePath = GetReselectNamePath();
            editReference1.Delete();
            SelectItemInProjectView(reselectNamePath);
        }

        /// <returns>the path of an item, that is to be selected after the object has been deleted</returns>
        private string GetReselectNamePath()
        {
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null)
                return string.Empty;

            string result = string.Empty;

            if (_isProjectTreeView)
            {
                if (pvItem.TreeNode.NextNode != null)
                    result = GetNamePath(pvItem.TreeNode.NextNode);
                else if (pvItem.TreeNode.Parent != null)
                    result = GetNamePath(pvItem.TreeNode.Parent);
            }
            else
            {
                // In list view a bare item name is returned, which SelectItemInProjectView
                // resolves by name.
                ListViewItem item = GetSelectedItem(projectListView);
                if (item != null && item.Group != null)
                {
                    foreach (ListViewItem listViewItem in item.Group.Items)
                    {
                        if (listViewItem == item)
                            continue;

                        // The loop takes the first item other than the selected one and stops
                        // there, whether or not it has a Name.
                        result = listViewItem.Name;
                        if (!string.IsNullOrEmpty(result))
                            break;

                        result = listViewItem.Text;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion

        #region Diagram Class Context Menu

        /// <summary>
        /// Asks first, with No as the default. The dataset is marked changed only when the class
        /// actually had a template to remove.
        /// </summary>
        private void menuItem_DiagramClass_ResetLayerTemplate_Click(object sender, EventArgs e)
        {
            using (MessageBoxEx frmMessageBoxEx = new MessageBoxEx(
                Properties.Resources.message_ResetLayerTemplate,
                _resUtils.RemoveSpecialCharacters(menuItem_DiagramClass_ResetLayerTemplate.Text), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
            {
                if (frmMessageBoxEx.ShowDialog(this) != DialogResult.Yes)
                    return;
            }

            ISchematicDiagramClass diagramClass = GetSelectedDiagramClass();
            if (diagramClass == null)
                return;

            if (diagramClass.SchematicLayerTemplate != null)
            {
                diagramClass.SchematicLayerTemplate = null;

                diagramClass.SchematicDataset.HasChanged = true; // needed to enable "Save" ToolStripButton
                // The Save button is enabled here directly, because this change does not pass
                // through an editor.
                projectToolStripButton_Save.Enabled = true;
            }
        }

        #region Import Layers

        /// <summary>
        /// Takes the template from a layer the user picks. A schematic layer is used directly,
        /// while a diagram class layer is converted with CloneAsTemplate. Cancelling or choosing
        /// another kind of layer changes nothing.
        /// </summary>
        private void menuItem_DiagramClass_ImportDefaultSymbology_Click(object sender, EventArgs e)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            // get the selected diagram class
            ISchematicDiagramClass diagramClass = GetSelectedDiagramClass();
            if (diagramClass == null)
                return;

            // browse for a schematic layer to be used as SchematicLayerTemplate
            ILayer layer = BrowseForSchematicLayer();

            ISchematicLayer schematicLayer = layer as ISchematicLayer;
            if (schematicLayer == null)
            {
                // Only reached when the layer is not a schematic layer itself. A null layer from a
                // cancelled browse fails both casts.
                ISchematicDiagramClassLayer schematicDiagramClassLayer = layer as ISchematicDiagramClassLayer;
                if (schematicDiagramClassLayer != null)
                    schematicLayer = schematicDiagramClassLayer.CloneAsTemplate;
            }
            if (schematicLayer == null)
                return;

            // adopt the template
            try
            {
                // The assignment can throw for an unsuitable layer. The dataset is marked changed
                // only after it succeeds.
                diagramClass.SchematicLayerTemplate = schematicLayer;

                _datasetLoader.SchematicDataset.HasChanged = true;
                projectToolStripButton_Save.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Show the import layers dialog for the selected DiagramClass
        /// </summary>
        private void menuItem_DiagramClass_ImportFromFeatureLayers_Click(object sender, EventArgs e)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            // get the selected diagram class
            ISchematicDiagramClass diagramClass = GetSelectedDiagramClass();
            if (diagramClass == null)
                return;

            // call the import dialog in the unmanaged dll
            IList<ISchematicDataSource> dataSourcesBeforeImport = _schematicUtils.GetSchematicDataSources(_datasetLoader.SchematicDataset);
            // The data source list is snapshotted before the native dialog runs, so
            // LoadNewDataSources can find the data sources the import added. The dialog runs
            // modally with this form as owner.
            bool ok = ImportLayersDialog(this.Handle, diagramClass);
            
            // reload the diagram class
            if (ok)
            {
                // The diagram class and the unassociated folder are rebuilt with events
                // suppressed, then the class node is expanded and selected, so its new children
                // are visible.
                _ignoreEvents = true;
                TreeNode childNode = _datasetLoader.LoadDiagramClass(diagramClass, true);
                
                _datasetLoader.LoadUnnasociatedElementClasses(true);
                LoadNewDataSources(dataSourcesBeforeImport);

                _ignoreEvents = false;

                if (childNode != null)
                {
                    childNode.Expand();
                    SelectItemInProjectView(GetNamePath(childNode));
                }
            }
        }

        /// <summary>
        /// The user first chooses feature classes. Then the import dialog runs for the selected
        /// diagram class. The views are refreshed only when that dialog returns OK.
        /// </summary>
        private void menuItem_DiagramClass_ImportFromFeatureClasses_Click(object sender, EventArgs e)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            // get the selected diagram class
            ISchematicDiagramClass diagramClass = this.GetSelectedDiagramClass();
            if (diagramClass == null)
                return;

            IEnumGxObject gxObjects = BrowseForFeatureClasses();
            if (gxObjects == null)
                return;

            // Snapshot taken before the import dialog, for the same reason as in the feature layer
            // import.
            IList<ISchematicDataSource> dataSourcesBeforeImport = _schematicUtils.GetSchematicDataSources(_datasetLoader.SchematicDataset);
            // The using block disposes the dialog even when an exception leaves the block.
            using (ImportSchematicFeatureClassDialog importFrm = new ImportSchematicFeatureClassDialog(diagramClass, gxObjects))
            {
                if (importFrm.ShowDialog(this) == DialogResult.OK)
                {
                    // reload the diagram class
                    _ignoreEvents = true;
                    // The same refresh sequence as the feature layer import: class, unassociated
                    // folder, then newly added data sources.
                    TreeNode childNode = _datasetLoader.LoadDiagramClass(diagramClass, true);

                    _datasetLoader.LoadUnnasociatedElementClasses(true);
                    LoadNewDataSources(dataSourcesBeforeImport);

                    _ignoreEvents = false;

                    if (childNode != null)
                    {
                        childNode.Expand();
                        SelectItemInProjectView(GetNamePath(childNode));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the objects chosen in a multi-select browser limited to feature datasets and
        /// classes, tables and geometric networks, or null when the dialog is cancelled. The status
        /// text is restored to its previous value afterwards.
        /// </summary>
        private IEnumGxObject BrowseForFeatureClasses()
        {
            string origText = statusLabel.Text;

            statusLabel.Text = Properties.Resources.GxDialog_ImportFeatureClasses_status;
            statusLabel.Owner.Refresh();

            IEnumGxObject resultGxObjects = null;

            IGxDialog dialog = new GxDialogClass();

            // set the object filter to just show feature datasets, feature classes, tables and geometric networks
            IGxObjectFilterCollection objFilterCol = dialog as IGxObjectFilterCollection;
            // The second argument of AddFilter is false, so none of the three filters is marked as
            // the default.
            objFilterCol.AddFilter(new GxFilterFeatureDatasetsAndFeatureClassesClass(), false);
            objFilterCol.AddFilter(new GxFilterTablesClass(), false);
            objFilterCol.AddFilter(new GxFilterGeometricNetworksClass(), false);

            // The dialog title is the menu item's text with its special characters stripped.
            dialog.Title = _resUtils.RemoveSpecialCharacters(menuItem_DiagramClass_ImportFromFeatureClasses.Text);
            dialog.ButtonCaption = Properties.Resources.GxDialog_Button_Select;
            dialog.AllowMultiSelect = true;

            // DoModalOpen reports cancellation through its return value. The out value is then
            // discarded.
            if (!dialog.DoModalOpen(this.Handle.ToInt32(), out resultGxObjects))
                resultGxObjects = null;

            statusLabel.Text = origText;
            return resultGxObjects;
        }

        /// <summary>
        /// Adds nodes for data sources that did not exist at snapshot time, matching by exact,
        /// case-sensitive name. For example, before {A, B} and after {A, B, C} adds only C. List
        /// items are added too when the data sources group already shows individual items rather
        /// than its placeholder. Both views are re-sorted at the end.
        /// </summary>
        private void LoadNewDataSources(IList<ISchematicDataSource> dataSourcesBeforeImport)
        {
            if (dataSourcesBeforeImport == null)
                return;

            // While the folder still holds its placeholder, it has never been expanded. Its first
            // expansion will load every data source anyway.
            if (_datasetLoader.GetSpecialNode(ItemSubType.FolderDataSources).Nodes["ExpansionNode"] != null)
                return;

            IList<ISchematicDataSource> allDataSources = _schematicUtils.GetSchematicDataSources(_datasetLoader.SchematicDataset);

            // get schematic data sources
            IList<ISchematicDataSource> newDataSources = new List<ISchematicDataSource>();
            foreach (ISchematicDataSource dataSourceAfter in allDataSources)
            {
                bool exists = false;

                foreach(ISchematicDataSource dataSourceBefore in dataSourcesBeforeImport)
                {
                    // String == compares ordinally, so data sources whose names differ only in
                    // case count as different.
                    exists = (dataSourceAfter.Name == dataSourceBefore.Name);
                    if (exists)
                        break;
                }
                
                if (!exists) // add new Schematic Data Source
                    newDataSources.Add(dataSourceAfter);
            }
            
            if (newDataSources.Count == 0)
                return;

            // The list is flat when the group no longer contains the placeholder item. Only then
            // can individual list items be added.
            bool isFlatList = projectListView.Groups[Properties.Resources.item_DataSource_plural].Items[Properties.Resources.item_ListDataSources] == null;

            foreach (ISchematicDataSource schematicDataSource in newDataSources)
            {
                // AddDataSourceNode can return null. No list item is created in that case.
                TreeNode treeNode = _datasetLoader.AddDataSourceNode(schematicDataSource);
                if (treeNode != null)
                    if (isFlatList)
                    {
                        ProjectViewItem pvItem = treeNode.Tag as ProjectViewItem;
                        if (pvItem != null)
                            pvItem.AddListViewItemFromTreeNode(projectListView);
                    }
            }

            Sort();
        }

        #endregion

        #endregion

        #region Edit Buttons and Menu Items

        /// <summary>
        /// Sorts both views and the associations editor. It is called after items are added and
        /// after the sort preferences change.
        /// </summary>
        private void Sort()
        {
            ProjectViewSorter sorter = new ProjectViewSorter();
            sorter.Sort(projectTreeView);
            sorter.Sort(projectListView);
            editAssociations1.Sort();
        }

        #endregion

        # region Selected Item Restore and SelectItemInProjectView

        /// <summary>
        /// Shorthand for the restore direction.
        /// </summary>
        private void SaveRestoreSelectedItem()
        {
            SaveRestoreSelectedItem(false);
        }

        /// <summary>
        /// With save true, it records the selected item's path and expansion from the current view.
        /// In list view it records the item's Name or Text, because list items have no hierarchy.
        /// Otherwise it reselects the recorded item and reapplies expansion.
        /// </summary>
        private void SaveRestoreSelectedItem(bool save)
        {
            if (save)
            {
                SaveRestore_isProjectTreeView = _isProjectTreeView;

                if (_isProjectTreeView)
                {
                    if (projectTreeView.SelectedNode != null)
                    {
                        SaveRestore_selectedItemNamePath = GetNamePath(projectTreeView.SelectedNode);
                        SaveRestore_nodeIsExpanded = projectTreeView.SelectedNode.IsExpanded;
                    }
                    else
                    {
                        SaveRestore_selectedItemNamePath = null;
                        SaveRestore_nodeIsExpanded = false;
                    }
                }
                else
                {
                    ListViewItem item = GetSelectedItem(projectListView);
                    if (item != null)
                    {
                        string namePath = item.Name;
                        if (string.IsNullOrEmpty(namePath))
                            namePath = item.Text;

                        SaveRestore_selectedItemNamePath = namePath;
                        SaveRestore_nodeIsExpanded = false;
                    }
                    else
                    {
                        SaveRestore_selectedItemNamePath = null;
                        SaveRestore_nodeIsExpanded = false;
                    }
                }
            }
            else
            {
                // A null or unknown path selects nothing, and expansion is then left alone.
                // Expansion is reapplied only in tree view.
                if (SelectItemInProjectView(SaveRestore_selectedItemNamePath) && _isProjectTreeView)
                {
                    TreeNode selectedNode = projectTreeView.SelectedNode;
                    if (selectedNode != null)
                    {
                        if (SaveRestore_nodeIsExpanded && !selectedNode.IsExpanded)
                            selectedNode.Expand();
                        else if (!SaveRestore_nodeIsExpanded && selectedNode.IsExpanded)
                            selectedNode.Collapse();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node path of form: Server \ Database \ Owner.Table
        /// </summary>
        /// <param name="node">my TreeNode</param>
        private string GetNamePath(TreeNode node)
        {
            if (node == null)
                return string.Empty;

            string[] results = new string[0];
            while (node != null)
            {
                Array.Resize(ref results, results.Length + 1);
                results[results.Length - 1] = node.Text;
                node = node.Parent;
            }
            Array.Reverse(results);

            string resultString = string.Join(projectTreeView.PathSeparator, results);
            return resultString;
        }

        /// <summary>
        /// Returns true only if the wanted item ends up selected. The tree branch matches by the
        /// path's last segment and disambiguates with the full path. The list branch tries the last
        /// segment, then its ancestors.
        /// </summary>
        private bool SelectItemInProjectView(string nodePath)
        {
            if (string.IsNullOrEmpty(nodePath))
                return false;

            if (_isProjectTreeView)
            {
                // seek the selected item in the TreeView and select it
                TreeNode node = FindNode(nodePath, projectTreeView.Nodes);
                if (node != null)
                {
                    // SetSelectedItem is called directly, because AfterSelect may be suppressed at
                    // this point. When events are not suppressed, the AfterSelect triggered next
                    // runs it again.
                    SetSelectedItem(node);
                    projectTreeView.SelectedNode = node;
                    if (projectTreeView.CanFocus)
                        projectTreeView.Focus();

                    return (node == projectTreeView.SelectedNode);
                }
            }
            else if (_isProjectTreeView == false) // set in ToolStripMenuItem Click
            {
                // seek the selected item in the ListView and select it
                ListViewItem item = null;
                string[] pathParts = null;
                // The list has no hierarchy, so the path is split and tried from the deepest name
                // upward. For "DS\Diagram A\Attr" it tries "Attr", then "Diagram A", then "DS",
                // and stops at the first match.
                if (nodePath.Contains("\\"))
                    pathParts = nodePath.Split('\\');
                else if (nodePath.Contains("/"))
                    pathParts = nodePath.Split('/');

                if (pathParts != null)
                {
                    Array.Reverse(pathParts);
                    foreach (string namePath in pathParts)
                    {
                        item = FindItem(namePath, projectListView.Items);
                        if (item != null)
                            break;
                    }
                }
                else
                    item = FindItem(nodePath, projectListView.Items);

                if (item != null)
                {
                    SetSelectedItem(item);
                    // Selecting the item raises ItemSelectionChanged, which calls SetSelectedItem
                    // again unless events are suppressed.
                    item.Selected = true;
                    if (projectListView.CanFocus)
                        projectListView.Focus();

                    return (GetSelectedItem(projectListView) == item);
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the path's last segment by node Name in the whole subtree. One match is
        /// returned directly. With several matches it returns the one whose text path equals
        /// nodePath, else the first. For "DS\Diagram B\Attr", when both diagrams hold an "Attr",
        /// the node under "Diagram B" is returned. This relies on node Names equal to their Texts,
        /// since paths are built from Text.
        /// </summary>
        private TreeNode FindNode(string nodePath, TreeNodeCollection treeNodeCollection)
        {
            if (string.IsNullOrEmpty(nodePath) || treeNodeCollection == null)
                return null;

            string namePath = nodePath;
            // Both separators are recognised whatever PathSeparator is, so paths written in either
            // form resolve.
            if (namePath.Contains("\\"))
                namePath = nodePath.Substring(nodePath.LastIndexOf("\\") + 1);
            else if (namePath.Contains("/"))
                namePath = nodePath.Substring(nodePath.LastIndexOf("/") + 1);

            IList<TreeNode> nodes = treeNodeCollection.Find(namePath, true);
            if (nodes != null && nodes.Count > 0)
            {
                if (nodes.Count == 1)
                    return nodes[0];

                foreach (TreeNode foundNode in nodes)
                    if (GetNamePath(foundNode) == nodePath)
                        return foundNode;

                return nodes[0];
            }

            // When no node has the name, the dataset node is also compared by its displayed Text,
            // so a path that is just the dataset's text still resolves.
            if (!string.IsNullOrEmpty(namePath))
            {
                // look for dataset
                TreeNode datasetNode = _datasetLoader.SchematicDatasetNode;
                if (datasetNode != null && datasetNode.Text == namePath)
                    return datasetNode;
            }

            return null;
        }

        /// <summary>
        /// </summary>
        /// <param name="nodePath">May contain the path of the selected treenode, which is relevant only for selecting an item with same Name in another listview group than the wanted group</param>
        private ListViewItem FindItem(string nodePath, ListView.ListViewItemCollection listViewItemCollection)
        {
            if (string.IsNullOrEmpty(nodePath) || listViewItemCollection == null)
                return null;

            string nameToFind = nodePath;
            if (nameToFind.Contains("\\"))
                nameToFind = nodePath.Substring(nodePath.LastIndexOf("\\") + 1);
            else if (nameToFind.Contains("/"))
                nameToFind = nodePath.Substring(nodePath.LastIndexOf("/") + 1);

            IList<ListViewItem> listViewItems = listViewItemCollection.Find(nameToFind, false);
            if (listViewItems != null && listViewItems.Count > 0)
                return listViewItems[0];

            return null;
        }

        /// <summary>
        ///  Gets the TreeNode in Tree View corresponding to the item, described in the ListView Item
        /// </summary>
        /// <param name="item">This item is used to get back the TreeNode Name and Hierarchy in TreeView</param>
        /// <param name="treeView">The TreeView of the Project Browser</param>
        /// <returns></returns>
        private TreeNode CorrespondingTreeNode(ListViewItem item, TreeView treeView)
        {
            if (item == null)
                return null;

            if (treeView.Nodes.Count == 0)
                return null;

            // The deep search covers every level, because the flat list mixes items from all
            // levels of the tree.
            IList<TreeNode> allNodes = treeView.Nodes.Find(item.Name, true);
            if (allNodes == null || allNodes.Count == 0)
                return null;
            if (allNodes.Count == 1)
                return allNodes[0];

            if (_lastSelectedTreeNode != null)
            {
                // check if the tree view's lastSelectedTreeNode fits to ListViewItem
                foreach (TreeNode node in allNodes)
                    if (node == _lastSelectedTreeNode)
                        return node;

                // check if the tree view's lastSelectedTreeNode's parent fits to ListViewItem
                foreach (TreeNode node in allNodes)
                    if (node.Parent == _lastSelectedTreeNode.Parent)
                        return node;
            }

            return allNodes[0];
        }

        #endregion

        #region Preferences Menu Item Events

        private void preferences_OpenDataSources_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the item, so its new state is stored. Settings are
            // written to disk when the form closes.
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                Properties.Settings.Default.OpenDataSources = item.CheckState;
            }
        }

        private void preferences_IdentifyUnusedDataSources_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                Properties.Settings.Default.IdentifyUnusedDataSources = item.CheckState;
            }
        }

        private void preferences_ShowTreeLines_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // Applied to the tree at once, unlike the data source preferences, which only
                // store the setting.
                Properties.Settings.Default.ShowTreeLines = item.CheckState;
                projectTreeView.ShowLines = item.Checked;
            }
        }

        private void preferences_SortAttributesByType_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The views are re-sorted at once so the new order is visible without reloading.
                Properties.Settings.Default.SortAttributesByType = item.CheckState;
                Sort();
            }
        }

        private void preferences_SortElementClassesByType_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                Properties.Settings.Default.SortElementClassesByType = item.CheckState;
                Sort();
            }
        }

        /// <summary>
        /// Restors all Properties Settings and performs dependend actions immediately (e.g. shows or hides tooltips)
        /// </summary>
        private void preferences_RestoreDefaults_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Reset();

            // sync check state of tool strip menu items with Properties.Settings.Default 
            preferences_OpenDataSources_ToolStripMenuItem.CheckState = Properties.Settings.Default.OpenDataSources;
            preferences_IdentifyUnusedDataSources_ToolStripMenuItem.CheckState = Properties.Settings.Default.IdentifyUnusedDataSources;
            preferences_SortAttributesByType_ToolStripMenuItem.CheckState = Properties.Settings.Default.SortAttributesByType;
            preferences_SortElementClassesByType_ToolStripMenuItem.CheckState = Properties.Settings.Default.SortElementClassesByType;
            preferences_ShowTreeLines_ToolStripMenuItem.CheckState = Properties.Settings.Default.ShowTreeLines;
            projectTreeView.ShowLines = preferences_ShowTreeLines_ToolStripMenuItem.Checked;

            editAttribute1.ReadSettings();
            editAssociations1.ReadSettings();

            Size = Properties.Settings.Default.DatasetEditorWindowSize;
            WindowState = Properties.Settings.Default.DatasetEditorWindowState;
            // The window is centered on the primary screen. For a 1920x1080 screen and an 800x600
            // window the location becomes (560, 240).
            int screenDisplayX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int screenDisplayY = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            int distanceX = screenDisplayX - this.Width;
            int distanceY = screenDisplayY - this.Height;
            this.Location = new Point(distanceX / 2, distanceY / 2);

            projectSplitContainer.SplitterDistance = Properties.Settings.Default.SplitterDistance_ProjectView;

            if (Properties.Settings.Default.ShowProjectTree)
                ShowProjectView(true);
            else // categorized view
                SetCategorizedView(Properties.Settings.Default.CategorizedView);
        }

        #endregion // Preferences Tool Strip Menu Item Events

        #region Views Button and Menu item

        /// <summary>
        /// Shows one view, hides the other and stores the choice in the settings. The selection is
        /// carried across: the tree gets the node that matches the selected list item, and the list
        /// gets the list item of the selected tree node, falling back to a name search.
        /// </summary>
        private void ShowProjectView(bool showTreeView)
        {
            _isProjectTreeView = showTreeView;
            Properties.Settings.Default.ShowProjectTree = _isProjectTreeView;
            projectTreeView.Visible = _isProjectTreeView;
            projectListView.Visible = !_isProjectTreeView;

            Control control;

            if (_isProjectTreeView)
            {
                // The Views button takes the tree item's image and tooltip, so it shows the
                // current view.
                UncheckAllViewMenuItems();
                viewsMenuItem_Tree.Checked = true;

                projectToolStripSplitButton_Views.Image = viewsMenuItem_Tree.Image;
                projectToolStripSplitButton_Views.ToolTipText = _resUtils.RemoveSpecialCharacters(viewsMenuItem_Tree.Text);
                projectToolStripSplitButton_Views.Visible = false;
                projectToolStripSplitButton_Views.Visible = true;

                control = projectTreeView;

                // Cleared because it only describes the list view's state.
                _homeListViewItem = null;

                ListViewItem liItem = GetSelectedItem(projectListView);
                // Synchronised only when the tree can take a selection and the list item stands
                // for a project object, which excludes placeholders.
                if (projectTreeView.CanSelect && (liItem != null) && (liItem.Tag as ProjectViewItem != null))
                {
                    TreeNode allNodes = CorrespondingTreeNode(liItem, projectTreeView);
                    if (allNodes != null)
                    {
                        projectTreeView.SelectedNode = allNodes;
                        allNodes.EnsureVisible(); // ListViewItem found!
                    }
                }
            }
            else // listView
            {
                control = projectListView;

                // The tree node's own list item is used when it has one. Otherwise the node's text
                // path is resolved by name.
                if (projectListView.CanSelect && projectTreeView.SelectedNode != null)
                {
                    ProjectViewItem pvItem = projectTreeView.SelectedNode.Tag as ProjectViewItem;
                    if (pvItem != null)
                        _homeListViewItem = pvItem.ListViewItem;
                    else
                        _homeListViewItem = null;


                    if (_homeListViewItem != null)
                    {
                        _homeListViewItem.Selected = true;
                        _homeListViewItem.EnsureVisible();
                    }
                    else
                        // try to select the TreeView node the "old fashioned" way
                        SelectItemInProjectView(GetNamePath(projectTreeView.SelectedNode));
                }
            }
            if (control.CanFocus)
                control.Focus();
        }

        /// <summary>
        /// A click on the split button cycles through views: Tree, Tiles, Details, Large icons,
        /// then back to Tree, and Small icons goes to Large icons. For example, in Details one
        /// click gives Large icons and the next gives Tree. A menu item selects its own view.
        /// </summary>
        private void SetProjectView(object sender, EventArgs e)
        {
            if ((sender as ToolStripSplitButton) == projectToolStripSplitButton_Views)
            { // click on button is a toggle between View Tree and Tiles view
                if (_isProjectTreeView)
                    sender = viewsMenuItem_Tiles;
                else
                    switch (projectListView.View)
                    {
                        case View.LargeIcon:
                            sender = viewsMenuItem_Tree;
                            break;
                        case View.SmallIcon:
                            sender = viewsMenuItem_LargeIcons;
                            break;
                        case View.Details:
                            sender = viewsMenuItem_LargeIcons;
                            break;
                        case View.Tile:
                            sender = viewsMenuItem_Details;
                            break;
                    }
            }

            // The list's View.List mode has no entry in the cycle. The sender then stays the split
            // button and the method returns.
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem == null) return;

            UncheckAllViewMenuItems();

            // The Views button shows the chosen item's image and tooltip. The visibility toggle
            // only forces a redraw.
            if (projectToolStripSplitButton_Views != null)
            {
                projectToolStripSplitButton_Views.Image = toolStripMenuItem.Image;
                projectToolStripSplitButton_Views.ToolTipText = _resUtils.RemoveSpecialCharacters(toolStripMenuItem.Text);
                projectToolStripSplitButton_Views.Visible = false;
                projectToolStripSplitButton_Views.Visible = true;
            }

            if (toolStripMenuItem == viewsMenuItem_Tree)
            {
                // The tree is switched to only if it is not already shown, which avoids redoing
                // the selection sync.
                if (!_isProjectTreeView)
                    ShowProjectView(true);
                viewsMenuItem_Tree.Checked = true;
            }
            else
            {
                // Details is used when the sender matches no view item.
                View tempView = View.Details;
                if (sender == viewsMenuItem_SmallIcons)
                    tempView = View.SmallIcon;
                else if (sender == viewsMenuItem_LargeIcons)
                    tempView = View.LargeIcon;
                else if (sender == viewsMenuItem_Details)
                    tempView = View.Details;
                else if (sender == viewsMenuItem_Tiles)
                    tempView = View.Tile;

                SetCategorizedView(tempView);
            }
        }

        private void UncheckAllViewMenuItems()
        {
            viewsMenuItem_Tree.Checked = false;
            viewsMenuItem_LargeIcons.Checked = false;
            viewsMenuItem_SmallIcons.Checked = false;
            viewsMenuItem_Details.Checked = false;
            viewsMenuItem_Tiles.Checked = false;
        }

        /// <summary>
        /// Switches to the list view if needed, then applies one of four list modes. It checks the
        /// matching menu item, refreshes item subitems, sizes tiles and columns, and scrolls the
        /// selection into view. View.List and unknown values return before anything is stored.
        /// </summary>
        private void SetCategorizedView(View view)
        {
            if (_isProjectTreeView)
                ShowProjectView(false);

            ToolStripMenuItem toolStripMenuItem = null;
            switch (view)
            {
                case View.LargeIcon:
                    toolStripMenuItem = viewsMenuItem_LargeIcons;
                    break;
                case View.SmallIcon:
                    toolStripMenuItem = viewsMenuItem_SmallIcons;
                    break;
                case View.Details:
                    toolStripMenuItem = viewsMenuItem_Details;
                    break;
                case View.Tile:
                    toolStripMenuItem = viewsMenuItem_Tiles;
                    break;
                case View.List:
                    return;
                default:
                    return;
            }
            // Stored only for the four supported modes, so the Load handler and Restore Defaults
            // never restore an unsupported one.
            Properties.Settings.Default.CategorizedView = view;

            UncheckAllViewMenuItems();
            toolStripMenuItem.Checked = true;

            projectToolStripSplitButton_Views.Image = toolStripMenuItem.Image;
            projectToolStripSplitButton_Views.ToolTipText = _resUtils.RemoveSpecialCharacters(toolStripMenuItem.Text);
            projectToolStripSplitButton_Views.Visible = false;
            projectToolStripSplitButton_Views.Visible = true;

            projectListView.View = view;
            // Each ProjectViewItem rebuilds its subitems for the new mode. Layout is suspended
            // while this runs.
            if (projectListView.Items.Count > 0)
            {
                projectListView.SuspendLayout();
                foreach (object item in projectListView.Items)
                {
                    ProjectViewItem pvItem = ((ListViewItem)item).Tag as ProjectViewItem;
                    if (pvItem != null)
                        pvItem.UpdateListViewSubItems();
                }
                projectListView.ResumeLayout();
            }

            // Only does something in Tile mode. Text widths depend on the subitems that were just
            // rebuilt.
            SetTileSize();

            // resize columns
            projectListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            // Columns are first sized to their headers, then adjusted for the small-icon mode.
            ProjectViewSorter.FitSmallIconColumns(projectListView);

            if (_isProjectTreeView)
            {
                TreeNode node = projectTreeView.SelectedNode;
                if (node != null)
                    node.EnsureVisible();
            }
            else
            {
                ListViewItem item = GetSelectedItem(projectListView);
                if (item != null)
                    item.EnsureVisible();
            }
        }

        // adopt theTile size, so that all text is visible without truncation
        internal void SetTileSize()
        {
            if (_isProjectTreeView || projectListView.View != View.Tile)
                return;

            // The Graphics object is created only for measuring and is disposed in the finally
            // block, even on the early return.
            Graphics g = null;
            try
            {
                g = this.CreateGraphics();

                // check height
                SizeF tempHeightSizeF = g.MeasureString(" ", projectListView.Font);

                int height = (int)Math.Ceiling(tempHeightSizeF.Height * projectListView.Columns.Count + 12);

                if (projectListView.Items.Count == 0)
                {
                    projectListView.TileSize = new Size(projectListView.TileSize.Width, height);
                    return;
                }

                // check widths of all columns
                int maxWidth = 0;
                foreach (ListViewItem item in projectListView.Items)
                {
                    // The item text and every subitem text are measured with their own fonts, so
                    // the tile fits the widest line.
                    SizeF sizeF = g.MeasureString(item.Text, item.Font);
                    int width = (int)Math.Ceiling(sizeF.Width);
                    if (width > maxWidth)
                        maxWidth = width;

                    foreach (ListViewItem.ListViewSubItem subitem in item.SubItems)
                    {
                        sizeF = g.MeasureString(subitem.Text, subitem.Font);
                        width = (int)Math.Ceiling(sizeF.Width);
                        if (width > maxWidth)
                            maxWidth = width;
                    }
                }

                maxWidth = Math.Max(maxWidth, 100);
                int width2 = maxWidth + largeImageList.ImageSize.Width;

                projectListView.TileSize = new Size(width2, height);
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }
        }

        #endregion // Views Button and Menu item

        #endregion // Project Tool Bar Button and related Menu Item Events

        #region Custom Control Events Handler

        #region Diagram Class

        /// <summary>
        /// Saves the current selection and shows the new-item header highlighted. Only the diagram
        /// class properties page is shown, because ShowTabPages is called with selectPropertyPage
        /// true. The editor then opens with the dataset item as parent. Creation is refused while
        /// read-only or when no dataset is loaded.
        /// </summary>
        private void menuItem_NewItem_NewDiagramClass_Click(object sender, EventArgs e)
		{
            if (_isReadOnly || _datasetLoader.SchematicDataset == null) return;
            SaveRestoreSelectedItem(true);

            ShowPicture(@"SchematicDiagramTemplate", menuItem_NewItem_NewDiagramClass.Text, true);
            ShowTabPages(ItemType.DiagramClass, true);

            ProjectViewItem schematicDatasetProjectViewItem = _datasetLoader.SchematicDatasetNode.Tag as ProjectViewItem;

            editDiagramClass1.InvokeEdit(schematicDatasetProjectViewItem);
        }

        /// <summary>
        /// Hides the temporary header, inserts the new class under the dataset through the loader
        /// and selects it. The loader's flag is true when the parent already had children.
        /// </summary>
        private void editDiagramClass1_OnCreate(object sender, EditDiagramClass.OnCreateEventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            bool suspendSorting = (e.ParentNode.Nodes.Count > 0);

            TreeNode childNode = _datasetLoader.LoadDiagramClass(e.NewDiagramClass, suspendSorting);
            SelectItemInProjectView(GetNamePath(childNode));
        }

        /// <summary>
        /// Cancels creating a new DiagramClass
        /// </summary>
        private void editDiagramClass1_OnCancel(object sender, EventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            //re-select the Schematic Dataset in Project View, because the 'temporary' ProjectViewItem is not saved in Project View
            if (string.IsNullOrEmpty(SaveRestore_selectedItemNamePath))
            {
                SaveRestore_selectedItemNamePath = GetNamePath(_datasetLoader.SchematicDatasetNode);
                SaveRestore_nodeIsExpanded = true;
            }

            SaveRestoreSelectedItem(); // get back the selection, saved in editDiagramClass1_OnCreate

        }
        #endregion

        #region Element Class

        /// <summary>
        /// The parent of the new element class is the selected item when that item is the dataset,
        /// a diagram class or an element class. Otherwise, and when nothing is selected, the parent
        /// is the dataset item. For example, with a data source selected, the class is created
        /// under the dataset.
        /// </summary>
        private void menuItem_NewItem_NewElementClass_Click(object sender, EventArgs e)
        {
            if (_isReadOnly || _datasetLoader.SchematicDataset == null) return;

            TreeNode schematicDatasetTreeNode = _datasetLoader.SchematicDatasetNode;

            // ok, we need to determine where to add the new element class..
			if (schematicDatasetTreeNode == null)
				return;

			ProjectViewItem pvItem = GetSelectedProjectViewItem();
			if (pvItem == null)
				pvItem = schematicDatasetTreeNode.Tag as ProjectViewItem;

			if (pvItem != null)
				switch (pvItem.ItemType)
				{
					case ItemType.SchematicDataset:
					case ItemType.DiagramClass:
					case ItemType.ElementClass:
						break;
					default:
						pvItem = schematicDatasetTreeNode.Tag as ProjectViewItem;
						break;
				}

			if (pvItem == null)
                return;

            SaveRestoreSelectedItem(true);

            // The header shows a point feature class image, whatever kind of element class is
            // created.
            ShowPicture(@"GeodatabaseFeatureClassPoint", menuItem_NewItem_NewElementClass.Text, true);
            ShowTabPages(ItemType.ElementClass, true);
            // The second argument is true only on this creation path. Selecting an existing
            // element class calls the one-argument overload.
            editElementClass1.InvokeEdit(pvItem, true);
        }

        /// <summary>
        /// ParentObjectClass can be a DiagramClass or an ElementClass.
        /// Null can be returned so it will be appended to the unassoiciated ElementClasses.
        /// </summary>
        private void editElementClass1_OnCreate(object sender, EditElementClass.OnCreateEventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            _ignoreEvents = true;
            TreeNode childNode = null;

            if (e.ParentObjectClass == null)
            {
                TreeNode allElementsNode = _datasetLoader.GetSpecialNode(ItemSubType.FolderUnassociatedElementClasses, true);
                bool suspendSorting = (allElementsNode.Nodes.Count > 0);

                childNode = _datasetLoader.LoadObjectClasses(e.NewElementClass, allElementsNode, suspendSorting);
            }
            else
                foreach (TreeNode parent in projectTreeView.Nodes.Find(e.ParentObjectClass.Name, true))
                {
                    bool suspendSorting = (parent.Nodes.Count > 0);
                    
                    TreeNode tempNode = _datasetLoader.LoadObjectClasses(e.NewElementClass, parent, suspendSorting);

                    if (childNode == null)
                        childNode = tempNode;
                }

            _ignoreEvents = false;

            SelectItemInProjectView(GetNamePath(childNode));
        }

        /// <summary>
        /// Cancels creating a new ElementClass
        /// </summary>
        private void editElementClass1_OnCancel(object sender, EventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            //re-select the Schematic Dataset in Project View, because the 'temporary' ProjectViewItem is not saved in Project View
            if (string.IsNullOrEmpty(SaveRestore_selectedItemNamePath))
            {
                SaveRestore_selectedItemNamePath = GetNamePath(_datasetLoader.SchematicDatasetNode);
                SaveRestore_nodeIsExpanded = true;
            }

            SaveRestoreSelectedItem(); // get back the selection, saved in menuItem_NewItem_NewElementClass_Click
        }

        #endregion

        #region Attribute

        /// <summary>
        /// New attributes are allowed only under a selected diagram class or element class. The
        /// parent is remembered through the saved selection, so cancelling returns to it.
        /// </summary>
        void menuItem_NewItem_NewAttribute_Click(object sender, EventArgs e)
        {
            if (_isReadOnly || _datasetLoader.SchematicDataset == null) return;

            // store the path of the parent DiagramClass or ElementClass
            // this path is used after loading the dataset, to be able to restore the selection of the new saved object
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null) return;

            if (pvItem.ItemType != ItemType.DiagramClass && pvItem.ItemType != ItemType.ElementClass)
                return;

            SaveRestoreSelectedItem(true);

            ShowPicture(@"AttributeField", menuItem_NewItem_NewAttribute.Text, true);
            ShowTabPages(ItemType.Attribute, true);

            editAttribute1.InvokeEdit(pvItem);
        }

        /// <summary>
        /// Other tree nodes with the parent's text and the same item type are collected first, so
        /// they can receive the new attribute too. The tree view is then shown, and the attributes
        /// are reloaded for the parent and for each collected node. The new attribute is selected
        /// by its name under the parent.
        /// </summary>
        private void editAttribute1_OnCreate(object sender, EditAttribute.OnCreateEventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            if (e.ParentNode == null) return;

            IList<TreeNode> childNodes = null;
            IList<TreeNode> classNodes = projectTreeView.Nodes.Find(e.ParentNode.Text, true);
            if (classNodes != null && classNodes.Count > 1)
            {
                childNodes = new List<TreeNode>();
                foreach (TreeNode classNode in classNodes)
                {
                    if (classNode == e.ParentNode)
                        continue;

                    ProjectViewItem pvItem = classNode.Tag as ProjectViewItem;
                    if (pvItem != null)
                        if (pvItem.ItemType == e.ParentItemType)
                            childNodes.Add(classNode);
                }
            }

            // The result is selected by a tree path below the parent node, so the tree view must
            // be active.
            if (!_isProjectTreeView)
                ShowProjectView(true);

            _datasetLoader.LoadAttributes(e.ParentObjectClass, e.ParentNode, false);
            
            if (childNodes != null)
            {
                // synchronise all Attributes of all inherting DiagramClasses and ElementClasses
                foreach (TreeNode childNode in childNodes)
                {
                    ProjectViewItem childPVItem = childNode.Tag as ProjectViewItem;

                    if (childPVItem != null)
                    {
                        ISchematicObjectClass childSchematicObjectClass = childPVItem.SchematicObject as ISchematicObjectClass;
                        if (childSchematicObjectClass != null)
                            _datasetLoader.LoadAttributes(childSchematicObjectClass, childNode, false);
                    }
                }
            }

            if (e.ParentNode.Nodes.Count > 0)
                Sort();

            // The indexer looks up the child by key. When it returns null, the path is empty and
            // nothing is selected.
            TreeNode newAttributeNode = e.ParentNode.Nodes[e.NewAttribute.Name];
            SelectItemInProjectView(GetNamePath(newAttributeNode));
        }

        /// <summary>
        /// Cancels creating a new Attribute
        /// </summary>
        private void editAttribute1_OnCancel(object sender, EventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            //re-select the Schematic Dataset in Project View, because the 'temporary' ProjectViewItem is not saved in Project View
            if (string.IsNullOrEmpty(SaveRestore_selectedItemNamePath))
            {
                SaveRestore_selectedItemNamePath = GetNamePath(_datasetLoader.SchematicDatasetNode);
                SaveRestore_nodeIsExpanded = true;
            }

            SaveRestoreSelectedItem(); // get back the selection, saved in menuItem_NewItem_NewAttribute_Click
        }

        #endregion

        #region DataSource

        /// <summary>
        /// The data source editor opens with the dataset item, so the new data source belongs to
        /// the dataset.
        /// </summary>
        private void menuItem_NewItem_NewDataSource_Click(object sender, EventArgs e)
        {
            if (_isReadOnly || _datasetLoader.SchematicDataset == null) return;

            SaveRestoreSelectedItem(true);

            ShowPicture(@"DataSource", menuItem_NewItem_NewDataSource.Text, true);
            ShowTabPages(ItemType.DataSource, true);

            ProjectViewItem schematicDatasetProjectViewItem = _datasetLoader.SchematicDatasetNode.Tag as ProjectViewItem;
            editDataSource1.InvokeEdit(schematicDatasetProjectViewItem);
        }

        /// <summary>
        /// If the data sources folder was never expanded, it is loaded in full, which includes the
        /// new data source, and the node is then found by name. Otherwise one node is added. In the
        /// list, an item is added when the group is already flat. If the placeholder is still there
        /// and the list view is active, all data sources are loaded instead. The finally block also
        /// runs on the early returns, so events are re-enabled and the views sorted.
        /// </summary>
        private void editDataSource1_OnCreate(object sender, EditDataSource.OnCreateEventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            TreeNode dataSourceNode = null;
            ProjectViewItem dataSourceProjectViewItem = null;
            try
            {
                _ignoreEvents = true;
                TreeNode foldersTreeNode = _datasetLoader.GetSpecialNode(ItemSubType.FolderDataSources);
                
                if (foldersTreeNode.Nodes[@"ExpansionNode"] != null) // does not exist, yet
                    _datasetLoader.TreeView_LoadDataSources();
                else
                    dataSourceNode = _datasetLoader.AddDataSourceNode(e.NewDataSource);

                if (dataSourceNode == null)
                    dataSourceNode = FindNode(e.NewDataSource.Name, foldersTreeNode.Nodes);

                if (dataSourceNode == null)
                    return;

                dataSourceProjectViewItem = dataSourceNode.Tag as ProjectViewItem;
                if (dataSourceProjectViewItem == null)
                    return;

                ListViewGroup group = projectListView.Groups[Properties.Resources.item_DataSource_plural];
                // A group without the placeholder already shows individual data sources, so only
                // the new item is appended.
                if (group != null && group.Items[Properties.Resources.item_ListDataSources] == null)
                    // multiple Data Sources exist
                    dataSourceProjectViewItem.AddListViewItemFromTreeNode(projectListView);
                else if (!_isProjectTreeView)
                    _datasetLoader.ListView_LoadDataSources(); // multiple Data Sources do not exist, yet

            }
            finally
            {
                // The unused state is checked only when the preference is fully checked, because
                // the check may have to query the data source.
                if (dataSourceProjectViewItem != null && Properties.Settings.Default.IdentifyUnusedDataSources == CheckState.Checked)
                    // check for unused DataSource
                    dataSourceProjectViewItem.UpdateUnusedDataSource();

                Sort();
                _ignoreEvents = false;

                SelectItemInProjectView(GetNamePath(dataSourceNode));
            }
        }

        /// <summary>
        /// Cancels creating a new DataSource
        /// </summary>
        private void editDataSource1_OnCancel(object sender, EventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            //re-select the Schematic Dataset in Project View, because the 'temporary' ProjectViewItem is not saved in Project View
            if (string.IsNullOrEmpty(SaveRestore_selectedItemNamePath))
            {
                SaveRestore_selectedItemNamePath = GetNamePath(_datasetLoader.SchematicDatasetNode);
                SaveRestore_nodeIsExpanded = true;
            }

            SaveRestoreSelectedItem(); // get back the selection, saved in menuItem_NewItem_NewDataSource_Click
        }

        private void editDataSource1_OnParentChanged(object sender, EditDataSource.OnParentChangedEventArgs e)
        {
            _ignoreEvents = true;

            TreeNode foldersTreeNode = _datasetLoader.GetSpecialNode(ItemSubType.FolderDataSources);

            TreeNode parentTreeNode = e.ParentProjectViewItem.TreeNode;
            ListViewGroup dataSourceGroup = e.DataSourceProjectViewItem.ListViewItem != null ? e.DataSourceProjectViewItem.ListViewItem.Group : null;

            bool changed = false;

            TreeNode dataSourceNode = null;
            if (parentTreeNode != null && parentTreeNode.Name != e.NewParentName)
            {
                e.DataSourceProjectViewItem.RemoveTreeNode();

                ISchematicDataSource dataSourceObject = (ISchematicDataSource)e.DataSourceProjectViewItem.SchematicObject;
                dataSourceNode = _datasetLoader.AddDataSourceNode(dataSourceObject);

                changed = true;
            }

            ListViewGroup group = projectListView.Groups[Properties.Resources.item_DataSource_plural];
            if (group != null && group.Items[Properties.Resources.item_ListDataSources] == null
                    && dataSourceGroup != null && dataSourceGroup.Name != e.NewParentName)
            {
                e.DataSourceProjectViewItem.RemoveListViewItem();

                ProjectViewItem dataSourceProjectViewItem = null;
                if (dataSourceNode != null)
                    dataSourceProjectViewItem = dataSourceNode.Tag as ProjectViewItem;

                if (dataSourceProjectViewItem != null)
                    dataSourceProjectViewItem.AddListViewItemFromTreeNode(projectListView);
                changed = true;
            }

            if (changed) Sort();

            _ignoreEvents = false;

            SelectItemInProjectView(GetNamePath(dataSourceNode));
        }

        #endregion

        #region External Reference

        private void menuItem_NewItem_NewExternalReference_Click(object sender, EventArgs e)
        {
            if (_isReadOnly || _datasetLoader.SchematicDataset == null) return;

            SaveRestoreSelectedItem(true);

            ShowPicture(@"ExternalReference", menuItem_NewItem_NewExternalReference.Text, true);
            ShowTabPages(ItemType.ExternalReference, true);

            editReference1.InvokeEdit(_datasetLoader.SchematicDataset, null);
        }

        /// <summary>
        /// The new reference's user ProgId is both the key and the text of its node, so path
        /// lookups by name find it. The node gets a context menu only when the dataset is editable.
        /// Both views are re-sorted only when the folder already held other references.
        /// </summary>
        private void editReference1_OnCreate(object sender, EditReference.OnCreateEventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            TreeNode foldersTreeNode = _datasetLoader.GetSpecialNode(ItemSubType.FolderExternalReferences, true);
            bool suspendSorting = (foldersTreeNode.Nodes.Count > 0);

            TreeNode newTreeNode = foldersTreeNode.Nodes.Add(e.UserProgId, e.UserProgId);
            ProjectViewItem pvItem = new ProjectViewItem(newTreeNode, ItemType.ExternalReference);

            if (!_isReadOnly)
                newTreeNode.ContextMenuStrip = contextMenuStrip_ExternalReference;

            pvItem.AddListViewItemFromTreeNode(projectListView);

            if (suspendSorting)
            {
                ProjectViewSorter sorter = new ProjectViewSorter();
                sorter.Sort(projectTreeView);
                sorter.Sort(projectListView);
            }

            SelectItemInProjectView(GetNamePath(newTreeNode));
		}

        private void editReference1_OnCancel(object sender, EventArgs e)
        {
            itemPictureBox.Visible = false;
            itemLabel.Visible = false;

            //re-select the Schematic Dataset in Project View, because the 'temporary' ProjectViewItem is not saved in Project View
            if (string.IsNullOrEmpty(SaveRestore_selectedItemNamePath))
            {
                SaveRestore_selectedItemNamePath = GetNamePath(_datasetLoader.SchematicDatasetNode);
                SaveRestore_nodeIsExpanded = true;
            }

            SaveRestoreSelectedItem(); // get back the selection, saved in menuItem_NewItem_NewExternalReference_Click
        }

        /// <summary>
        /// The event carries a tree node, so the tree view is shown before its path is selected.
        /// </summary>
        private void editReference1_OnShowSelectedItem(object sender, EditReference.OnShowSelectedItemEventArgs e)
        {
            if (!_isProjectTreeView)
                ShowProjectView(true);

            SelectItemInProjectView(GetNamePath(e.SelectedNode));
        }

        #endregion

        #endregion

        #region Helper 

        #region Context Menu Strip
        /// <summary>
        /// Only data sources that implement the design interface can list related diagrams. The
        /// wait cursor is reset before any dialog appears, both on success and in the catch block.
        /// </summary>
        private void menuItem_DataSource_FindDiagrams_Click(object sender, EventArgs evt)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            // get data source
            ISchematicDataSource schematicDataSource = GetSelectedDataSource();
            ISchematicDataSourceDesign schematicDataSourceDesign = schematicDataSource as ISchematicDataSourceDesign;
            if (schematicDataSourceDesign == null)
                return;

            Cursor = Cursors.WaitCursor;

            try
            {
                IEnumSchematicDiagram schematicDiagrams = schematicDataSourceDesign.FindRelatedDiagrams();

                // remove Cursor here to show it after prompting user
                Cursor = Cursors.Default;

                if (schematicDiagrams != null && schematicDiagrams.Count > 0)
                {
                    // show dialog with related diagrams
                    using (RelatedDiagramsDialog relatedDiagramsDialog = new RelatedDiagramsDialog(
                        _datasetLoader.SchematicDataset, schematicDataSource.Name, schematicDiagrams))
                        relatedDiagramsDialog.ShowDialog(this);
                }
                else
                {
                    // tell user when there are no diagram instances referencing the data source
                    string message = Properties.Resources.message_NoRelatedDiagrams;
                    MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                MessageBox.Show(this, Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The loader finds and removes the unused data sources itself. This handler only checks
        /// that a dataset is loaded.
        /// </summary>
        private void menuItem_DataSources_DeleteUnusedDataSources_Click(object sender, EventArgs e)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            _datasetLoader.DeleteUnusedDataSources();
        }

        /// <summary>
        /// Only acts on Server items. Events stay suppressed while the connection dialog may
        /// rebuild nodes. On OK, the first data source node the dialog reports is selected
        /// directly, which works despite the suppression.
        /// </summary>
        private void menuItem_Server_EditConnectionProperties_Click(object sender, EventArgs e)
        {
            if (_datasetLoader.SchematicDataset == null)
                return;

            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null) return;

            if (pvItem.ItemType != ItemType.Server) return;

            _ignoreEvents = true;

            using (ConnectionPropertiesEditorDialog frm = new ConnectionPropertiesEditorDialog(pvItem))
            {

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    SelectItemInProjectView(GetNamePath(frm.FirstDataSourceNode));
                }
            }

            _ignoreEvents = false;
        }

        #endregion

        #region Selected Items

        /// <summary>
        /// Reads the selection from whichever view is visible. It returns null when nothing is
        /// selected or when the selection carries no ProjectViewItem, such as a placeholder.
        /// </summary>
        private ProjectViewItem GetSelectedProjectViewItem()
        {
            ProjectViewItem pvItem = null;

            if (_isProjectTreeView)
            {
                if (projectTreeView.SelectedNode != null)
                    pvItem = projectTreeView.SelectedNode.Tag as ProjectViewItem;
            }
            else
            {
                ListViewItem item = GetSelectedItem(projectListView);
                if (item != null)
                    pvItem = item.Tag as ProjectViewItem;
            }

            return pvItem;
        }

        /// <summary>
        /// The designer turns off MultiSelect, so the first selected item is the only one.
        /// </summary>
        private System.Windows.Forms.ListViewItem GetSelectedItem(ListView listView)
        {
            if (listView == null) return null;

            if (listView.SelectedItems == null || listView.SelectedItems.Count == 0)
                return null;

            return listView.SelectedItems[0];
        }

        /// <summary>
        /// The typed getters return null when the selection is of another item type, so callers
        /// need only one null check.
        /// </summary>
        private ISchematicDiagramClass GetSelectedDiagramClass()
        {
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null || pvItem.ItemType != ItemType.DiagramClass)
                return null;

            return pvItem.SchematicObject as ISchematicDiagramClass;
        }

        private ISchematicElementClass GetSelectedElementClass()
        {
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null || pvItem.ItemType != ItemType.ElementClass)
                return null;

            return pvItem.SchematicObject as ISchematicElementClass;
        }

        private ISchematicAttribute GetSelectedAttribute()
        {
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null || pvItem.ItemType != ItemType.Attribute)
                return null;

            return pvItem.SchematicObject as ISchematicAttribute;
        }

        private ISchematicDataSource GetSelectedDataSource()
        {
            ProjectViewItem pvItem = GetSelectedProjectViewItem();
            if (pvItem == null || pvItem.ItemType != ItemType.DataSource)
                return null;

            return pvItem.SchematicObject as ISchematicDataSource;
        }

        /// <summary>
        /// Updates the status bar, the header picture and the remembered item, then loads the
        /// editors and scrolls the node into view. Tree nodes carry their own context menus, so
        /// none is set here.
        /// </summary>
        private void SetSelectedItem(TreeNode node)
        {
            if (node == null)
                return;

            DisplayStatusDescription(node);
            ShowPicture(node);
            SaveLastSelectedItem();

            ProjectViewItem pvItem = node.Tag as ProjectViewItem;
            SelectObject(pvItem);

            node.EnsureVisible();
        }

        /// <summary>
        /// Same sequence as the tree overload, plus choosing the list's context menu from the item
        /// type. In read-only mode the class and reference menus are removed. The data source menu
        /// stays, because finding related diagrams changes nothing.
        /// </summary>
        private void SetSelectedItem(ListViewItem item)
        {
            if (item == null)
                return;

            DisplayStatusDescription(item);
            ShowPicture(item);
            SaveLastSelectedItem();

            ProjectViewItem pvItem = item.Tag as ProjectViewItem;

            // set the context menu of the list view according to the selected item
            ListView listView = item.ListView;
            if (listView != null)
            {
                listView.ContextMenuStrip = null;
                if (pvItem != null)
                {
                    switch (pvItem.ItemType)
                    {
                        case ItemType.DiagramClass:
                            listView.ContextMenuStrip = !_isReadOnly ? contextMenuStrip_DiagramClass : null;
                            break;
                        case ItemType.ElementClass:
                            listView.ContextMenuStrip = !_isReadOnly ? contextMenuStrip_ElementClass : null;
                            break;
                        case ItemType.DataSource:
                            listView.ContextMenuStrip = contextMenuStrip_DataSource;
                            break;
                        case ItemType.ExternalReference:
                            listView.ContextMenuStrip = !_isReadOnly ? contextMenuStrip_ExternalReference : null;
                            break;
                    }
                }
            }

            SelectObject(pvItem);

            item.EnsureVisible();
        }

        /// <summary>
        /// EnableEditing runs first, even for null, so menus always match the selection. For a
        /// diagram class, the layouts and rules editors receive the class before ShowTabPages runs,
        /// because ShowTabPages consults editRules1.RulesApply.
        /// </summary>
        private void SelectObject(ProjectViewItem pvItem)
        {
            EnableEditing(pvItem);

            if (pvItem == null)
                return;

            if (pvItem.ItemType != ItemType.DiagramClass)
                ShowTabPages(pvItem.ItemType);

            // Loading an editor can take time, so the wait cursor covers the InvokeEdit calls.
            this.Cursor = Cursors.WaitCursor;

            switch (pvItem.ItemType)
            {
                case ItemType.Attribute:
                    editAttribute1.InvokeEdit(pvItem);
                    break;

                case ItemType.DataSource:
                    editDataSource1.InvokeEdit(pvItem);
                    break;

                case ItemType.DiagramClass:
                    ISchematicDiagramClass diagramClass = pvItem.SchematicObject as ISchematicDiagramClass;
                    editLayouts1.SchematicDiagramClass = diagramClass;
                    editRules1.SchematicDiagramClass = diagramClass;
                    ShowTabPages(pvItem.ItemType);
                    editDiagramClass1.InvokeEdit(pvItem);
                    editAssociations1.InvokeEdit(pvItem);
                    break;

                case ItemType.ElementClass:
                    editElementClass1.InvokeEdit(pvItem);
                    editAssociations1.InvokeEdit(pvItem);
                    break;

                case ItemType.ExternalReference:
                    // External references are edited in the context of the loaded dataset, so
                    // without a dataset nothing is loaded.
                    if (_datasetLoader.SchematicDataset != null)
                        editReference1.InvokeEdit(_datasetLoader.SchematicDataset, pvItem);
                    break;
            }

            this.Cursor = Cursors.Default;
        }

        #endregion

        #region Picture and Tab Pages

        /// <summary>
        /// Shows the node's large icon and text above the properties pane, or hides both when the
        /// setting is off or the node is null. The image is a copy taken from the image list and is
        /// mirrored for right-to-left layouts.
        /// </summary>
        private void ShowPicture(TreeNode node)
        {
            if (!Properties.Settings.Default.ShowPicturesAbovePropertiesPane)
            {
                itemPictureBox.Visible = false;
                itemLabel.Visible = false;
                return;
            }

            if (node != null)
            {
                itemPictureBox.Image = largeImageList.Images[node.ImageKey];
                itemLabel.Text = node.Text;
                itemLabel.ForeColor = node.ForeColor;

                // mirror image picture if Right-to-Left is chosen
                if (itemPictureBox.Image != null && RightToLeft == RightToLeft.Yes)
                    itemPictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            itemPictureBox.Visible = (node != null);
            itemLabel.Visible = (node != null);
        }

        /// <summary>
        /// List counterpart of the tree overload, reading the list item's image key, text and
        /// color.
        /// </summary>
        private void ShowPicture(ListViewItem item)
        {
            if (!Properties.Settings.Default.ShowPicturesAbovePropertiesPane)
            {
                itemPictureBox.Visible = false;
                itemLabel.Visible = false;
                return;
            }

            if (item != null)
            {
                itemPictureBox.Image = largeImageList.Images[item.ImageKey];
                itemLabel.Text = item.Text;
                itemLabel.ForeColor = item.ForeColor;

                // mirror image picture if Right-to-Left is chosen
                if (itemPictureBox.Image != null && RightToLeft == RightToLeft.Yes)
                    itemPictureBox.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            itemPictureBox.Visible = (item != null);
            itemLabel.Visible = (item != null);
        }

        /// <summary>
        /// Shows the picture with normal text color.
        /// </summary>
        private void ShowPicture(string imageKey, string text)
        {
            ShowPicture(imageKey, text, false);
        }

        /// <summary>
        /// Used for items being created. Callers pass true, which paints the label in the highlight
        /// color to mark the item as not yet saved. Unknown image keys hide both the picture and
        /// the label.
        /// </summary>
        private void ShowPicture(string imageKey, string text, bool highlightText)
        {
            Image image = largeImageList.Images[imageKey];
            if (image != null)
            {
                itemPictureBox.Image = image;
                itemLabel.Text = _resUtils.RemoveSpecialCharacters(text);
                itemLabel.ForeColor = highlightText ? SystemColors.Highlight : SystemColors.WindowText;

                // mirror image picture if Right-to-Left is chosen
                if (RightToLeft == RightToLeft.Yes)
                    image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            itemPictureBox.Visible = (image != null);
            itemLabel.Visible = (image != null);
        }

        private void ShowTabPages(ItemType itemType)
        {
            ShowTabPages(itemType, false);
        }

        /// <summary>
        /// Collects the pages to show for the item type, starting from a hide list with every page.
        /// The properties page is kept at index 0. The Properties tab stays selected if it was
        /// selected before. With selectPropertyPage true, only the properties page appears for a
        /// class, as when creating one. The Rules page needs editRules1.RulesApply. Item types
        /// without an editor hide the whole tab control.
        /// </summary>
        private void ShowTabPages(ItemType itemType, bool selectPropertyPage)
        {
            this.Cursor = Cursors.WaitCursor;

            IList<TabPage> pagesToShow = new List<TabPage>();
            IList<TabPage> pagesToHide = new List<TabPage>();
            pagesToHide.Add(tabPage_Properties_DiagramClass);
            pagesToHide.Add(tabPage_Properties_ElementClass);
            pagesToHide.Add(tabPage_Properties_Attribute);
            pagesToHide.Add(tabPage_Properties_ExternalReference);
            pagesToHide.Add(tabPage_Properties_DataSource);
            pagesToHide.Add(tabPage_Associations);
            pagesToHide.Add(tabPage_Layouts);
            pagesToHide.Add(tabPage_Rules);

            bool showTabControl = true;

            switch (itemType)
            {
                case ItemType.Attribute:
                    pagesToShow.Add(tabPage_Properties_Attribute);
                    pagesToHide.Remove(tabPage_Properties_Attribute);
                    break;

                case ItemType.DataSource:
                    pagesToShow.Add(tabPage_Properties_DataSource);
                    pagesToHide.Remove(tabPage_Properties_DataSource);
                    break;

                case ItemType.DiagramClass:
                    pagesToShow.Add(tabPage_Properties_DiagramClass);
                    pagesToHide.Remove(tabPage_Properties_DiagramClass);
                    if (!selectPropertyPage)
                    {
                        pagesToShow.Add(tabPage_Associations);
                        pagesToHide.Remove(tabPage_Associations);
                        pagesToShow.Add(tabPage_Layouts);
                        pagesToHide.Remove(tabPage_Layouts);
                        if (editRules1.RulesApply)
                        {
                            pagesToShow.Add(tabPage_Rules);
                            pagesToHide.Remove(tabPage_Rules);
                        }
                    }
                    break;

                case ItemType.ElementClass:
                    pagesToShow.Add(tabPage_Properties_ElementClass);
                    pagesToHide.Remove(tabPage_Properties_ElementClass);
                    if (!selectPropertyPage)
                    {
                        pagesToShow.Add(tabPage_Associations);
                        pagesToHide.Remove(tabPage_Associations);
                    }
                    break;

                case ItemType.ExternalReference:
                    pagesToShow.Add(tabPage_Properties_ExternalReference);
                    pagesToHide.Remove(tabPage_Properties_ExternalReference);
                    break;

                default:
                    showTabControl = false;
                    break;
            }

            propertiesTabControl.Visible = showTabControl;

            if (showTabControl)
            {
                propertiesTabControl.SuspendLayout();

                TabPage selectedTab = propertiesTabControl.SelectedTab;
                TabPage propertyPage = null;

                foreach (TabPage tabPage in pagesToShow)
                {
                    // Pages are recognised as property pages by the "Properties" substring in
                    // their Name, so renaming a page changes this logic.
                    if (tabPage.Name.Contains("Properties"))
                    {
                        // the property page is always the first page
                        propertyPage = tabPage;
                        // A property page that is present but not first is removed and reinserted
                        // at index 0.
                        if (propertiesTabControl.TabPages.Contains(propertyPage) && propertiesTabControl.TabPages[0] != propertyPage)
                            propertiesTabControl.TabPages.Remove(propertyPage);

                        if (!propertiesTabControl.TabPages.Contains(propertyPage))
                            propertiesTabControl.TabPages.Insert(0, propertyPage);

                        // If a property page was selected before the switch, the new item's
                        // property page is selected too, instead of jumping to another tab.
                        if (selectedTab != null && selectedTab.Name.Contains("Properties"))
                            propertiesTabControl.SelectedTab = propertyPage;
                    }
                    else if (!propertiesTabControl.TabPages.Contains(tabPage))
                        propertiesTabControl.TabPages.Add(tabPage);
                }

                // Pages are removed after the wanted ones are added, so the control keeps at least
                // one page while switching.
                foreach (TabPage tabPage in pagesToHide)
                    if (propertiesTabControl.TabPages.Contains(tabPage))
                        propertiesTabControl.TabPages.Remove(tabPage);

                if (selectPropertyPage && propertyPage != null)
                    propertiesTabControl.SelectedTab = propertyPage;

                // Mono does not show a page inserted at the selected index until it is selected anew
                selectedTab = propertiesTabControl.SelectedTab;
                // Resetting the index to -1 before selecting the same tab again forces the control
                // to show the page, as the preceding comment explains.
                propertiesTabControl.SelectedIndex = -1;
                propertiesTabControl.SelectedTab = selectedTab;

                propertiesTabControl.ResumeLayout(true);
            }

            this.Cursor = Cursors.Default;
        }

        #endregion

        #region Enable Editing

        /// <summary>
        /// In read-only mode, or with no item, every edit entry is hidden except Find Diagrams.
        /// Otherwise cut, copy and paste stay hidden and delete is shown for classes, attributes
        /// and data sources. The Save button follows the loader's changed state.
        /// </summary>
        private void EnableEditing(ProjectViewItem pvItem)
        {
            SetNewItemVisibility(pvItem);

            if (_isReadOnly || pvItem == null)
            {
                projectToolStripSeparator_New.Visible = false;
                projectDropDownButton_Edit.Visible = false;

                menuItem_Edit_Cut.Visible = false;
                menuItem_DiagramClass_Cut.Visible = false;
                menuItem_ElementClass_Cut.Visible = false;
                menuItem_Attribute_Cut.Visible = false;

                menuItem_Edit_Copy.Visible = false;
                menuItem_DiagramClass_Copy.Visible = false;
                menuItem_ElementClass_Copy.Visible = false;
                menuItem_Attribute_Copy.Visible = false;

                menuItem_Edit_Paste.Visible = false;
                menuItem_DiagramClass_Paste.Visible = false;
                menuItem_ElementClass_Paste.Visible = false;

                menuItem_Edit_Delete.Visible = false;
                menuItem_DiagramClass_Delete.Visible = false;
                menuItem_ElementClass_Delete.Visible = false;
                menuItem_Attribute_Delete.Visible = false;
                menuItem_DataSource_Delete.Visible = false;
                menuItem_DataSource_Separator.Visible = false;
                menuItem_DataSource_FindDiagrams.Visible = true;
                return;
            }

            bool canCut = false;
            menuItem_Edit_Cut.Visible = canCut;
            menuItem_DiagramClass_Cut.Visible = canCut;
            menuItem_ElementClass_Cut.Visible = canCut;
            menuItem_Attribute_Cut.Visible = canCut;

            bool canCopy = false;
            menuItem_Edit_Copy.Visible = canCopy;
            menuItem_DiagramClass_Copy.Visible = canCopy;
            menuItem_ElementClass_Copy.Visible = canCopy;
            menuItem_Attribute_Copy.Visible = canCopy;

            bool canPaste = false;
            menuItem_Edit_Paste.Visible = canPaste;
            menuItem_DiagramClass_Paste.Visible = canPaste;
            menuItem_ElementClass_Paste.Visible = canPaste;

            // Delete is offered only for the four item types that DeleteObject checks. External
            // references are deleted through their own menu.
            bool canDelete = pvItem.ItemType == ItemType.DiagramClass || pvItem.ItemType == ItemType.ElementClass
                || pvItem.ItemType == ItemType.Attribute || pvItem.ItemType == ItemType.DataSource;
            menuItem_Edit_Delete.Visible = canDelete;
            menuItem_DiagramClass_Delete.Visible = canDelete;
            menuItem_ElementClass_Delete.Visible = canDelete;
            menuItem_Attribute_Delete.Visible = canDelete;
            projectDropDownButton_Edit.Visible = canCut || canCopy || canPaste || canDelete;

            // the default data source cannot be deleted
            bool canDeleteDataSource = pvItem.ItemType == ItemType.DataSource;
            // The default data source is compared by reference with the dataset's
            // DefaultSchematicDataSource.
            if (canDeleteDataSource && _datasetLoader.SchematicDataset != null)
                canDeleteDataSource = GetSelectedDataSource() != _datasetLoader.SchematicDataset.DefaultSchematicDataSource;

            menuItem_DataSource_Delete.Visible = canDeleteDataSource;
            menuItem_DataSource_Separator.Visible = canDeleteDataSource;
            menuItem_DataSource_FindDiagrams.Visible = true;

            projectToolStripButton_Save.Visible = !_isReadOnly;
            if (_isReadOnly)
                projectToolStripButton_Save.Enabled = false;
            else
                projectToolStripButton_Save.Enabled = _datasetLoader.SchematicDatasetHasChanged;
        }

        /// <summary>
        /// In list view every new-item command except New Attribute is shown, whatever is selected,
        /// because the list does not show which class an attribute would belong to. In tree view
        /// they depend on the item: the dataset allows diagram and element classes; a class allows
        /// element classes and attributes; the data sources folder allows data sources; the
        /// external references folder allows references.
        /// </summary>
        private void SetNewItemVisibility(ProjectViewItem pvItem)
        {
            if (_isReadOnly || pvItem == null)
            {
                projectDropDownButton_New.Visible = false;
                menuItem_NewItem_NewDiagramClass.Visible = false;
                menuItem_NewItem_NewElementClass.Visible = false;
                menuItem_NewItem_NewAttribute.Visible = false;
                menuItem_NewItem_NewDataSource.Visible = false;
                menuItem_NewItem_NewExternalReference.Visible = false;
                return;
            }

            if (!_isProjectTreeView)
            {
                projectDropDownButton_New.Visible = true;
                menuItem_NewItem_NewDiagramClass.Visible = true;
                menuItem_NewItem_NewElementClass.Visible = true;
                menuItem_NewItem_NewAttribute.Visible = false;
                menuItem_NewItem_NewDataSource.Visible = true;
                menuItem_NewItem_NewExternalReference.Visible = true;
                return;
            }

            bool newDiagramClass = pvItem.ItemType == ItemType.SchematicDataset;
            bool newElementClass = pvItem.ItemType == ItemType.SchematicDataset || pvItem.ItemType == ItemType.DiagramClass || pvItem.ItemType == ItemType.ElementClass;
            bool newAttribute = pvItem.ItemType == ItemType.DiagramClass || pvItem.ItemType == ItemType.ElementClass;
            bool newDataSource = pvItem.ItemType == ItemType.Folder && pvItem.ItemSubType == ItemSubType.FolderDataSources;
            bool newExternalReference = pvItem.ItemType == ItemType.Folder && pvItem.ItemSubType == ItemSubType.FolderExternalReferences;

            menuItem_NewItem_NewDiagramClass.Visible = newDiagramClass;
            menuItem_NewItem_NewElementClass.Visible = newElementClass;
            menuItem_NewItem_NewAttribute.Visible = newAttribute;
            menuItem_NewItem_NewDataSource.Visible = newDataSource;
            menuItem_NewItem_NewExternalReference.Visible = newExternalReference;

            // The New button and its separator are shown when at least one command applies.
            bool anyNewItem = newDiagramClass | newElementClass | newAttribute | newDataSource | newExternalReference;
            projectToolStripSeparator_New.Visible = anyNewItem;
            projectDropDownButton_New.Visible = anyNewItem;
        }

        #endregion

        #endregion

        #region Display ToolStrip Messages

        /// <summary>
        /// Shows the node's small icon and the item's Description(), or the node text when the node
        /// has no ProjectViewItem. A null node clears both.
        /// </summary>
        private void DisplayStatusDescription(TreeNode node)
        {
            if (_statusLabel == null)
                return;

            if (node != null)
            {
                _statusLabel.Image = smallImageList.Images[node.ImageKey];
                ProjectViewItem pvItem = node.Tag as ProjectViewItem;
                if (pvItem != null)
                    _statusLabel.Text = pvItem.Description();
                else
                    _statusLabel.Text = node.Text;
            }
            else
            {
                _statusLabel.Image = null;
                _statusLabel.Text = string.Empty;
            }
        }

        private void DisplayStatusDescription(ListViewItem item)
        {
            if (_statusLabel == null)
                return;

            if (item != null)
            {
                _statusLabel.Image = smallImageList.Images[item.ImageKey];
                ProjectViewItem pvItem = item.Tag as ProjectViewItem;
                if (pvItem != null)
                    _statusLabel.Text = pvItem.Description();
                else
                    _statusLabel.Text = item.Text;
            }
            else
            {
                _statusLabel.Image = null;
                _statusLabel.Text = string.Empty;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Rebuilds the dictionary from two tab-separated settings strings read in parallel. For
        /// example, keys "a\tb" and values "x\ty" give {a: x, b: y}. Mismatched counts or empty
        /// strings leave an empty dictionary, but the field is never left null.
        /// </summary>
        private void ReadLastSelectedItems()
        {
            m_lastSelectedItems = new Dictionary<string, string>();

            string keysString = Properties.Settings.Default.LastSelectedItem_Keys;
            string valuesString = Properties.Settings.Default.LastSelectedItem_Values;
            if (string.IsNullOrEmpty(keysString)
                || string.IsNullOrEmpty(valuesString))
                return;

            string[] keys = keysString.Split('\t');
            string[] values = valuesString.Split('\t');
            if (keys.Length != values.Length)
                return; // settings are damaged!

            for (int i = 0; i < keys.Length; i++)
                m_lastSelectedItems.Add(keys[i], values[i]);
        }

        /// <summary>
        /// Writes only the newest LastSelectedItems_Max entries, taking enumeration order as age.
        /// With 7 entries and a maximum of 5, the first 2 are skipped and 5 are written. An empty
        /// dictionary writes nothing, so the stored strings stay as they were.
        /// </summary>
        private void WriteLastSelectedItems()
        {
            if (m_lastSelectedItems == null || m_lastSelectedItems.Count == 0)
                return;

            // resize arrays to the max size defined for last selcted items
            int listViewItemMax = Math.Max(
                m_lastSelectedItems.Count - Properties.Settings.Default.LastSelectedItems_Max,
                0);
            string[] keys = new string[0];
            string[] values = new string[0];

            int counter = 0;
            foreach (KeyValuePair<string, string> kvp in m_lastSelectedItems)
            { // fill arrays
                if (counter >= listViewItemMax)
                {
                    Array.Resize(ref keys, keys.Length + 1);
                    keys[keys.Length - 1] = kvp.Key;
                    Array.Resize(ref values, values.Length + 1);
                    values[values.Length - 1] = kvp.Value;
                }
                counter++;
            }
            
            string keysString = string.Join("\t", keys);
            string valuesString = string.Join("\t", values);

            Properties.Settings.Default.LastSelectedItem_Keys = keysString;
            Properties.Settings.Default.LastSelectedItem_Values = valuesString;
        }

        /// <summary>
        /// Restores last selected item path ("ProjectTreeView.PathSeparator"-Method) for the opened dataset
        /// </summary>
        /// <returns>True if last selected item path of dataset exists in m_lastSelectedItems</returns>
        private bool RestoreLastSelectedItem()
        {
            if (m_lastSelectedItems == null)
                ReadLastSelectedItems();
            if (m_lastSelectedItems.Count == 0)
                return false;

            string datasetName = _datasetLoader.SchematicDatasetFullName.ToLowerInvariant();
            if (string.IsNullOrEmpty(datasetName))
                return false;
            
            if (!m_lastSelectedItems.ContainsKey(datasetName))
                return false;

            string lastSelectedItem = m_lastSelectedItems[datasetName];
            return SelectItemInProjectView(lastSelectedItem);
        }

        /// <summary>
        /// Saves last selected item path ("ProjectTreeView.PathSeparator"-Method) in the opened dataset
        /// </summary>
        /// <returns>False if last selected item path could not save in m_lastSelectedItems</returns>
        private bool SaveLastSelectedItem()
        {
            string datasetName = _datasetLoader.SchematicDatasetFullName.ToLowerInvariant();
            if (string.IsNullOrEmpty(datasetName))
                return false;

            string itemNamePath = string.Empty;
            if (_isProjectTreeView)
            {
                TreeNode selectedNode = projectTreeView.SelectedNode;
                if (selectedNode == null)
                    return false;

                itemNamePath = GetNamePath(selectedNode);
            }
            else
            {
                ListViewItem selectedItem = GetSelectedItem(projectListView);
                if (selectedItem == null)
                    return false;

                itemNamePath = selectedItem.Name;
                if (string.IsNullOrEmpty(itemNamePath))
                    itemNamePath = selectedItem.Text;
            }
            if (string.IsNullOrEmpty(itemNamePath))
                return false;

            if (m_lastSelectedItems == null)
                ReadLastSelectedItems();

            // remove entry if already saved - add renewed item at last index
            if (m_lastSelectedItems.ContainsKey(datasetName))
            {
                m_lastSelectedItems.Remove(datasetName);
                // The dictionary is rebuilt after Remove, so the following Add lands at the end of
                // enumeration order, which WriteLastSelectedItems treats as the newest. Otherwise
                // the next Add could reuse the removed entry's slot and keep its older position.
                m_lastSelectedItems = new Dictionary<string, string>(m_lastSelectedItems);
            }
            m_lastSelectedItems.Add(datasetName, itemNamePath);

            bool ok = m_lastSelectedItems.ContainsKey(datasetName);
            return ok;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Owns the image lists and context menus created with it, and disposes them in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitContainer projectSplitContainer;
        private ImageList largeImageList;
        private TableLayoutPanel detailsTableLayoutPanel;
        internal PictureBox itemPictureBox;
        private Label itemLabel;
        private ToolStrip projectToolStrip;
        private ToolStripSeparator projectToolStripSeparator_Open;
        private ToolStripButton projectToolStripButton_Open;
        private ToolStripSeparator projectToolStripSeparator_New;
        private ToolStripButton projectToolStripButton_Verify;
        private ToolStripDropDownButton projectDropDownButton_Preferences;
        private ToolStripMenuItem preferences_SortAttributesByType_ToolStripMenuItem;
        private ToolStripMenuItem preferences_SortElementClassesByType_ToolStripMenuItem;
        private ToolStripMenuItem preferences_ShowTreeLines_ToolStripMenuItem;
        private ToolStripSeparator preferencesToolStripSeparator1;
        private ToolStripMenuItem preferences_RestoreDefaults_ToolStripMenuItem;
        internal ListView projectListView;
        private ColumnHeader NameColumn;
        internal TreeView projectTreeView;
        private ToolStripStatusLabel statusLabel;
        private TabControl propertiesTabControl;
        private TabPage tabPage_Properties_DiagramClass;
        private TabPage tabPage_Associations;
        private ToolStripSeparator projectToolStripSeparator_Preferences;
        internal ContextMenuStrip contextMenuStrip_ElementClass;
        internal ContextMenuStrip contextMenuStrip_DiagramClass;
        private ToolStripMenuItem menuItem_DiagramClass_DiagramClassAssistant;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuItem_DataSources_NewDataSource;
        internal ContextMenuStrip contextMenuStrip_DataSource;
        internal ContextMenuStrip contextMenuStrip_DataSources;
        private ToolStripDropDownButton projectDropDownButton_New;
        private ToolStripMenuItem menuItem_NewItem_NewAttribute;
        private ToolStripMenuItem menuItem_NewItem_NewDiagramClass;
        private ToolStripMenuItem menuItem_NewItem_NewElementClass;
        internal ContextMenuStrip contextMenuStrip_Dataset;
        private ToolStripMenuItem menuItem_Dataset_DiagramClassAssistant;
        private ToolStripMenuItem menuItem_Dataset_Verify;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem menuItem_DiagramClass_NewElementClass;
        private ToolStripMenuItem menuItem_DiagramClass_NewAttribute;
        private ToolStripMenuItem menuItem_ElementClass_NewAttribute;
        private ToolStripMenuItem menuItem_Dataset_NewDiagramClass;
        private ToolStripMenuItem menuItem_ElementClass_NewElementClass;
        private ToolStripMenuItem menuItem_NewItem_NewDataSource;
        private ToolStripMenuItem menuItem_NewItem_NewExternalReference;
        internal ContextMenuStrip contextMenuStrip_Server;
        private ToolStripMenuItem menuItem_ExternalReferences_NewExternalReference;
        internal ContextMenuStrip contextMenuStrip_ExternalReferences;
        private ToolStripMenuItem menuItem_Dataset_Save;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem menuItem_DiagramClass_Copy;
        private ToolStripMenuItem menuItem_DiagramClass_Paste;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem menuItem_ElementClass_Copy;
        private ToolStripMenuItem menuItem_ElementClass_Paste;
        private ToolStripMenuItem menuItem_DiagramClass_Delete;
        private ToolStripMenuItem menuItem_ElementClass_Delete;
        private ToolStripMenuItem menuItem_DataSource_Delete;
        private ToolStripSeparator menuItem_DataSource_Separator;
        private ToolStripMenuItem menuItem_Attribute_Copy;
        private ToolStripMenuItem menuItem_Attribute_Delete;
        internal ContextMenuStrip contextMenuStrip_Attribute;
        private ToolStripMenuItem menuItem_DiagramClass_Cut;
        private ToolStripMenuItem menuItem_ElementClass_Cut;
        private ToolStripMenuItem menuItem_Attribute_Cut;
        private ToolStripMenuItem menuItem_DiagramClass_ResetLayerTemplate;
        private ToolStripMenuItem menuItem_DiagramClass_ImportFromFeatureLayers;
        private ToolStripMenuItem menuItem_DiagramClass_ImportFromFeatureClasses;
        private ToolStripDropDownButton projectDropDownButton_Edit;
        private ToolStripMenuItem menuItem_Edit_Cut;
        private ToolStripMenuItem menuItem_Edit_Copy;
        private ToolStripMenuItem menuItem_Edit_Paste;
        private ToolStripMenuItem menuItem_Edit_Delete;
        private ToolStripMenuItem menuItem_Dataset_NewElementClass;
        private ToolStripMenuItem viewsMenuItem_Tree;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem viewsMenuItem_Tiles;
        private ToolStripMenuItem viewsMenuItem_LargeIcons;
        private ToolStripMenuItem viewsMenuItem_SmallIcons;
        private ToolStripMenuItem viewsMenuItem_Details;
        private ToolStripSplitButton projectToolStripSplitButton_Views;
        private TabPage tabPage_Rules;
        private TabPage tabPage_Layouts;
        private ToolStripMenuItem menuItem_DataSource_FindDiagrams;
        private ToolStripMenuItem menuItem_DiagramClass_ImportDefaultSymbology;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator menuItem_DataSources_Separator;
        private ToolStripMenuItem menuItem_DataSources_DeleteUnusedDataSources;
        private TabPage tabPage_Properties_ElementClass;
        private TabPage tabPage_Properties_Attribute;
        private TabPage tabPage_Properties_DataSource;
        private EditDiagramClass editDiagramClass1;
        private EditElementClass editElementClass1;
        internal ImageList smallImageList;
        private EditAttribute editAttribute1;
        private EditLayouts editLayouts1;
        private TabPage tabPage_Properties_ExternalReference;
        private EditReference editReference1;
        private EditDataSource editDataSource1;
        private EditAssociations editAssociations1;
        private ToolStripMenuItem menuItem_ExternalReference_Delete;
        internal ContextMenuStrip contextMenuStrip_ExternalReference;
        private EditRules editRules1;
        private ToolStripMenuItem menuItem_Server_EditConnectionProperties;
        private ToolStripSeparator preferencesToolStripSeparator0;
        internal ToolStripMenuItem preferences_IdentifyUnusedDataSources_ToolStripMenuItem;
        internal ToolStripButton projectToolStripButton_Save;
        internal ToolStripMenuItem preferences_OpenDataSources_ToolStripMenuItem;
        internal StatusStrip projectStatusStrip;
        private ColumnHeader TypeColumn;
        private ColumnHeader AssociationsColumn;
        private ColumnHeader ChildrenColumn;
        private ColumnHeader AttributesColumn;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The dataset lock is released only inside this branch, after the components are
            // disposed. The references are then cleared.
            if (disposing && components != null)
            {
                components.Dispose();

                if (_datasetLoader != null && _datasetLoader.HasDatasetLock)
                    _datasetLoader.ReleaseDatasetLock();

                _datasetLoader = null;
                _splash = null;

                _homeListViewItem = null;
                _statusLabel = null;
                _resUtils = null;
                _schematicUtils = null;
                _lastSelectedTreeNode = null;
                m_lastSelectedItems = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout and hooks AfterSelect, Load and several Click handlers. The
        /// remaining handlers are attached in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchematicDatasetEditorDialog));
            this.projectSplitContainer = new SplitContainer();
            this.projectListView = new ListView();
            this.NameColumn = new ColumnHeader();
            this.TypeColumn = new ColumnHeader();
            this.AttributesColumn = new ColumnHeader();
            this.AssociationsColumn = new ColumnHeader();
            this.ChildrenColumn = new ColumnHeader();
            this.largeImageList = new ImageList(this.components);
            this.smallImageList = new ImageList(this.components);
            this.projectTreeView = new TreeView();
            this.projectToolStrip = new ToolStrip();
            this.projectToolStripSplitButton_Views = new ToolStripSplitButton();
            this.viewsMenuItem_Tree = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.viewsMenuItem_LargeIcons = new ToolStripMenuItem();
            this.viewsMenuItem_SmallIcons = new ToolStripMenuItem();
            this.viewsMenuItem_Details = new ToolStripMenuItem();
            this.viewsMenuItem_Tiles = new ToolStripMenuItem();
            this.projectToolStripSeparator_Open = new ToolStripSeparator();
            this.projectToolStripButton_Open = new ToolStripButton();
            this.projectToolStripButton_Save = new ToolStripButton();
            this.projectToolStripSeparator_New = new ToolStripSeparator();
            this.projectDropDownButton_New = new ToolStripDropDownButton();
            this.menuItem_NewItem_NewDiagramClass = new ToolStripMenuItem();
            this.menuItem_NewItem_NewElementClass = new ToolStripMenuItem();
            this.menuItem_NewItem_NewAttribute = new ToolStripMenuItem();
            this.menuItem_NewItem_NewDataSource = new ToolStripMenuItem();
            this.menuItem_NewItem_NewExternalReference = new ToolStripMenuItem();
            this.projectDropDownButton_Preferences = new ToolStripDropDownButton();
            this.preferences_OpenDataSources_ToolStripMenuItem = new ToolStripMenuItem();
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem = new ToolStripMenuItem();
            this.preferencesToolStripSeparator0 = new ToolStripSeparator();
            this.preferences_SortAttributesByType_ToolStripMenuItem = new ToolStripMenuItem();
            this.preferences_SortElementClassesByType_ToolStripMenuItem = new ToolStripMenuItem();
            this.preferences_ShowTreeLines_ToolStripMenuItem = new ToolStripMenuItem();
            this.preferencesToolStripSeparator1 = new ToolStripSeparator();
            this.preferences_RestoreDefaults_ToolStripMenuItem = new ToolStripMenuItem();
            this.projectDropDownButton_Edit = new ToolStripDropDownButton();
            this.menuItem_Edit_Cut = new ToolStripMenuItem();
            this.menuItem_Edit_Copy = new ToolStripMenuItem();
            this.menuItem_Edit_Paste = new ToolStripMenuItem();
            this.menuItem_Edit_Delete = new ToolStripMenuItem();
            this.projectToolStripButton_Verify = new ToolStripButton();
            this.projectToolStripSeparator_Preferences = new ToolStripSeparator();
            this.detailsTableLayoutPanel = new TableLayoutPanel();
            this.itemPictureBox = new PictureBox();
            this.itemLabel = new Label();
            this.propertiesTabControl = new TabControl();
            this.tabPage_Properties_DiagramClass = new TabPage();
            this.editDiagramClass1 = new EditDiagramClass();
            this.tabPage_Properties_ElementClass = new TabPage();
            this.editElementClass1 = new EditElementClass();
            this.tabPage_Properties_Attribute = new TabPage();
            this.editAttribute1 = new EditAttribute();
            this.tabPage_Properties_ExternalReference = new TabPage();
            this.editReference1 = new EditReference();
            this.tabPage_Properties_DataSource = new TabPage();
            this.editDataSource1 = new EditDataSource();
            this.tabPage_Associations = new TabPage();
            this.editAssociations1 = new EditAssociations();
            this.tabPage_Layouts = new TabPage();
            this.editLayouts1 = new EditLayouts();
            this.tabPage_Rules = new TabPage();
            this.editRules1 = new EditRules();
            this.projectStatusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.contextMenuStrip_DiagramClass = new ContextMenuStrip(this.components);
            this.menuItem_DiagramClass_DiagramClassAssistant = new ToolStripMenuItem();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.menuItem_DiagramClass_ResetLayerTemplate = new ToolStripMenuItem();
            this.menuItem_DiagramClass_ImportFromFeatureLayers = new ToolStripMenuItem();
            this.menuItem_DiagramClass_ImportFromFeatureClasses = new ToolStripMenuItem();
            this.menuItem_DiagramClass_ImportDefaultSymbology = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.menuItem_DiagramClass_NewElementClass = new ToolStripMenuItem();
            this.menuItem_DiagramClass_NewAttribute = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.menuItem_DiagramClass_Cut = new ToolStripMenuItem();
            this.menuItem_DiagramClass_Copy = new ToolStripMenuItem();
            this.menuItem_DiagramClass_Paste = new ToolStripMenuItem();
            this.menuItem_DiagramClass_Delete = new ToolStripMenuItem();
            this.contextMenuStrip_ElementClass = new ContextMenuStrip(this.components);
            this.menuItem_ElementClass_NewElementClass = new ToolStripMenuItem();
            this.menuItem_ElementClass_NewAttribute = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.menuItem_ElementClass_Cut = new ToolStripMenuItem();
            this.menuItem_ElementClass_Copy = new ToolStripMenuItem();
            this.menuItem_ElementClass_Paste = new ToolStripMenuItem();
            this.menuItem_ElementClass_Delete = new ToolStripMenuItem();
            this.contextMenuStrip_DataSource = new ContextMenuStrip(this.components);
            this.menuItem_DataSource_FindDiagrams = new ToolStripMenuItem();
            this.menuItem_DataSource_Separator = new ToolStripSeparator();
            this.menuItem_DataSource_Delete = new ToolStripMenuItem();
            this.contextMenuStrip_DataSources = new ContextMenuStrip(this.components);
            this.menuItem_DataSources_NewDataSource = new ToolStripMenuItem();
            this.menuItem_DataSources_Separator = new ToolStripSeparator();
            this.menuItem_DataSources_DeleteUnusedDataSources = new ToolStripMenuItem();
            this.contextMenuStrip_Dataset = new ContextMenuStrip(this.components);
            this.menuItem_Dataset_Verify = new ToolStripMenuItem();
            this.menuItem_Dataset_Save = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.menuItem_Dataset_DiagramClassAssistant = new ToolStripMenuItem();
            this.menuItem_Dataset_NewDiagramClass = new ToolStripMenuItem();
            this.menuItem_Dataset_NewElementClass = new ToolStripMenuItem();
            this.contextMenuStrip_Server = new ContextMenuStrip(this.components);
            this.menuItem_Server_EditConnectionProperties = new ToolStripMenuItem();
            this.contextMenuStrip_ExternalReferences = new ContextMenuStrip(this.components);
            this.menuItem_ExternalReferences_NewExternalReference = new ToolStripMenuItem();
            this.contextMenuStrip_Attribute = new ContextMenuStrip(this.components);
            this.menuItem_Attribute_Cut = new ToolStripMenuItem();
            this.menuItem_Attribute_Copy = new ToolStripMenuItem();
            this.menuItem_Attribute_Delete = new ToolStripMenuItem();
            this.contextMenuStrip_ExternalReference = new ContextMenuStrip(this.components);
            this.menuItem_ExternalReference_Delete = new ToolStripMenuItem();
            this.projectSplitContainer.Panel1.SuspendLayout();
            this.projectSplitContainer.Panel2.SuspendLayout();
            this.projectSplitContainer.SuspendLayout();
            this.projectToolStrip.SuspendLayout();
            this.detailsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.itemPictureBox)).BeginInit();
            this.propertiesTabControl.SuspendLayout();
            this.tabPage_Properties_DiagramClass.SuspendLayout();
            this.tabPage_Properties_ElementClass.SuspendLayout();
            this.tabPage_Properties_Attribute.SuspendLayout();
            this.tabPage_Properties_ExternalReference.SuspendLayout();
            this.tabPage_Properties_DataSource.SuspendLayout();
            this.tabPage_Associations.SuspendLayout();
            this.tabPage_Layouts.SuspendLayout();
            this.tabPage_Rules.SuspendLayout();
            this.projectStatusStrip.SuspendLayout();
            this.contextMenuStrip_DiagramClass.SuspendLayout();
            this.contextMenuStrip_ElementClass.SuspendLayout();
            this.contextMenuStrip_DataSource.SuspendLayout();
            this.contextMenuStrip_DataSources.SuspendLayout();
            this.contextMenuStrip_Dataset.SuspendLayout();
            this.contextMenuStrip_Server.SuspendLayout();
            this.contextMenuStrip_ExternalReferences.SuspendLayout();
            this.contextMenuStrip_Attribute.SuspendLayout();
            this.contextMenuStrip_ExternalReference.SuspendLayout();
            this.SuspendLayout();
            // 
            // projectSplitContainer
            // 
            resources.ApplyResources(this.projectSplitContainer, "projectSplitContainer");
            this.projectSplitContainer.Name = "projectSplitContainer";
            // 
            // projectSplitContainer.Panel1
            // 
            resources.ApplyResources(this.projectSplitContainer.Panel1, "projectSplitContainer.Panel1");
            this.projectSplitContainer.Panel1.Controls.Add(this.projectListView);
            this.projectSplitContainer.Panel1.Controls.Add(this.projectTreeView);
            this.projectSplitContainer.Panel1.Controls.Add(this.projectToolStrip);
            // 
            // projectSplitContainer.Panel2
            // 
            this.projectSplitContainer.Panel2.Controls.Add(this.detailsTableLayoutPanel);
            // 
            // projectListView
            // 
            this.projectListView.BorderStyle = BorderStyle.None;
            this.projectListView.Columns.AddRange(new ColumnHeader[] {
                this.NameColumn,
                this.TypeColumn,
                this.AttributesColumn,
                this.AssociationsColumn,
                this.ChildrenColumn});
            this.projectListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.projectListView.HideSelection = false;
            this.projectListView.LargeImageList = this.largeImageList;
            resources.ApplyResources(this.projectListView, "projectListView");
            this.projectListView.MultiSelect = false;
            this.projectListView.Name = "projectListView";
            this.projectListView.ShowItemToolTips = true;
            this.projectListView.SmallImageList = this.smallImageList;
            this.projectListView.UseCompatibleStateImageBehavior = false;
            this.projectListView.View = View.Details;
            // 
            // NameColumn
            // 
            resources.ApplyResources(this.NameColumn, "NameColumn");
            // 
            // TypeColumn
            // 
            resources.ApplyResources(this.TypeColumn, "TypeColumn");
            // 
            // AttributesColumn
            // 
            resources.ApplyResources(this.AttributesColumn, "AttributesColumn");
            // 
            // AssociationsColumn
            // 
            resources.ApplyResources(this.AssociationsColumn, "AssociationsColumn");
            // 
            // ChildrenColumn
            // 
            resources.ApplyResources(this.ChildrenColumn, "ChildrenColumn");
            // 
            // largeImageList
            // 
            this.largeImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("largeImageList.ImageStream")));
            this.largeImageList.TransparentColor = Color.Transparent;
            this.largeImageList.Images.SetKeyName(0, "SchematicDataset");
            this.largeImageList.Images.SetKeyName(1, "AttributeConstant");
            this.largeImageList.Images.SetKeyName(2, "AttributeDynamic");
            this.largeImageList.Images.SetKeyName(3, "AttributeField");
            this.largeImageList.Images.SetKeyName(4, "AttributeFormatted");
            this.largeImageList.Images.SetKeyName(5, "AttributeFunction");
            this.largeImageList.Images.SetKeyName(6, "AttributeGeometry");
            this.largeImageList.Images.SetKeyName(7, "AttributeProperty");
            this.largeImageList.Images.SetKeyName(8, "AttributeQuery");
            this.largeImageList.Images.SetKeyName(9, "AttributeScript");
            this.largeImageList.Images.SetKeyName(10, "AttributeStatic");
            this.largeImageList.Images.SetKeyName(11, "Server");
            this.largeImageList.Images.SetKeyName(12, "Server_Invalid");
            this.largeImageList.Images.SetKeyName(13, "Database");
            this.largeImageList.Images.SetKeyName(14, "Database_Invalid");
            this.largeImageList.Images.SetKeyName(15, "DataSource");
            this.largeImageList.Images.SetKeyName(16, "DataSource_Invalid");
            this.largeImageList.Images.SetKeyName(17, "DataSource_Open");
            this.largeImageList.Images.SetKeyName(18, "DataSource_Unknown");
            this.largeImageList.Images.SetKeyName(19, "DataSource_Unused_Invalid");
            this.largeImageList.Images.SetKeyName(20, "DataSource_Unused_Open");
            this.largeImageList.Images.SetKeyName(21, "DataSource_Unused_Unknown");
            this.largeImageList.Images.SetKeyName(22, "SchematicDiagramTemplate");
            this.largeImageList.Images.SetKeyName(23, "ElementClassDrawing");
            this.largeImageList.Images.SetKeyName(24, "ElementClassLink");
            this.largeImageList.Images.SetKeyName(25, "ElementClassNode");
            this.largeImageList.Images.SetKeyName(26, "ElementClassNodeOnLink");
            this.largeImageList.Images.SetKeyName(27, "ElementClassSubLink");
            this.largeImageList.Images.SetKeyName(28, "ExternalReference");
            this.largeImageList.Images.SetKeyName(29, "GeodatabaseFeatureClassAnnotation");
            this.largeImageList.Images.SetKeyName(30, "GeodatabaseFeatureClassDimension");
            this.largeImageList.Images.SetKeyName(31, "GeodatabaseFeatureClassEmpty");
            this.largeImageList.Images.SetKeyName(32, "GeodatabaseFeatureClassLine");
            this.largeImageList.Images.SetKeyName(33, "GeodatabaseFeatureClassMultipatch");
            this.largeImageList.Images.SetKeyName(34, "GeodatabaseFeatureClassMultipoint");
            this.largeImageList.Images.SetKeyName(35, "GeodatabaseFeatureClassPoint");
            this.largeImageList.Images.SetKeyName(36, "GeodatabaseFeatureClassPolygon");
            this.largeImageList.Images.SetKeyName(37, "GeodatabaseRaster");
            this.largeImageList.Images.SetKeyName(38, "GeodatabaseTable");
            this.largeImageList.Images.SetKeyName(39, "Folder");
            this.largeImageList.Images.SetKeyName(40, "FolderOpenState");
            this.largeImageList.Images.SetKeyName(41, "Question");
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "SchematicDataset");
            this.smallImageList.Images.SetKeyName(1, "AttributeConstant");
            this.smallImageList.Images.SetKeyName(2, "AttributeDynamic");
            this.smallImageList.Images.SetKeyName(3, "AttributeField");
            this.smallImageList.Images.SetKeyName(4, "AttributeFormatted");
            this.smallImageList.Images.SetKeyName(5, "AttributeFunction");
            this.smallImageList.Images.SetKeyName(6, "AttributeGeometry");
            this.smallImageList.Images.SetKeyName(7, "AttributeProperty");
            this.smallImageList.Images.SetKeyName(8, "AttributeQuery");
            this.smallImageList.Images.SetKeyName(9, "AttributeScript");
            this.smallImageList.Images.SetKeyName(10, "AttributeStatic");
            this.smallImageList.Images.SetKeyName(11, "Server");
            this.smallImageList.Images.SetKeyName(12, "Server_Invalid");
            this.smallImageList.Images.SetKeyName(13, "Database");
            this.smallImageList.Images.SetKeyName(14, "Database_Invalid");
            this.smallImageList.Images.SetKeyName(15, "DataSource");
            this.smallImageList.Images.SetKeyName(16, "DataSource_Invalid");
            this.smallImageList.Images.SetKeyName(17, "DataSource_Open");
            this.smallImageList.Images.SetKeyName(18, "DataSource_Unknown");
            this.smallImageList.Images.SetKeyName(19, "DataSource_Unused_Invalid");
            this.smallImageList.Images.SetKeyName(20, "DataSource_Unused_Open");
            this.smallImageList.Images.SetKeyName(21, "DataSource_Unused_Unknown");
            this.smallImageList.Images.SetKeyName(22, "SchematicDiagramTemplate");
            this.smallImageList.Images.SetKeyName(23, "ElementClassDrawing");
            this.smallImageList.Images.SetKeyName(24, "ElementClassLink");
            this.smallImageList.Images.SetKeyName(25, "ElementClassNode");
            this.smallImageList.Images.SetKeyName(26, "ElementClassNodeOnLink");
            this.smallImageList.Images.SetKeyName(27, "ElementClassSubLink");
            this.smallImageList.Images.SetKeyName(28, "ExternalReference");
            this.smallImageList.Images.SetKeyName(29, "GeodatabaseFeatureClassAnnotation");
            this.smallImageList.Images.SetKeyName(30, "GeodatabaseFeatureClassDimension");
            this.smallImageList.Images.SetKeyName(31, "GeodatabaseFeatureClassEmpty");
            this.smallImageList.Images.SetKeyName(32, "GeodatabaseFeatureClassLine");
            this.smallImageList.Images.SetKeyName(33, "GeodatabaseFeatureClassMultipatch");
            this.smallImageList.Images.SetKeyName(34, "GeodatabaseFeatureClassMultipoint");
            this.smallImageList.Images.SetKeyName(35, "GeodatabaseFeatureClassPoint");
            this.smallImageList.Images.SetKeyName(36, "GeodatabaseFeatureClassPolygon");
            this.smallImageList.Images.SetKeyName(37, "GeodatabaseRaster");
            this.smallImageList.Images.SetKeyName(38, "GeodatabaseTable");
            this.smallImageList.Images.SetKeyName(39, "Folder");
            this.smallImageList.Images.SetKeyName(40, "FolderOpenState");
            this.smallImageList.Images.SetKeyName(41, "Question");
            // 
            // projectTreeView
            // 
            this.projectTreeView.BorderStyle = BorderStyle.None;
            this.projectTreeView.HideSelection = false;
            resources.ApplyResources(this.projectTreeView, "projectTreeView");
            this.projectTreeView.ImageList = this.smallImageList;
            this.projectTreeView.Name = "projectTreeView";
            this.projectTreeView.ShowLines = false;
            this.projectTreeView.AfterSelect += new TreeViewEventHandler(this.projectTreeView_AfterSelect);
            // 
            // projectToolStrip
            // 
            this.projectToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.projectToolStrip.ImageScalingSize = new Size(32, 32);
            this.projectToolStrip.Items.AddRange(new ToolStripItem[] {
                this.projectToolStripSplitButton_Views,
                this.projectToolStripSeparator_Open,
                this.projectToolStripButton_Open,
                this.projectToolStripButton_Save,
                this.projectToolStripSeparator_New,
                this.projectDropDownButton_New,
                this.projectDropDownButton_Preferences,
                this.projectDropDownButton_Edit,
                this.projectToolStripButton_Verify,
                this.projectToolStripSeparator_Preferences});
            resources.ApplyResources(this.projectToolStrip, "projectToolStrip");
            this.projectToolStrip.Name = "projectToolStrip";
            // 
            // projectToolStripSplitButton_Views
            // 
            this.projectToolStripSplitButton_Views.AutoToolTip = false;
            this.projectToolStripSplitButton_Views.DropDownItems.AddRange(new ToolStripItem[] {
                this.viewsMenuItem_Tree,
                this.toolStripSeparator5,
                this.viewsMenuItem_LargeIcons,
                this.viewsMenuItem_SmallIcons,
                this.viewsMenuItem_Details,
                this.viewsMenuItem_Tiles});
            resources.ApplyResources(this.projectToolStripSplitButton_Views, "projectToolStripSplitButton_Views");
            this.projectToolStripSplitButton_Views.Name = "projectToolStripSplitButton_Views";
            // 
            // viewsMenuItem_Tree
            // 
            resources.ApplyResources(this.viewsMenuItem_Tree, "viewsMenuItem_Tree");
            this.viewsMenuItem_Tree.Name = "viewsMenuItem_Tree";
            this.viewsMenuItem_Tree.Tag = "ProjectTree";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // viewsMenuItem_LargeIcons
            // 
            resources.ApplyResources(this.viewsMenuItem_LargeIcons, "viewsMenuItem_LargeIcons");
            this.viewsMenuItem_LargeIcons.Name = "viewsMenuItem_LargeIcons";
            this.viewsMenuItem_LargeIcons.Tag = "LargeIcons";
            // 
            // viewsMenuItem_SmallIcons
            // 
            resources.ApplyResources(this.viewsMenuItem_SmallIcons, "viewsMenuItem_SmallIcons");
            this.viewsMenuItem_SmallIcons.Name = "viewsMenuItem_SmallIcons";
            this.viewsMenuItem_SmallIcons.Tag = "SmallIcons";
            // 
            // viewsMenuItem_Details
            // 
            resources.ApplyResources(this.viewsMenuItem_Details, "viewsMenuItem_Details");
            this.viewsMenuItem_Details.Name = "viewsMenuItem_Details";
            this.viewsMenuItem_Details.Tag = "Details";
            // 
            // viewsMenuItem_Tiles
            // 
            resources.ApplyResources(this.viewsMenuItem_Tiles, "viewsMenuItem_Tiles");
            this.viewsMenuItem_Tiles.Name = "viewsMenuItem_Tiles";
            this.viewsMenuItem_Tiles.Tag = "Tiles";
            // 
            // projectToolStripSeparator_Open
            // 
            this.projectToolStripSeparator_Open.Name = "projectToolStripSeparator_Open";
            resources.ApplyResources(this.projectToolStripSeparator_Open, "projectToolStripSeparator_Open");
            // 
            // projectToolStripButton_Open
            // 
            this.projectToolStripButton_Open.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.projectToolStripButton_Open, "projectToolStripButton_Open");
            this.projectToolStripButton_Open.Name = "projectToolStripButton_Open";
            this.projectToolStripButton_Open.Click += new EventHandler(this.projectToolStripButton_Open_Click);
            // 
            // projectToolStripButton_Save
            // 
            this.projectToolStripButton_Save.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.projectToolStripButton_Save, "projectToolStripButton_Save");
            this.projectToolStripButton_Save.Name = "projectToolStripButton_Save";
            this.projectToolStripButton_Save.Click += new EventHandler(this.projectToolStripButton_Save_Click);
            // 
            // projectToolStripSeparator_New
            // 
            this.projectToolStripSeparator_New.Name = "projectToolStripSeparator_New";
            resources.ApplyResources(this.projectToolStripSeparator_New, "projectToolStripSeparator_New");
            // 
            // projectDropDownButton_New
            // 
            this.projectDropDownButton_New.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.projectDropDownButton_New.DropDownItems.AddRange(new ToolStripItem[] {
                this.menuItem_NewItem_NewDiagramClass,
                this.menuItem_NewItem_NewElementClass,
                this.menuItem_NewItem_NewAttribute,
                this.menuItem_NewItem_NewDataSource,
                this.menuItem_NewItem_NewExternalReference});
            resources.ApplyResources(this.projectDropDownButton_New, "projectDropDownButton_New");
            this.projectDropDownButton_New.Name = "projectDropDownButton_New";
            // 
            // menuItem_NewItem_NewDiagramClass
            // 
            resources.ApplyResources(this.menuItem_NewItem_NewDiagramClass, "menuItem_NewItem_NewDiagramClass");
            this.menuItem_NewItem_NewDiagramClass.Name = "menuItem_NewItem_NewDiagramClass";
            this.menuItem_NewItem_NewDiagramClass.Click += new EventHandler(this.menuItem_NewItem_NewDiagramClass_Click);
            // 
            // menuItem_NewItem_NewElementClass
            // 
            resources.ApplyResources(this.menuItem_NewItem_NewElementClass, "menuItem_NewItem_NewElementClass");
            this.menuItem_NewItem_NewElementClass.Name = "menuItem_NewItem_NewElementClass";
            this.menuItem_NewItem_NewElementClass.Click += new EventHandler(this.menuItem_NewItem_NewElementClass_Click);
            // 
            // menuItem_NewItem_NewAttribute
            // 
            resources.ApplyResources(this.menuItem_NewItem_NewAttribute, "menuItem_NewItem_NewAttribute");
            this.menuItem_NewItem_NewAttribute.Name = "menuItem_NewItem_NewAttribute";
            this.menuItem_NewItem_NewAttribute.Click += new EventHandler(this.menuItem_NewItem_NewAttribute_Click);
            // 
            // menuItem_NewItem_NewDataSource
            // 
            resources.ApplyResources(this.menuItem_NewItem_NewDataSource, "menuItem_NewItem_NewDataSource");
            this.menuItem_NewItem_NewDataSource.Name = "menuItem_NewItem_NewDataSource";
            this.menuItem_NewItem_NewDataSource.Click += new EventHandler(this.menuItem_NewItem_NewDataSource_Click);
            // 
            // menuItem_NewItem_NewExternalReference
            // 
            resources.ApplyResources(this.menuItem_NewItem_NewExternalReference, "menuItem_NewItem_NewExternalReference");
            this.menuItem_NewItem_NewExternalReference.Name = "menuItem_NewItem_NewExternalReference";
            this.menuItem_NewItem_NewExternalReference.Click += new EventHandler(this.menuItem_NewItem_NewExternalReference_Click);
            // 
            // projectDropDownButton_Preferences
            // 
            this.projectDropDownButton_Preferences.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.projectDropDownButton_Preferences.DropDownItems.AddRange(new ToolStripItem[] {
                this.preferences_OpenDataSources_ToolStripMenuItem,
                this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem,
                this.preferencesToolStripSeparator0,
                this.preferences_SortAttributesByType_ToolStripMenuItem,
                this.preferences_SortElementClassesByType_ToolStripMenuItem,
                this.preferences_ShowTreeLines_ToolStripMenuItem,
                this.preferencesToolStripSeparator1,
                this.preferences_RestoreDefaults_ToolStripMenuItem});
            resources.ApplyResources(this.projectDropDownButton_Preferences, "projectDropDownButton_Preferences");
            this.projectDropDownButton_Preferences.Name = "projectDropDownButton_Preferences";
            // 
            // preferences_OpenDataSources_ToolStripMenuItem
            // 
            this.preferences_OpenDataSources_ToolStripMenuItem.CheckOnClick = true;
            this.preferences_OpenDataSources_ToolStripMenuItem.CheckState = global::SchematicDatasetEditor.Properties.Settings.Default.OpenDataSources;
            resources.ApplyResources(this.preferences_OpenDataSources_ToolStripMenuItem, "preferences_OpenDataSources_ToolStripMenuItem");
            this.preferences_OpenDataSources_ToolStripMenuItem.Name = "preferences_OpenDataSources_ToolStripMenuItem";
            this.preferences_OpenDataSources_ToolStripMenuItem.Click += new EventHandler(this.preferences_OpenDataSources_ToolStripMenuItem_Click);
            // 
            // preferences_IdentifyUnusedDataSources_ToolStripMenuItem
            // 
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.Checked = true;
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.CheckOnClick = true;
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.CheckState = global::SchematicDatasetEditor.Properties.Settings.Default.IdentifyUnusedDataSources;
            resources.ApplyResources(this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem, "preferences_IdentifyUnusedDataSources_ToolStripMenuItem");
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.Name = "preferences_IdentifyUnusedDataSources_ToolStripMenuItem";
            this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.Click += new EventHandler(this.preferences_IdentifyUnusedDataSources_ToolStripMenuItem_Click);
            // 
            // preferencesToolStripSeparator0
            // 
            this.preferencesToolStripSeparator0.Name = "preferencesToolStripSeparator0";
            resources.ApplyResources(this.preferencesToolStripSeparator0, "preferencesToolStripSeparator0");
            // 
            // preferences_SortAttributesByType_ToolStripMenuItem
            // 
            this.preferences_SortAttributesByType_ToolStripMenuItem.Checked = true;
            this.preferences_SortAttributesByType_ToolStripMenuItem.CheckOnClick = true;
            this.preferences_SortAttributesByType_ToolStripMenuItem.CheckState = global::SchematicDatasetEditor.Properties.Settings.Default.SortAttributesByType;
            resources.ApplyResources(this.preferences_SortAttributesByType_ToolStripMenuItem, "preferences_SortAttributesByType_ToolStripMenuItem");
            this.preferences_SortAttributesByType_ToolStripMenuItem.Name = "preferences_SortAttributesByType_ToolStripMenuItem";
            this.preferences_SortAttributesByType_ToolStripMenuItem.Click += new EventHandler(this.preferences_SortAttributesByType_ToolStripMenuItem_Click);
            // 
            // preferences_SortElementClassesByType_ToolStripMenuItem
            // 
            this.preferences_SortElementClassesByType_ToolStripMenuItem.Checked = true;
            this.preferences_SortElementClassesByType_ToolStripMenuItem.CheckOnClick = true;
            this.preferences_SortElementClassesByType_ToolStripMenuItem.CheckState = global::SchematicDatasetEditor.Properties.Settings.Default.SortElementClassesByType;
            resources.ApplyResources(this.preferences_SortElementClassesByType_ToolStripMenuItem, "preferences_SortElementClassesByType_ToolStripMenuItem");
            this.preferences_SortElementClassesByType_ToolStripMenuItem.Name = "preferences_SortElementClassesByType_ToolStripMenuItem";
            this.preferences_SortElementClassesByType_ToolStripMenuItem.Click += new EventHandler(this.preferences_SortElementClassesByType_ToolStripMenuItem_Click);
            // 
            // preferences_ShowTreeLines_ToolStripMenuItem
            // 
            this.preferences_ShowTreeLines_ToolStripMenuItem.CheckOnClick = true;
            this.preferences_ShowTreeLines_ToolStripMenuItem.CheckState = global::SchematicDatasetEditor.Properties.Settings.Default.ShowTreeLines;
            resources.ApplyResources(this.preferences_ShowTreeLines_ToolStripMenuItem, "preferences_ShowTreeLines_ToolStripMenuItem");
            this.preferences_ShowTreeLines_ToolStripMenuItem.Name = "preferences_ShowTreeLines_ToolStripMenuItem";
            this.preferences_ShowTreeLines_ToolStripMenuItem.Click += new EventHandler(this.preferences_ShowTreeLines_ToolStripMenuItem_Click);
            // 
            // preferencesToolStripSeparator1
            // 
            this.preferencesToolStripSeparator1.Name = "preferencesToolStripSeparator1";
            resources.ApplyResources(this.preferencesToolStripSeparator1, "preferencesToolStripSeparator1");
            // 
            // preferences_RestoreDefaults_ToolStripMenuItem
            // 
            resources.ApplyResources(this.preferences_RestoreDefaults_ToolStripMenuItem, "preferences_RestoreDefaults_ToolStripMenuItem");
            this.preferences_RestoreDefaults_ToolStripMenuItem.Name = "preferences_RestoreDefaults_ToolStripMenuItem";
            this.preferences_RestoreDefaults_ToolStripMenuItem.Click += new EventHandler(this.preferences_RestoreDefaults_ToolStripMenuItem_Click);
            // 
            // projectDropDownButton_Edit
            // 
            this.projectDropDownButton_Edit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.projectDropDownButton_Edit.DropDownItems.AddRange(new ToolStripItem[] {
                this.menuItem_Edit_Cut,
                this.menuItem_Edit_Copy,
                this.menuItem_Edit_Paste,
                this.menuItem_Edit_Delete});
            resources.ApplyResources(this.projectDropDownButton_Edit, "projectDropDownButton_Edit");
            this.projectDropDownButton_Edit.Name = "projectDropDownButton_Edit";
            // 
            // menuItem_Edit_Cut
            // 
            resources.ApplyResources(this.menuItem_Edit_Cut, "menuItem_Edit_Cut");
            this.menuItem_Edit_Cut.Name = "menuItem_Edit_Cut";
            // 
            // menuItem_Edit_Copy
            // 
            resources.ApplyResources(this.menuItem_Edit_Copy, "menuItem_Edit_Copy");
            this.menuItem_Edit_Copy.Name = "menuItem_Edit_Copy";
            // 
            // menuItem_Edit_Paste
            // 
            resources.ApplyResources(this.menuItem_Edit_Paste, "menuItem_Edit_Paste");
            this.menuItem_Edit_Paste.Name = "menuItem_Edit_Paste";
            // 
            // menuItem_Edit_Delete
            // 
            resources.ApplyResources(this.menuItem_Edit_Delete, "menuItem_Edit_Delete");
            this.menuItem_Edit_Delete.Name = "menuItem_Edit_Delete";
            // 
            // projectToolStripButton_Verify
            // 
            this.projectToolStripButton_Verify.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.projectToolStripButton_Verify, "projectToolStripButton_Verify");
            this.projectToolStripButton_Verify.Name = "projectToolStripButton_Verify";
            // 
            // projectToolStripSeparator_Preferences
            // 
            this.projectToolStripSeparator_Preferences.Name = "projectToolStripSeparator_Preferences";
            resources.ApplyResources(this.projectToolStripSeparator_Preferences, "projectToolStripSeparator_Preferences");
            // 
            // detailsTableLayoutPanel
            // 
            resources.ApplyResources(this.detailsTableLayoutPanel, "detailsTableLayoutPanel");
            this.detailsTableLayoutPanel.Controls.Add(this.itemPictureBox, 0, 0);
            this.detailsTableLayoutPanel.Controls.Add(this.itemLabel, 1, 0);
            this.detailsTableLayoutPanel.Controls.Add(this.propertiesTabControl, 0, 1);
            this.detailsTableLayoutPanel.Name = "detailsTableLayoutPanel";
            // 
            // itemPictureBox
            // 
            resources.ApplyResources(this.itemPictureBox, "itemPictureBox");
            this.itemPictureBox.Name = "itemPictureBox";
            this.itemPictureBox.TabStop = false;
            // 
            // itemLabel
            // 
            resources.ApplyResources(this.itemLabel, "itemLabel");
            this.itemLabel.Name = "itemLabel";
            // 
            // propertiesTabControl
            // 
            this.detailsTableLayoutPanel.SetColumnSpan(this.propertiesTabControl, 2);
            this.propertiesTabControl.Controls.Add(this.tabPage_Properties_DiagramClass);
            this.propertiesTabControl.Controls.Add(this.tabPage_Properties_ElementClass);
            this.propertiesTabControl.Controls.Add(this.tabPage_Properties_Attribute);
            this.propertiesTabControl.Controls.Add(this.tabPage_Properties_ExternalReference);
            this.propertiesTabControl.Controls.Add(this.tabPage_Properties_DataSource);
            this.propertiesTabControl.Controls.Add(this.tabPage_Associations);
            this.propertiesTabControl.Controls.Add(this.tabPage_Layouts);
            this.propertiesTabControl.Controls.Add(this.tabPage_Rules);
            resources.ApplyResources(this.propertiesTabControl, "propertiesTabControl");
            this.propertiesTabControl.Name = "propertiesTabControl";
            this.propertiesTabControl.SelectedIndex = 0;
            // 
            // tabPage_Properties_DiagramClass
            // 
            resources.ApplyResources(this.tabPage_Properties_DiagramClass, "tabPage_Properties_DiagramClass");
            this.tabPage_Properties_DiagramClass.BackColor = SystemColors.Control;
            this.tabPage_Properties_DiagramClass.Controls.Add(this.editDiagramClass1);
            this.tabPage_Properties_DiagramClass.Name = "tabPage_Properties_DiagramClass";
            // 
            // editDiagramClass1
            // 
            resources.ApplyResources(this.editDiagramClass1, "editDiagramClass1");
            this.editDiagramClass1.DockRightOrLeft = true;
            this.editDiagramClass1.HasChanged = false;
            this.editDiagramClass1.IsReadOnly = false;
            this.editDiagramClass1.ItemLabel = null;
            this.editDiagramClass1.Name = "editDiagramClass1";
            // 
            // tabPage_Properties_ElementClass
            // 
            resources.ApplyResources(this.tabPage_Properties_ElementClass, "tabPage_Properties_ElementClass");
            this.tabPage_Properties_ElementClass.BackColor = SystemColors.Control;
            this.tabPage_Properties_ElementClass.Controls.Add(this.editElementClass1);
            this.tabPage_Properties_ElementClass.Name = "tabPage_Properties_ElementClass";
            // 
            // editElementClass1
            // 
            resources.ApplyResources(this.editElementClass1, "editElementClass1");
            this.editElementClass1.BackColor = SystemColors.Control;
            this.editElementClass1.DockRightOrLeft = true;
            this.editElementClass1.HasChanged = false;
            this.editElementClass1.IsReadOnly = false;
            this.editElementClass1.ItemLabel = null;
            this.editElementClass1.ItemPictureBox = null;
            this.editElementClass1.LargeImageList = null;
            this.editElementClass1.Name = "editElementClass1";
            // 
            // tabPage_Properties_Attribute
            // 
            resources.ApplyResources(this.tabPage_Properties_Attribute, "tabPage_Properties_Attribute");
            this.tabPage_Properties_Attribute.BackColor = SystemColors.Control;
            this.tabPage_Properties_Attribute.Controls.Add(this.editAttribute1);
            this.tabPage_Properties_Attribute.Name = "tabPage_Properties_Attribute";
            // 
            // editAttribute1
            // 
            resources.ApplyResources(this.editAttribute1, "editAttribute1");
            this.editAttribute1.BackColor = SystemColors.Control;
            this.editAttribute1.DockRightOrLeft = true;
            this.editAttribute1.HasChanged = false;
            this.editAttribute1.IsReadOnly = false;
            this.editAttribute1.ItemLabel = null;
            this.editAttribute1.ItemPictureBox = null;
            this.editAttribute1.LargeImageList = null;
            this.editAttribute1.Name = "editAttribute1";
            // 
            // tabPage_Properties_ExternalReference
            // 
            resources.ApplyResources(this.tabPage_Properties_ExternalReference, "tabPage_Properties_ExternalReference");
            this.tabPage_Properties_ExternalReference.BackColor = SystemColors.Control;
            this.tabPage_Properties_ExternalReference.Controls.Add(this.editReference1);
            this.tabPage_Properties_ExternalReference.Name = "tabPage_Properties_ExternalReference";
            // 
            // editReference1
            // 
            resources.ApplyResources(this.editReference1, "editReference1");
            this.editReference1.DockRightOrLeft = false;
            this.editReference1.HasChanged = false;
            this.editReference1.IsReadOnly = false;
            this.editReference1.Name = "editReference1";
            // 
            // tabPage_Properties_DataSource
            // 
            resources.ApplyResources(this.tabPage_Properties_DataSource, "tabPage_Properties_DataSource");
            this.tabPage_Properties_DataSource.BackColor = SystemColors.Control;
            this.tabPage_Properties_DataSource.Controls.Add(this.editDataSource1);
            this.tabPage_Properties_DataSource.Name = "tabPage_Properties_DataSource";
            // 
            // editDataSource1
            // 
            resources.ApplyResources(this.editDataSource1, "editDataSource1");
            this.editDataSource1.BackColor = SystemColors.Control;
            this.editDataSource1.DockRightOrLeft = false;
            this.editDataSource1.HasChanged = false;
            this.editDataSource1.IsReadOnly = false;
            this.editDataSource1.ItemLabel = null;
            this.editDataSource1.ItemPictureBox = null;
            this.editDataSource1.LargeImageList = null;
            this.editDataSource1.Name = "editDataSource1";
            // 
            // tabPage_Associations
            // 
            resources.ApplyResources(this.tabPage_Associations, "tabPage_Associations");
            this.tabPage_Associations.BackColor = SystemColors.Control;
            this.tabPage_Associations.Controls.Add(this.editAssociations1);
            this.tabPage_Associations.Name = "tabPage_Associations";
            // 
            // editAssociations1
            // 
            resources.ApplyResources(this.editAssociations1, "editAssociations1");
            this.editAssociations1.DockRightOrLeft = false;
            this.editAssociations1.HasChanged = false;
            this.editAssociations1.IsReadOnly = false;
            this.editAssociations1.MinimumSize = new Size(80, 80);
            this.editAssociations1.Name = "editAssociations1";
            // 
            // tabPage_Layouts
            // 
            resources.ApplyResources(this.tabPage_Layouts, "tabPage_Layouts");
            this.tabPage_Layouts.BackColor = SystemColors.Control;
            this.tabPage_Layouts.Controls.Add(this.editLayouts1);
            this.tabPage_Layouts.Name = "tabPage_Layouts";
            // 
            // editLayouts1
            // 
            resources.ApplyResources(this.editLayouts1, "editLayouts1");
            this.editLayouts1.Cursor = Cursors.WaitCursor;
            this.editLayouts1.DockRightOrLeft = false;
            this.editLayouts1.HasChanged = false;
            this.editLayouts1.IsReadOnly = false;
            this.editLayouts1.MinimumSize = new Size(80, 80);
            this.editLayouts1.Name = "editLayouts1";
            this.editLayouts1.SchematicDiagramClass = null;
            // 
            // tabPage_Rules
            // 
            resources.ApplyResources(this.tabPage_Rules, "tabPage_Rules");
            this.tabPage_Rules.BackColor = SystemColors.Control;
            this.tabPage_Rules.Controls.Add(this.editRules1);
            this.tabPage_Rules.Name = "tabPage_Rules";
            // 
            // editRules1
            // 
            resources.ApplyResources(this.editRules1, "editRules1");
            this.editRules1.DockRightOrLeft = false;
            this.editRules1.HasChanged = false;
            this.editRules1.IsReadOnly = false;
            this.editRules1.MinimumSize = new Size(200, 100);
            this.editRules1.Name = "editRules1";
            this.editRules1.SchematicDiagramClass = null;
            // 
            // projectStatusStrip
            // 
            this.projectStatusStrip.Items.AddRange(new ToolStripItem[] {
                this.statusLabel});
            resources.ApplyResources(this.projectStatusStrip, "projectStatusStrip");
            this.projectStatusStrip.Name = "projectStatusStrip";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            // 
            // contextMenuStrip_DiagramClass
            // 
            this.contextMenuStrip_DiagramClass.Items.AddRange(new ToolStripItem[] {
                this.menuItem_DiagramClass_DiagramClassAssistant,
                this.toolStripSeparator9,
                this.menuItem_DiagramClass_ImportFromFeatureLayers,
                this.menuItem_DiagramClass_ImportFromFeatureClasses,
                this.menuItem_DiagramClass_ImportDefaultSymbology,
                this.menuItem_DiagramClass_ResetLayerTemplate,
                this.toolStripSeparator3,
                this.menuItem_DiagramClass_NewElementClass,
                this.menuItem_DiagramClass_NewAttribute,
                this.toolStripSeparator6,
                this.menuItem_DiagramClass_Cut,
                this.menuItem_DiagramClass_Copy,
                this.menuItem_DiagramClass_Paste,
                this.menuItem_DiagramClass_Delete});
            this.contextMenuStrip_DiagramClass.Name = "contextMenuStrip_DiagramClass";
            resources.ApplyResources(this.contextMenuStrip_DiagramClass, "contextMenuStrip_DiagramClass");
            // 
            // menuItem_DiagramClass_DiagramClassAssistant
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_DiagramClassAssistant, "menuItem_DiagramClass_DiagramClassAssistant");
            this.menuItem_DiagramClass_DiagramClassAssistant.Name = "menuItem_DiagramClass_DiagramClassAssistant";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // menuItem_DiagramClass_ResetLayerTemplate
            // 
            this.menuItem_DiagramClass_ResetLayerTemplate.Name = "menuItem_DiagramClass_ResetLayerTemplate";
            resources.ApplyResources(this.menuItem_DiagramClass_ResetLayerTemplate, "menuItem_DiagramClass_ResetLayerTemplate");
            this.menuItem_DiagramClass_ResetLayerTemplate.Click += new EventHandler(this.menuItem_DiagramClass_ResetLayerTemplate_Click);
            // 
            // menuItem_DiagramClass_ImportFromFeatureLayers
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_ImportFromFeatureLayers, "menuItem_DiagramClass_ImportFromFeatureLayers");
            this.menuItem_DiagramClass_ImportFromFeatureLayers.Name = "menuItem_DiagramClass_ImportFromFeatureLayers";
            this.menuItem_DiagramClass_ImportFromFeatureLayers.Click += new EventHandler(this.menuItem_DiagramClass_ImportFromFeatureLayers_Click);
            // 
            // menuItem_DiagramClass_ImportFromFeatureClasses
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_ImportFromFeatureClasses, "menuItem_DiagramClass_ImportFromFeatureClasses");
            this.menuItem_DiagramClass_ImportFromFeatureClasses.Name = "menuItem_DiagramClass_ImportFromFeatureClasses";
            this.menuItem_DiagramClass_ImportFromFeatureClasses.Click += new EventHandler(this.menuItem_DiagramClass_ImportFromFeatureClasses_Click);
            // 
            // menuItem_DiagramClass_ImportDefaultSymbology
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_ImportDefaultSymbology, "menuItem_DiagramClass_ImportDefaultSymbology");
            this.menuItem_DiagramClass_ImportDefaultSymbology.Name = "menuItem_DiagramClass_ImportDefaultSymbology";
            this.menuItem_DiagramClass_ImportDefaultSymbology.Click += new EventHandler(this.menuItem_DiagramClass_ImportDefaultSymbology_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuItem_DiagramClass_NewElementClass
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_NewElementClass, "menuItem_DiagramClass_NewElementClass");
            this.menuItem_DiagramClass_NewElementClass.Name = "menuItem_DiagramClass_NewElementClass";
            // 
            // menuItem_DiagramClass_NewAttribute
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_NewAttribute, "menuItem_DiagramClass_NewAttribute");
            this.menuItem_DiagramClass_NewAttribute.Name = "menuItem_DiagramClass_NewAttribute";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // menuItem_DiagramClass_Cut
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_Cut, "menuItem_DiagramClass_Cut");
            this.menuItem_DiagramClass_Cut.Name = "menuItem_DiagramClass_Cut";
            // 
            // menuItem_DiagramClass_Copy
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_Copy, "menuItem_DiagramClass_Copy");
            this.menuItem_DiagramClass_Copy.Name = "menuItem_DiagramClass_Copy";
            // 
            // menuItem_DiagramClass_Paste
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_Paste, "menuItem_DiagramClass_Paste");
            this.menuItem_DiagramClass_Paste.Name = "menuItem_DiagramClass_Paste";
            // 
            // menuItem_DiagramClass_Delete
            // 
            resources.ApplyResources(this.menuItem_DiagramClass_Delete, "menuItem_DiagramClass_Delete");
            this.menuItem_DiagramClass_Delete.Name = "menuItem_DiagramClass_Delete";
            // 
            // contextMenuStrip_ElementClass
            // 
            this.contextMenuStrip_ElementClass.Items.AddRange(new ToolStripItem[] {
                this.menuItem_ElementClass_NewElementClass,
                this.menuItem_ElementClass_NewAttribute,
                this.toolStripSeparator7,
                this.menuItem_ElementClass_Cut,
                this.menuItem_ElementClass_Copy,
                this.menuItem_ElementClass_Paste,
                this.menuItem_ElementClass_Delete});
            this.contextMenuStrip_ElementClass.Name = "contextMenuStrip_ElementClass";
            resources.ApplyResources(this.contextMenuStrip_ElementClass, "contextMenuStrip_ElementClass");
            // 
            // menuItem_ElementClass_NewElementClass
            // 
            resources.ApplyResources(this.menuItem_ElementClass_NewElementClass, "menuItem_ElementClass_NewElementClass");
            this.menuItem_ElementClass_NewElementClass.Name = "menuItem_ElementClass_NewElementClass";
            // 
            // menuItem_ElementClass_NewAttribute
            // 
            resources.ApplyResources(this.menuItem_ElementClass_NewAttribute, "menuItem_ElementClass_NewAttribute");
            this.menuItem_ElementClass_NewAttribute.Name = "menuItem_ElementClass_NewAttribute";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // menuItem_ElementClass_Cut
            // 
            resources.ApplyResources(this.menuItem_ElementClass_Cut, "menuItem_ElementClass_Cut");
            this.menuItem_ElementClass_Cut.Name = "menuItem_ElementClass_Cut";
            // 
            // menuItem_ElementClass_Copy
            // 
            resources.ApplyResources(this.menuItem_ElementClass_Copy, "menuItem_ElementClass_Copy");
            this.menuItem_ElementClass_Copy.Name = "menuItem_ElementClass_Copy";
            // 
            // menuItem_ElementClass_Paste
            // 
            resources.ApplyResources(this.menuItem_ElementClass_Paste, "menuItem_ElementClass_Paste");
            this.menuItem_ElementClass_Paste.Name = "menuItem_ElementClass_Paste";
            // 
            // menuItem_ElementClass_Delete
            // 
            resources.ApplyResources(this.menuItem_ElementClass_Delete, "menuItem_ElementClass_Delete");
            this.menuItem_ElementClass_Delete.Name = "menuItem_ElementClass_Delete";
            // 
            // contextMenuStrip_DataSource
            // 
            this.contextMenuStrip_DataSource.Items.AddRange(new ToolStripItem[] {
                this.menuItem_DataSource_FindDiagrams,
                this.menuItem_DataSource_Separator,
                this.menuItem_DataSource_Delete});
            this.contextMenuStrip_DataSource.Name = "contextMenuStrip_DataSource";
            resources.ApplyResources(this.contextMenuStrip_DataSource, "contextMenuStrip_DataSource");
            // 
            // menuItem_DataSource_FindDiagrams
            // 
            resources.ApplyResources(this.menuItem_DataSource_FindDiagrams, "menuItem_DataSource_FindDiagrams");
            this.menuItem_DataSource_FindDiagrams.Name = "menuItem_DataSource_FindDiagrams";
            this.menuItem_DataSource_FindDiagrams.Click += new EventHandler(this.menuItem_DataSource_FindDiagrams_Click);
            // 
            // menuItem_DataSource_Separator
            // 
            this.menuItem_DataSource_Separator.Name = "menuItem_DataSource_Separator";
            resources.ApplyResources(this.menuItem_DataSource_Separator, "menuItem_DataSource_Separator");
            // 
            // menuItem_DataSource_Delete
            // 
            resources.ApplyResources(this.menuItem_DataSource_Delete, "menuItem_DataSource_Delete");
            this.menuItem_DataSource_Delete.Name = "menuItem_DataSource_Delete";
            // 
            // contextMenuStrip_DataSources
            // 
            this.contextMenuStrip_DataSources.Items.AddRange(new ToolStripItem[] {
                this.menuItem_DataSources_NewDataSource,
                this.menuItem_DataSources_Separator,
                this.menuItem_DataSources_DeleteUnusedDataSources});
            this.contextMenuStrip_DataSources.Name = "contextMenuStrip_DataSources";
            resources.ApplyResources(this.contextMenuStrip_DataSources, "contextMenuStrip_DataSources");
            // 
            // menuItem_DataSources_NewDataSource
            // 
            resources.ApplyResources(this.menuItem_DataSources_NewDataSource, "menuItem_DataSources_NewDataSource");
            this.menuItem_DataSources_NewDataSource.Name = "menuItem_DataSources_NewDataSource";
            // 
            // menuItem_DataSources_Separator
            // 
            this.menuItem_DataSources_Separator.Name = "menuItem_DataSources_Separator";
            resources.ApplyResources(this.menuItem_DataSources_Separator, "menuItem_DataSources_Separator");
            // 
            // menuItem_DataSources_DeleteUnusedDataSources
            // 
            resources.ApplyResources(this.menuItem_DataSources_DeleteUnusedDataSources, "menuItem_DataSources_DeleteUnusedDataSources");
            this.menuItem_DataSources_DeleteUnusedDataSources.Name = "menuItem_DataSources_DeleteUnusedDataSources";
            this.menuItem_DataSources_DeleteUnusedDataSources.Click += new EventHandler(this.menuItem_DataSources_DeleteUnusedDataSources_Click);
            // 
            // contextMenuStrip_Dataset
            // 
            this.contextMenuStrip_Dataset.Items.AddRange(new ToolStripItem[] {
                this.menuItem_Dataset_Verify,
                this.menuItem_Dataset_Save,
                this.toolStripSeparator4,
                this.menuItem_Dataset_DiagramClassAssistant,
                this.menuItem_Dataset_NewDiagramClass,
                this.menuItem_Dataset_NewElementClass});
            this.contextMenuStrip_Dataset.Name = "contextMenuStrip_Project";
            resources.ApplyResources(this.contextMenuStrip_Dataset, "contextMenuStrip_Dataset");
            // 
            // menuItem_Dataset_Verify
            // 
            resources.ApplyResources(this.menuItem_Dataset_Verify, "menuItem_Dataset_Verify");
            this.menuItem_Dataset_Verify.Name = "menuItem_Dataset_Verify";
            // 
            // menuItem_Dataset_Save
            // 
            resources.ApplyResources(this.menuItem_Dataset_Save, "menuItem_Dataset_Save");
            this.menuItem_Dataset_Save.Name = "menuItem_Dataset_Save";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuItem_Dataset_DiagramClassAssistant
            // 
            resources.ApplyResources(this.menuItem_Dataset_DiagramClassAssistant, "menuItem_Dataset_DiagramClassAssistant");
            this.menuItem_Dataset_DiagramClassAssistant.Name = "menuItem_Dataset_DiagramClassAssistant";
            // 
            // menuItem_Dataset_NewDiagramClass
            // 
            resources.ApplyResources(this.menuItem_Dataset_NewDiagramClass, "menuItem_Dataset_NewDiagramClass");
            this.menuItem_Dataset_NewDiagramClass.Name = "menuItem_Dataset_NewDiagramClass";
            // 
            // menuItem_Dataset_NewElementClass
            // 
            resources.ApplyResources(this.menuItem_Dataset_NewElementClass, "menuItem_Dataset_NewElementClass");
            this.menuItem_Dataset_NewElementClass.Name = "menuItem_Dataset_NewElementClass";
            // 
            // contextMenuStrip_Server
            // 
            this.contextMenuStrip_Server.Items.AddRange(new ToolStripItem[] {
                this.menuItem_Server_EditConnectionProperties});
            this.contextMenuStrip_Server.Name = "contextMenuStrip_Server";
            resources.ApplyResources(this.contextMenuStrip_Server, "contextMenuStrip_Server");
            // 
            // menuItem_Server_EditConnectionProperties
            // 
            resources.ApplyResources(this.menuItem_Server_EditConnectionProperties, "menuItem_Server_EditConnectionProperties");
            this.menuItem_Server_EditConnectionProperties.Name = "menuItem_Server_EditConnectionProperties";
            this.menuItem_Server_EditConnectionProperties.Click += new EventHandler(this.menuItem_Server_EditConnectionProperties_Click);
            // 
            // contextMenuStrip_ExternalReferences
            // 
            this.contextMenuStrip_ExternalReferences.Items.AddRange(new ToolStripItem[] {
                this.menuItem_ExternalReferences_NewExternalReference});
            this.contextMenuStrip_ExternalReferences.Name = "contextMenuStrip_ExternalReferences";
            resources.ApplyResources(this.contextMenuStrip_ExternalReferences, "contextMenuStrip_ExternalReferences");
            // 
            // menuItem_ExternalReferences_NewExternalReference
            // 
            resources.ApplyResources(this.menuItem_ExternalReferences_NewExternalReference, "menuItem_ExternalReferences_NewExternalReference");
            this.menuItem_ExternalReferences_NewExternalReference.Name = "menuItem_ExternalReferences_NewExternalReference";
            // 
            // contextMenuStrip_Attribute
            // 
            this.contextMenuStrip_Attribute.Items.AddRange(new ToolStripItem[] {
                this.menuItem_Attribute_Cut,
                this.menuItem_Attribute_Copy,
                this.menuItem_Attribute_Delete});
            this.contextMenuStrip_Attribute.Name = "contextMenuStrip_Attribute";
            resources.ApplyResources(this.contextMenuStrip_Attribute, "contextMenuStrip_Attribute");
            // 
            // menuItem_Attribute_Cut
            // 
            resources.ApplyResources(this.menuItem_Attribute_Cut, "menuItem_Attribute_Cut");
            this.menuItem_Attribute_Cut.Name = "menuItem_Attribute_Cut";
            // 
            // menuItem_Attribute_Copy
            // 
            resources.ApplyResources(this.menuItem_Attribute_Copy, "menuItem_Attribute_Copy");
            this.menuItem_Attribute_Copy.Name = "menuItem_Attribute_Copy";
            // 
            // menuItem_Attribute_Delete
            // 
            resources.ApplyResources(this.menuItem_Attribute_Delete, "menuItem_Attribute_Delete");
            this.menuItem_Attribute_Delete.Name = "menuItem_Attribute_Delete";
            // 
            // contextMenuStrip_ExternalReference
            // 
            this.contextMenuStrip_ExternalReference.Items.AddRange(new ToolStripItem[] {
                this.menuItem_ExternalReference_Delete});
            this.contextMenuStrip_ExternalReference.Name = "contextMenuStrip_ExternalReference";
            resources.ApplyResources(this.contextMenuStrip_ExternalReference, "contextMenuStrip_ExternalReference");
            // 
            // menuItem_ExternalReference_Delete
            // 
            resources.ApplyResources(this.menuItem_ExternalReference_Delete, "menuItem_ExternalReference_Delete");
            this.menuItem_ExternalReference_Delete.Name = "menuItem_ExternalReference_Delete";
            this.menuItem_ExternalReference_Delete.Click += new EventHandler(this.menuItem_ExternalReference_Delete_Click);
            // 
            // SchematicDatasetEditorDialog
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.projectSplitContainer);
            this.Controls.Add(this.projectStatusStrip);
            this.DoubleBuffered = true;
            this.Name = "SchematicDatasetEditorDialog";
            this.Load += new EventHandler(this.SchematicDatasetEditorDialog_Load);
            this.projectSplitContainer.Panel1.ResumeLayout(false);
            this.projectSplitContainer.Panel1.PerformLayout();
            this.projectSplitContainer.Panel2.ResumeLayout(false);
            this.projectSplitContainer.Panel2.PerformLayout();
            this.projectSplitContainer.ResumeLayout(false);
            this.projectToolStrip.ResumeLayout(false);
            this.projectToolStrip.PerformLayout();
            this.detailsTableLayoutPanel.ResumeLayout(false);
            this.detailsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.itemPictureBox)).EndInit();
            this.propertiesTabControl.ResumeLayout(false);
            this.tabPage_Properties_DiagramClass.ResumeLayout(false);
            this.tabPage_Properties_DiagramClass.PerformLayout();
            this.tabPage_Properties_ElementClass.ResumeLayout(false);
            this.tabPage_Properties_ElementClass.PerformLayout();
            this.tabPage_Properties_Attribute.ResumeLayout(false);
            this.tabPage_Properties_Attribute.PerformLayout();
            this.tabPage_Properties_ExternalReference.ResumeLayout(false);
            this.tabPage_Properties_ExternalReference.PerformLayout();
            this.tabPage_Properties_DataSource.ResumeLayout(false);
            this.tabPage_Properties_DataSource.PerformLayout();
            this.tabPage_Associations.ResumeLayout(false);
            this.tabPage_Associations.PerformLayout();
            this.tabPage_Layouts.ResumeLayout(false);
            this.tabPage_Layouts.PerformLayout();
            this.tabPage_Rules.ResumeLayout(false);
            this.projectStatusStrip.ResumeLayout(false);
            this.projectStatusStrip.PerformLayout();
            this.contextMenuStrip_DiagramClass.ResumeLayout(false);
            this.contextMenuStrip_ElementClass.ResumeLayout(false);
            this.contextMenuStrip_DataSource.ResumeLayout(false);
            this.contextMenuStrip_DataSources.ResumeLayout(false);
            this.contextMenuStrip_Dataset.ResumeLayout(false);
            this.contextMenuStrip_Server.ResumeLayout(false);
            this.contextMenuStrip_ExternalReferences.ResumeLayout(false);
            this.contextMenuStrip_Attribute.ResumeLayout(false);
            this.contextMenuStrip_ExternalReference.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		#endregion
    }
}
