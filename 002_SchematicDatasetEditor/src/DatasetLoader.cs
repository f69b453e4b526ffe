/*
 * Loads a schematic dataset into the editor dialog's project tree view and list view, and manages
 * the dataset's edit lock, saving and data sources. A dataset is obtained by browsing or from a
 * catalog path. LoadProjectView then clears both views and rebuilds them under a dataset root
 * node: diagram classes with their associated and child classes, top-level element classes tied to
 * no diagram, external references, and a data sources folder. That folder holds only a placeholder
 * until TreeView_LoadDataSources or ListView_LoadDataSources fills it. Nodes are paired with a
 * ProjectViewItem that later code reads back from the node's Tag. The shared fields _datasetNode,
 * _isReadOnly and _unusedDataSources decide where nodes go, whether context menus are attached and
 * which data sources are flagged unused.
 */
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SchematicUI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SchematicDatasetEditor
{
  public partial class DatasetLoader
  {
    /// <summary>
    /// Thresholds compared with the dataset's MajorVersion by IsVersionPriorTo10 and
    /// IsVersionPriorToCurrent; a dataset reporting major version 5 counts as not prior to 10 (5 is
    /// not below 2) but prior to current (5 is below 7).
    /// </summary>
    private const int Release10MajorVersion = 2;
    private const int CurrentReleaseMajorVersion = 7;

    /// <summary>
    /// SchematicDatasetName falls back to the file-name part of this path while _schematicDataset
    /// is null.
    /// </summary>
    private string _schematicDatasetFullName = String.Empty;
    private ISchematicDataset _schematicDataset;
    /// <summary>
    /// Holds the result of FindUnusedDataSources and is null outside an identify or delete pass;
    /// while it is non-null, AddDataSourceNode marks each node it adds as used or unused.
    /// </summary>
    private IList<ISchematicDataSource> _unusedDataSources;

    private SchematicDatasetEditor.Dialogs.SchematicDatasetEditorDialog _datasetEditorDialog;
    private ToolStripStatusLabel _statusLabel;
    private TreeNode _datasetNode;
    private SchematicUtilities _schematicUtils;
    private ResourceUtilities _resUtils;
    /// <summary>
    /// Copy of the current culture's number format with zero decimals, so the "N" format gives
    /// group separators without a fraction: 1234 becomes "1,234" under an en-US culture.
    /// </summary>
    private NumberFormatInfo _numberFormatNoDecimals;

    /// <summary>
    /// When true, node creation skips attaching most context menus, and RemoveDatasetLock leaves
    /// the lock text alone.
    /// </summary>
    private bool _isReadOnly = false;
    private bool _isCanceled = false;
    /// <summary>
    /// Set once the user ticks the suppression option in OpenDataSource's error box; from then on,
    /// for the life of this loader, connection failures are no longer reported.
    /// </summary>
    private bool _doNotShowMessageAgain = false;

    /// <summary>
    /// Rejects a null dialog because every loading step reads the dialog's views, menus and status
    /// strip.
    /// </summary>
    public DatasetLoader(SchematicDatasetEditor.Dialogs.SchematicDatasetEditorDialog datasetEditorDialog)
    {
      if (datasetEditorDialog == null)
      {
        throw new System.ArgumentNullException("The DatasetLoader class must be instantiated with " +
          "the SchematicDatasetEditorDialog.");
      }

      _datasetEditorDialog = datasetEditorDialog;
      // The status label is taken as the first item of the dialog's status strip; DisplayMessage
      // writes to it, so that item has to be a ToolStripStatusLabel.
      _statusLabel = _datasetEditorDialog.projectStatusStrip.Items[0] as ToolStripStatusLabel;
      _schematicUtils = new SchematicUtilities();
      _resUtils = new ResourceUtilities(SchematicDatasetEditor.Properties.Resources.ResourceManager);
      // Clone gives a writable copy, so setting NumberDecimalDigits below does not touch the
      // culture's own, possibly read-only, format object.
      _numberFormatNoDecimals = CultureInfo.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
      _numberFormatNoDecimals.NumberDecimalDigits = 0;
    }

    /// <summary>
    /// The finalizer only drops references to the dataset, the views and the helpers; it does not
    /// clear the dataset lock.
    /// </summary>
    ~DatasetLoader()
    {
      _schematicDataset = null;
      _datasetNode = null;
      _unusedDataSources = null;
      _datasetEditorDialog = null;
      _statusLabel = null;
      _numberFormatNoDecimals = null;
      _resUtils = null;
      _schematicUtils = null;
    }

    public SchematicDatasetEditor.Dialogs.SplashScreen SplashScreen { get; set; }
    public ISchematicDataset SchematicDataset { get { return _schematicDataset; } }
    public string SchematicDatasetFullName { get { return _schematicDatasetFullName; } }
    public string SchematicDatasetName
    {
      // Prefers the name the open dataset reports; with no dataset, it returns the file-name part
      // of the stored full path.
      get { return (_schematicDataset != null) ? ((IDataset)_schematicDataset).Name : Path.GetFileName(_schematicDatasetFullName); }
    }
    public bool SchematicDatasetHasChanged
    { 
      // False with no dataset, so callers may query it before anything is opened.
      get { return (_schematicDataset != null) && _schematicDataset.HasChanged; }
    }
    public bool HasDatasetLock
    {
      get
      {
        // Reports a lock only when the lock text is non-empty; any exception, including a failed
        // cast to ISchematicDatasetLock, leaves the result false.
        bool hasLock = false;
        if (_schematicDataset == null) return hasLock;

        try
        {
          hasLock = (!String.IsNullOrEmpty(((ISchematicDatasetLock)_schematicDataset).CurrentLock));
        }
        catch { }

        return hasLock;
      }
    }
    /// <summary>
    /// Outcome of AcquireDatasetLock: locked for this session, open read-only, or give up. Canceled
    /// is also the starting value, so a missing dataset ends as Canceled.
    /// </summary>
    private enum AcquireDatasetLockReturnStatus { IsLockedAndEditable=0, RequestReadOnly, Canceled }

    /// <summary>
    /// Public entry to RemoveDatasetLock, which does nothing when no dataset is open or the loader
    /// is read-only, and which swallows errors.
    /// </summary>
    public void ReleaseDatasetLock()
    {
      RemoveDatasetLock();      
    }

    public bool IsReadOnly { get { return _isReadOnly; } }
    public bool IsCanceled { get { return _isCanceled; } }

    public int SchematicDatasetReleaseVersion()
    {
      return this.SchematicDatasetReleaseVersion(false);
    }
    /// <summary>
    /// Returns -1 when no dataset is open or the dataset does not expose ISchematicDatabaseRelease,
    /// so callers must treat negative values as unknown.
    /// </summary>
    public int SchematicDatasetReleaseVersion(bool getMinorVersion)
    {
      if (_schematicDataset == null) return -1;

      ISchematicDatabaseRelease schematicDatabaseRelease = _schematicDataset as ISchematicDatabaseRelease;
      if (schematicDatabaseRelease != null)
      {
        if (getMinorVersion)
          return schematicDatabaseRelease.MinorVersion;
        else
          return schematicDatabaseRelease.MajorVersion;
      }

      return -1;
    }
    public bool IsCurrentRelease
    {
      get
      {
        // Without a dataset, or without release information, the dataset is not considered
        // current.
        if (_schematicDataset == null) return false;

        ISchematicDatabaseRelease schematicDatabaseRelease = _schematicDataset as ISchematicDatabaseRelease;
        return (schematicDatabaseRelease != null) ? schematicDatabaseRelease.CurrentRelease : false;
      }
    }
    public bool IsVersionPriorTo10 
    {
      get
      {
        // No dataset counts as prior. An unknown version of -1 also compares below 2 and counts as
        // prior.
        if (_schematicDataset == null) return true;
        return (SchematicDatasetReleaseVersion(false) < Release10MajorVersion);
      }
    }
    public bool IsVersionPriorToCurrent
    {
      get
      {
        // An unknown version of -1 is below 7, so a dataset without release information is treated
        // as older than current.
        if (_schematicDataset == null) return true;
        return (SchematicDatasetReleaseVersion(false) < CurrentReleaseMajorVersion);
      }
    }

    /// <summary>
    /// Shows a modal catalog browse dialog filtered to schematic datasets and opens the single
    /// selection through OpenSchematicDatasetFromGxObject. It returns null when the user cancels or
    /// opening fails. Failures appear in a warning box that names the selected object when one was
    /// picked, and it shows the full exception text only when VerboseErrorMessages is set.
    /// </summary>
    public ISchematicDataset BrowseToOpenSchematicDataset()
    {
      ISchematicDataset returnSchematicDataset = null;
      DisplayMessage(Properties.Resources.GxDialog_SelectDataset_status);

      IGxObject gxObject = null;
      try
      {
        IGxDialog gxDialog = new GxDialogClass();
        IGxObjectFilter objectFilter = new GxFilterSchematicDatasetsClass();

        gxDialog.Title = Properties.Resources.GxDialog_SelectDataset;
        gxDialog.ButtonCaption = Properties.Resources.GxDialog_Button_Open;
        gxDialog.AllowMultiSelect = false;
        gxDialog.ObjectFilter = objectFilter;

        IEnumGxObject enumGxObjects;
        // The dialog's window handle is passed as the parent. Reset before Next reads the first
        // selected object, and with multi-select off it is the only one.
        if (gxDialog.DoModalOpen((int)_datasetEditorDialog.Handle, out enumGxObjects))
        {
          enumGxObjects.Reset();
          gxObject = enumGxObjects.Next();
          returnSchematicDataset = OpenSchematicDatasetFromGxObject(gxObject);
        }
      }
      catch (Exception ex1)
      {
        MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_OpeningDataset_Message,
          new string[] { (gxObject != null) ? gxObject.Name : String.Empty,
                                       (Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message }),
                        Properties.Resources.error_OpeningDataset_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
        returnSchematicDataset = null;
      }

      return returnSchematicDataset;
    }

    public ISchematicDataset OpenSchematicDatasetFromGxPath(string fullPath)
    {
      // Null or empty paths return null at once, before any status message is shown or any catalog
      // object is created.
      if (String.IsNullOrEmpty(fullPath)) return null;

      ISchematicDataset returnSchematicDataset = null;
      DisplayMessage(Properties.Resources.GxDialog_SelectDataset_status);

      IGxCatalog gxCatalog = null;
      IGxObject gxObject = null;
      try
      {
        // create the catalog object from its class identifier
        gxCatalog = Global.CreateObjectFromClassID("BDBBB40C-D0B2-11D1-AED9-080009EC734B") as IGxCatalog;

        int returnType;
        // returnType tells how the catalog resolved the path: 0 means nothing was found, 1 a
        // single object, and any other value an enumeration of candidates.
        object returnObject = gxCatalog.GetObjectFromFullName(fullPath, out returnType);
        switch (returnType)
        {
          // Throwing here sends the not-found case through the same catch block as other failures,
          // so the user sees one message format.
          case 0:
            throw new System.SystemException(_resUtils.ReplaceMacros(
                                                       Properties.Resources.error_UnableToFindSchematicDataset,
                                                       new string[] { fullPath }));

          case 1: //object is a GxObject
            gxObject = (IGxObject)returnObject;
            returnSchematicDataset = OpenSchematicDatasetFromGxObject(gxObject);
            break;

          default: //returnType = 2, object is a IEnumGxObject
            IUID suid = new UIDClass();
            // This UID is matched against each candidate's ClassID and the loop stops on the first
            // match. If the loop runs out, gxObject is null and the not-found error is thrown.
            suid.Value = "{8B96BD4D-B678-4736-84A5-FA64084B837D}";
            IEnumGxObject gxObjects = (IEnumGxObject)returnObject;
            gxObjects.Reset();
            while ((gxObject = gxObjects.Next()) != null)
            {
              if (suid.Compare(gxObject.ClassID)) break;
            }

            if (gxObject != null)
            {
              returnSchematicDataset = OpenSchematicDatasetFromGxObject(gxObject);
            }
            else
            {
              throw new System.SystemException(_resUtils.ReplaceMacros(
                                                    Properties.Resources.error_UnableToFindSchematicDataset,
                                                    new string[] { fullPath }));
            }
            break;
        }

      }
      catch (Exception ex1)
      {
        // The splash screen is closed first so the modal message box is not hidden behind it.
        if ((SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
        MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_OpeningDataset_Message,
          new string[] { (gxObject != null) ? gxObject.Name : String.Empty,
                                       (Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message }),
                        Properties.Resources.error_OpeningDataset_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        returnSchematicDataset = null;
      }
      finally
      {
        // The catalog is closed whether or not opening succeeded, including after the not-found
        // exceptions above.
        if (gxCatalog != null) gxCatalog.Close();
      }

      return returnSchematicDataset;
    }

    /// <summary>
    /// Decides whether this session may edit. With no existing lock, it writes one for the current
    /// user and machine. With an existing lock, it asks the user to open read-only, take over the
    /// lock for editing, or cancel. If writing the lock fails, the user is offered read-only or
    /// cancel instead.
    /// </summary>
    private AcquireDatasetLockReturnStatus AcquireDatasetLock()
    {
      AcquireDatasetLockReturnStatus addlRetStatus = AcquireDatasetLockReturnStatus.Canceled;
      if (_schematicDataset == null) return addlRetStatus;

      bool requestLock = true;
      ISchematicDatasetLock schematicDatasetLock = (ISchematicDatasetLock)_schematicDataset;
      // A non-empty lock text means another session has marked the dataset; the splash screen is
      // closed so the question is visible.
      if (!String.IsNullOrEmpty(schematicDatasetLock.CurrentLock))
      {
        if ((SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
        String lockUser = Properties.Resources.item_Unknown;
        String lockComputer = Properties.Resources.item_Unknown;
        // The lock text is read as user, tab, computer. Split always yields at least one element,
        // so the user part is always replaced. A text with no tab leaves the computer shown as
        // unknown, and parts beyond the second are ignored.
        string[] lockArray = schematicDatasetLock.CurrentLock.Split(new char[] { '\t' });
        if (lockArray.GetUpperBound(0) >= 0) lockUser = lockArray[0];
        if (lockArray.GetUpperBound(0) >= 1) lockComputer = lockArray[1];
        
        // Button 3, Cancel, is the default, so pressing Enter neither takes the lock nor opens the
        // dataset.
        using (MessageBoxEx mbex = new MessageBoxEx(_resUtils.ReplaceMacros(
                                                             Properties.Resources.error_AcquiringDatasetLock_Message1,
                                                             new string[] { SchematicDatasetName, lockUser, lockComputer }),
                                                        Properties.Resources.error_AcquiringDatasetLock_Title1,
                                                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button3))
        {
          // Yes and No are relabelled. Yes opens read-only and skips writing a lock; No opens for
          // edit and overwrites the current lock below.
          mbex.Yes = Properties.Resources.MessageBoxButton_OpenReadOnly;
          mbex.No = Properties.Resources.MessageBoxButton_OpenForEdit;
          switch (mbex.ShowDialog())
          {
            case DialogResult.Yes:
              requestLock = false;
              addlRetStatus = AcquireDatasetLockReturnStatus.RequestReadOnly;
              break;

            case DialogResult.No:
              requestLock = true;
              break;

            // Cancel, or closing the box, ends with Canceled and no lock written.
            default:
              requestLock = false;
              addlRetStatus = AcquireDatasetLockReturnStatus.Canceled;
              break;
          }
        }
      }

      if (requestLock)
      {
        try
        {
          // Writes the lock in the same user, tab, computer form that the parsing above reads
          // back.
          schematicDatasetLock.CurrentLock = Environment.UserName + "\t" +
                                             SystemInformation.ComputerName;
          addlRetStatus = AcquireDatasetLockReturnStatus.IsLockedAndEditable;
        }
        catch (Exception ex1)
        {
          if ((SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
          using (MessageBoxEx mbex = new MessageBoxEx(_resUtils.ReplaceMacros(
                                                          Properties.Resources.error_AcquiringDatasetLock_Message2,
                                                          new string[] { SchematicDatasetName, ex1.Message }),
                                                      Properties.Resources.error_AcquiringDatasetLock_Title2,
                                                      MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
          {
            // OK is relabelled to open read-only; any other result, including closing the box,
            // cancels.
            mbex.OK = Properties.Resources.MessageBoxButton_OpenReadOnly;
            if (mbex.ShowDialog() == DialogResult.OK)
              addlRetStatus = AcquireDatasetLockReturnStatus.RequestReadOnly;
            else
              addlRetStatus = AcquireDatasetLockReturnStatus.Canceled;
          }
        }
      }
      
      return addlRetStatus;
    }

    private void RemoveDatasetLock()
    {
      // Read-only sessions skip clearing, so a lock held by another session, which
      // AcquireDatasetLock's read-only path leaves in place, is not removed.
      if ((_schematicDataset == null) || _isReadOnly) return;

      try
      {
        ISchematicDatasetLock schematicDatasetLock = (ISchematicDatasetLock)_schematicDataset;
        if (!String.IsNullOrEmpty(schematicDatasetLock.CurrentLock))
        {
          // Assigning null clears the lock. Errors are swallowed, so callers get no sign that
          // clearing failed.
          schematicDatasetLock.CurrentLock = null;
        }
      }
      catch { }
    }

    private void SchematicDataset_OnChangeDataset(ISchematicDataset SchematicDataset)
    {
      // Keeps the Save button enabled only when a dataset is loaded and the loader is not
      // read-only; the handler ignores its argument and reads the field instead.
      _datasetEditorDialog.projectToolStripButton_Save.Enabled = !_isReadOnly && (_schematicDataset != null);
    }

    public bool SaveSchematicDataset()
    {
      return SaveSchematicDataset(esriArcGISVersion.esriArcGISVersionCurrent, false);
    }
    public bool SaveSchematicDataset(esriArcGISVersion ArcGISVersion)
    {
      return SaveSchematicDataset(ArcGISVersion, false);
    }
    /// <summary>
    /// Saves only when there are changes: with no dataset it returns false, and with an unchanged
    /// dataset it returns true without calling Save. The second argument to Save is the inverse of
    /// dontDeleteSchematicTables, so both shorter overloads pass true.
    /// </summary>
    public bool SaveSchematicDataset(esriArcGISVersion ArcGISVersion, bool dontDeleteSchematicTables)
    {
      if (_schematicDataset == null) return false;
      if (!_schematicDataset.HasChanged) return true;

      bool returnSave = false;
      try
      {
        // Collects, waits for pending finalizers, then collects again, so objects kept alive only
        // until their finalizers ran are also reclaimed before Save starts.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        _datasetEditorDialog.Cursor = Cursors.WaitCursor;
        _schematicDataset.Save(ArcGISVersion, !dontDeleteSchematicTables);
        returnSave = true;
      }
      catch (Exception ex1)
      {
        returnSave = false;
        MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.error_SavingDataset_Message,
          new string[] { this.SchematicDatasetName, 
                         (Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message }),
                        Properties.Resources.error_SavingDataset_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      finally
      {
        // Runs after both success and failure. After a failed save HasChanged stays true, so Save
        // remains enabled for another try. _schematicDataset is non-null here because of the early
        // return.
        _datasetEditorDialog.projectToolStripButton_Save.Enabled = _schematicDataset.HasChanged;
        _datasetEditorDialog.Cursor = Cursors.Default;
      }

      return returnSave;
    }

    /// <summary>
    /// Rebuilds both project views from the open dataset. It clears them, creates the dataset root
    /// node, loads diagram classes, unassociated element classes and external references, and
    /// creates the data sources folder with only its placeholder child. An error in any load step
    /// skips the steps after it, but the finally block still sorts, expands and restores the
    /// cursor.
    /// </summary>
    public void LoadProjectView()
    {
      if (_schematicDataset == null) return;

      _statusLabel.Image = null;
      SetCursor(Cursors.WaitCursor);

      // Sorters are removed before filling so that each insertion does not re-sort; Sort in the
      // finally block orders everything once.
      _datasetEditorDialog.projectTreeView.TreeViewNodeSorter = null;
      _datasetEditorDialog.projectListView.ListViewItemSorter = null;
      _datasetEditorDialog.projectTreeView.Nodes.Clear();
      _datasetEditorDialog.projectListView.Items.Clear();
      _datasetEditorDialog.projectListView.Groups.Clear();
      // Headers stay hidden while items are added and are shown again only if at least one item
      // was loaded.
      _datasetEditorDialog.projectListView.HeaderStyle = ColumnHeaderStyle.None;

      ProjectViewItem datasetObject = null;
      // The root node is created here and stored in _datasetNode, which the later load steps use
      // as their default parent.
      _datasetNode = GetSchematicDatasetNode(true);
      if (_datasetNode != null)
      {
        datasetObject = _datasetNode.Tag as ProjectViewItem;
      }
      if (datasetObject != null)
      {
        // The dataset's ProjectViewItem prepares the list view before any class items are added to
        // it.
        datasetObject.InitializeListView(_datasetEditorDialog.projectListView);
      }

      try
      {
        // Each call passes isInternalCall true, so it leaves the cursor and tile size to this
        // method. The data sources folder is only created, not filled, so no data source is read
        // or opened until that folder is loaded later.
        LoadDiagramClasses(false, true);
        LoadUnnasociatedElementClasses(false, true);
        LoadExternalReferences(false, true);
        GetSpecialNode(ItemSubType.FolderDataSources, true);
      }
      catch (Exception ex1)
      {
        if ((SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
        MessageBox.Show((Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message,
              Properties.Resources.error_LoadingDataset_Title,
              MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        // done loading lvProjectView...set HeaderStyle now to improve performance
        if (_datasetEditorDialog.projectListView.Items.Count > 0)
        {
          _datasetEditorDialog.projectListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        }
        _datasetEditorDialog.SetTileSize();

        // sort both Project View windows
        Sort();

        // expand dataset node
        if (_datasetNode != null) _datasetNode.Expand();

        // set the _hasChanged flag to false in case LoadExternalReferences updated the dataset
        _schematicDataset.HasChanged = false;

        // Ends the BeginUpdate that SetCursor(WaitCursor) started at the top, so both views
        // repaint once.
        SetCursor(Cursors.Default);
      }
    }

    /// <summary>
    /// Sets the dialog cursor and pairs it with view updates: WaitCursor suspends painting of both
    /// views, and any other cursor resumes it. Calls must come in matching pairs, or the views stay
    /// suspended.
    /// </summary>
    private void SetCursor(Cursor cursor)
    {
      _datasetEditorDialog.Cursor = cursor;
      if (cursor == Cursors.WaitCursor)
      {
        _datasetEditorDialog.projectTreeView.BeginUpdate();
        _datasetEditorDialog.projectListView.BeginUpdate();
      }
      else
      {
        _datasetEditorDialog.projectTreeView.EndUpdate();
        _datasetEditorDialog.projectListView.EndUpdate();
      }
    }

    public int LoadDiagramClasses()
    {
      return LoadDiagramClasses(false, false);
    }
    public int LoadDiagramClasses(bool reSort)
    {
      return LoadDiagramClasses(reSort, false);
    }
    /// <summary>
    /// Loads every root diagram class, meaning one with no Parent, through LoadDiagramClass and
    /// reports progress as "n of total". It returns the number loaded. An empty list returns 0
    /// before the cursor is touched, so no EndUpdate is owed.
    /// </summary>
    private int LoadDiagramClasses(bool reSort, bool isInternalCall)
    {
      // first get all diagram classes...the associated classes are put under
      // the diagram classes
      IList<ISchematicDiagramClass> diagramClasses = _schematicUtils.GetSchematicDiagramClasses(_schematicDataset);
      if (diagramClasses.Count == 0) return 0;

      // do the work
      if (!isInternalCall) SetCursor(Cursors.WaitCursor);
      // Formatted once before the loop; with 1500 classes it reads "1,500" under an en-US culture.
      string totalClasses = diagramClasses.Count.ToString("N", _numberFormatNoDecimals);
      int itemCount = 0;
      foreach (ISchematicDiagramClass diagramClass in diagramClasses)
      {
        // Only classes without a Parent are loaded and counted in this loop.
        if (diagramClass.Parent == null)
        {
          LoadDiagramClass(diagramClass, false, true);

          itemCount++;
          String statusMessage = _resUtils.ReplaceMacros(
                                           Properties.Resources.status_LoadingItem,
                                           new String[] {
                                             Properties.Resources.item_DiagramClass_singular.ToLower(
                                                                                       CultureInfo.CurrentUICulture),
                                             itemCount.ToString("N", _numberFormatNoDecimals),
                                             totalClasses,
                                             diagramClass.Name });
          DisplayMessage(statusMessage);
        }
      }

      // sort both Project View windows
      if (reSort) Sort();

      // cleanup
      if (!isInternalCall)
      {
        // Only a public call resets tile size and cursor; internal calls from LoadProjectView
        // leave that to the caller.
        _datasetEditorDialog.SetTileSize();
        SetCursor(Cursors.Default);
      }
      DisplayMessage(null);
      return itemCount;
    }

    public TreeNode LoadDiagramClass(ISchematicDiagramClass diagramClass)
    {
      return LoadDiagramClass(diagramClass, false, false);
    }
    public TreeNode LoadDiagramClass(ISchematicDiagramClass diagramClass, bool reSort)
    {
      return LoadDiagramClass(diagramClass, reSort, false);
    }
    /// <summary>
    /// Rebuilds the subtree of one diagram class under the dataset node. Any existing node with the
    /// same name is removed first. The class, its attributes and its children are then reloaded,
    /// and each associated element class is loaded beneath it. Returns the new node, or null when
    /// the dataset or the class is missing.
    /// </summary>
    private TreeNode LoadDiagramClass(ISchematicDiagramClass diagramClass, bool reSort, bool isInternalCall)
    {
      if ((_schematicDataset == null) || (diagramClass == null)) return null;

      // same adjustment type of deal as in LoadObjectClasses, we refer to
      // _datasetNode here, so the tree nodes in projectTreeView can't be refered to
      TreeNodeCollection treeNodes;
      if (_datasetNode != null)
      {
        treeNodes = _datasetNode.Nodes;
      }
      else
      {
        treeNodes = _datasetEditorDialog.projectTreeView.Nodes;
      }

      // it may already exist in the tree, so remove it to put a new one in
      TreeNode treeNode = treeNodes[diagramClass.Name];
      // Removing first means a reload starts from an empty subtree, so children of a changed class
      // cannot linger.
      if (treeNode != null) treeNode.Remove();

      // _datasetNode is passed as the parent; when it is null, LoadObjectClasses falls back to the
      // tree's root collection, matching the lookup above.
      treeNode = LoadObjectClasses(diagramClass, _datasetNode, false, true);

      // add any associated element classes
      IEnumSchematicElementClass enumAssociatedSchematicElementClasses = 
                                                                   diagramClass.AssociatedSchematicElementClasses;
      if ((enumAssociatedSchematicElementClasses != null) && (enumAssociatedSchematicElementClasses.Count > 0))
      {
        enumAssociatedSchematicElementClasses.Reset();
        ISchematicElementClass schematicElementClass = enumAssociatedSchematicElementClasses.Next();
        while (schematicElementClass != null)
        {
          // Associated element classes become children of the diagram class node, not entries at
          // dataset level.
          LoadObjectClasses(schematicElementClass, treeNode, false, true);
          schematicElementClass = enumAssociatedSchematicElementClasses.Next();
        }
      }

      // update the ListViewItem that represents this DiagramClass
      ProjectViewItem diagramClassObject = treeNode.Tag as ProjectViewItem;
      // Update runs after the children are added, so whatever it shows about the class reflects
      // the finished subtree.
      if (diagramClassObject != null) diagramClassObject.Update();

      // sort both Project View windows
      if (reSort) Sort();

      if (!isInternalCall)
      {
        _datasetEditorDialog.SetTileSize();
      }
      return treeNode;
    }

    public TreeNode LoadObjectClasses(ISchematicObjectClass objectClass)
    {
      return LoadObjectClasses(objectClass, null, false, false);
    }
    public TreeNode LoadObjectClasses(ISchematicObjectClass objectClass, bool reSort)
    {
      return LoadObjectClasses(objectClass, null, reSort, false);
    }
    public TreeNode LoadObjectClasses(ISchematicObjectClass objectClass, TreeNode parentNode)
    {
      return LoadObjectClasses(objectClass, parentNode, false, false);
    }
    public TreeNode LoadObjectClasses(ISchematicObjectClass objectClass, TreeNode parentNode, bool reSort)
    {
      return LoadObjectClasses(objectClass, parentNode, reSort, false);
    }
    /// <summary>
    /// Adds or reuses the tree node for an object class and recurses into its child classes. The
    /// parent collection is chosen in this order: parentNode, else _datasetNode, else the tree's
    /// root nodes. Nodes are keyed by class name, so a second class of the same name under the same
    /// parent reuses the first node. Only a newly created node gets a ProjectViewItem, a context
    /// menu and a list view item; a reused node still has attributes and children merged in.
    /// </summary>
    private TreeNode LoadObjectClasses(ISchematicObjectClass objectClass, TreeNode parentNode, bool reSort,
                                       bool isInternalCall)
    {
      if (objectClass == null) return null;

      // the tree nodes are adjusted to be under the dataset (i.e. _datasetNode), so have to
      // refer to the collection for the correct parentNode

      TreeNodeCollection treeNodes;
      if (parentNode != null)
      {
        treeNodes = parentNode.Nodes;
      }
      else if (_datasetNode != null)
      {
        treeNodes = _datasetNode.Nodes;
      }
      else
      {
        treeNodes = _datasetEditorDialog.projectTreeView.Nodes;
      }

      TreeNode treeNode = treeNodes[objectClass.Name];
      if (treeNode == null)
      {
        // add the schematic object to the treeview
        treeNode = treeNodes.Add(objectClass.Name, objectClass.Name);

        // treenode's Tag contains the corresponding ProjectViewItem to generically represent
        // various project items as a treenode or a listviewitem...this object also holds properties
        // that allow for marshalling its properties into different views as well (i.e. ProjectViewItemDetailsView,
        // ProjectViewItemListView, or ProjectViewItemTileView)
        ProjectViewItem projectViewItem = new ProjectViewItem(treeNode, objectClass);

        // add the appropriate context menu
        if (!_isReadOnly && objectClass is ISchematicDiagramClass)
        {
          // Context menus are attached only when the loader is editable. Diagram classes are
          // tested first, so an object implementing both interfaces gets the diagram class menu.
          treeNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_DiagramClass;
        }
        else if (!_isReadOnly && objectClass is ISchematicElementClass)
        {
          treeNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_ElementClass;
        }

        // add a ListViewItem to each processed node (used in the projectListView)
        projectViewItem.AddListViewItemFromTreeNode(_datasetEditorDialog.projectListView);
        // Update runs after the list view item has been added, so both views can show the new
        // class.
        projectViewItem.Update();
      }

      // add the attributes for this object
      LoadAttributes(objectClass, treeNode);

      // process any child schematic object classes

      ISchematicObjectClassContainer schematicObjectClassContainer = objectClass as ISchematicObjectClassContainer;
      // Only classes that implement the container interface have children walked. An empty or null
      // enumeration adds nothing.
      if (schematicObjectClassContainer != null)
      {
        IEnumSchematicObjectClass enumSchematicObjectClasses = schematicObjectClassContainer.SchematicObjectClasses;
        if ((enumSchematicObjectClasses != null) && (enumSchematicObjectClasses.Count > 0))
        {
          enumSchematicObjectClasses.Reset();
          ISchematicObjectClass childObjectClass = enumSchematicObjectClasses.Next();
          while (childObjectClass != null)
          {
            // Recursive calls pass isInternalCall true, so tile size is reset at most once, by the
            // outermost public call.
            LoadObjectClasses(childObjectClass, treeNode, false, true);
            childObjectClass = enumSchematicObjectClasses.Next();
          }
        }
      }

      // increment the 'count' of the diagram classes or element classes
      // this is for showing a count in the ProjectViewItem
      // use the parentNode.Tag if it exists
      if (treeNode.Parent != null)
      {
        // Only a parent that is a diagram class or element class is refreshed; folder and dataset
        // parents are left as they are.
        ProjectViewItem pVItem = treeNode.Parent.Tag as ProjectViewItem;
        if (pVItem != null &&
            (pVItem.ItemType == ItemType.DiagramClass || pVItem.ItemType == ItemType.ElementClass))
        {
          pVItem.Update();
        }
      }

      // sort both Project View windows
      if (reSort) Sort();

      if (!isInternalCall)
      {
        _datasetEditorDialog.SetTileSize();
      }
      return treeNode;
    }

    public void LoadAttributes(ISchematicObjectClass objectClass, TreeNode parentNode)
    {
      LoadAttributes(objectClass, parentNode, false);
    }
    /// <summary>
    /// Adds a child node under parentNode for each attribute whose name is not already there.
    /// Existing attribute nodes are left untouched, so repeated calls add nothing. Unlike object
    /// classes, attribute nodes get no list view item here. A null class or parent does nothing.
    /// </summary>
    public void LoadAttributes(ISchematicObjectClass objectClass, TreeNode parentNode, bool reSort)
    {
      if ((objectClass == null) || (parentNode == null)) return;

      IList<ISchematicAttribute> attributes = _schematicUtils.GetSchematicAttributes(objectClass);
      foreach (ISchematicAttribute attribute in attributes)
      {
        TreeNode treeNode = parentNode.Nodes[attribute.Name];
        if (treeNode == null)
        {
          treeNode = parentNode.Nodes.Add(attribute.Name, attribute.Name);
          ProjectViewItem projectViewItem = new ProjectViewItem(treeNode, attribute);
          // Attribute nodes get a context menu only when the loader is editable.
          if (!_isReadOnly)
          {
            treeNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_Attribute;
          }
        }
      }

      // sort both Project View windows
      if (reSort) Sort();
    }

    public int LoadUnnasociatedElementClasses()
    {
      return LoadUnnasociatedElementClasses(false, false);
    }
    public int LoadUnnasociatedElementClasses(bool reSort)
    {
      return LoadUnnasociatedElementClasses(reSort, false);
    }
    /// <summary>
    /// Lists top-level element classes that have no Parent and no associated diagram classes under
    /// the unassociated folder. The old folder is removed first and recreated only when at least
    /// one class qualifies, so an empty result leaves no folder. Returns the number of classes
    /// loaded.
    /// </summary>
    private int LoadUnnasociatedElementClasses(bool reSort, bool isInternalCall)
    {
      // clear any old 'UnassociatedElementClasses' node
      TreeNode specialTreeNode = GetSpecialNode(ItemSubType.FolderUnassociatedElementClasses);
      if (specialTreeNode != null) specialTreeNode.Remove();

      // find unassociated element classes (i.e. element classes not associated with any diagram and 
      // not a child of any other element class) - use GetSchematicElementClasses (which handles only 
      // top-level child elementclasses of the SchematicDataset)...this limits the tree view to 
      // top-level items only especially when processing the element classes within a model element class

      IList<ISchematicElementClass> topLevelElementClasses =
                                                              _schematicUtils.GetSchematicElementClasses(_schematicDataset);
      // Returns before the cursor changes, but after the old folder has already been removed.
      if (topLevelElementClasses.Count == 0) return 0;

      if (!isInternalCall) SetCursor(Cursors.WaitCursor);

      int itemCount = 0;
      // The first pass only counts qualifying classes so progress can show "n of total". The same
      // filter is repeated in the second pass, and both must stay identical for the count to
      // match.
      foreach(ISchematicElementClass elementClass in topLevelElementClasses)
      {
        // don't include top level element classes that are associated with diagram classes or
        // element classes of the dataset
        if ((elementClass.Parent == null) && (elementClass.AssociatedSchematicDiagramClasses.Count == 0))
        {
          itemCount++;
        }
      }

      // For three qualifying classes, progress reads 1 of 3, 2 of 3, then 3 of 3; the first
      // qualifying class also recreates the folder through GetSpecialNode.
      string totalClasses = itemCount.ToString("N", _numberFormatNoDecimals);
      itemCount = 0;
      foreach (ISchematicElementClass elementClass in topLevelElementClasses)
      {
        // don't include top level element classes that are associated with diagram classes or
        // element classes of the dataset
        if ((elementClass.Parent == null) && (elementClass.AssociatedSchematicDiagramClasses.Count == 0))
        {
          itemCount++;
          String statusMessage = _resUtils.ReplaceMacros(
                                           Properties.Resources.status_LoadingItem,
                                           new String[] {
                                             Properties.Resources.item_UnassociatedElementClass_singular.ToLower(
                                                                                       CultureInfo.CurrentUICulture),
                                             itemCount.ToString("N", _numberFormatNoDecimals),
                                             totalClasses,
                                             elementClass.Name });
          DisplayMessage(statusMessage);

          // refresh the node holding the unassociated element classes
          specialTreeNode = GetSpecialNode(ItemSubType.FolderUnassociatedElementClasses, true);

          // put this object and its children into the tree
          LoadObjectClasses(elementClass, specialTreeNode, false, true);

        }
      }

      // sort both Project View windows
      if (reSort) Sort();

      // cleanup
      if (!isInternalCall)
      {
        _datasetEditorDialog.SetTileSize();
        SetCursor(Cursors.Default);
      }
      DisplayMessage(null);
      return itemCount;
    }

    public int LoadExternalReferences()
    {
      return LoadExternalReferences(false, false);
    }
    public int LoadExternalReferences(bool reSort)
    {
      return LoadExternalReferences(reSort, false);
    }
    /// <summary>
    /// Creates the external references folder, even when there are no references, and adds one node
    /// per reference name not already present. The return value is the full count from the dataset,
    /// including names skipped as duplicates.
    /// </summary>
    private int LoadExternalReferences(bool reSort, bool isInternalCall)
    {
      if(!isInternalCall) SetCursor(Cursors.WaitCursor);

      TreeNode specialTreeNode = GetSpecialNode(ItemSubType.FolderExternalReferences, true);

      // reference datasets
      String statusMessage = _resUtils.ReplaceMacros(
                                           Properties.Resources.status_LoadingItems,
                                           new String[] {
                                             Properties.Resources.item_ExternalReference_plural.ToLower(
                                                                                       CultureInfo.CurrentUICulture) });
      DisplayMessage(statusMessage);
      IList<string> externalReferences = _schematicUtils.GetExternalReferences(_schematicDataset);
      foreach (string externalReference in externalReferences)
      {
        // Names already in the folder are skipped, so a repeated call only adds the references
        // that are missing.
        if (specialTreeNode.Nodes[externalReference] != null) continue;
        TreeNode treeNode = specialTreeNode.Nodes.Add(externalReference, externalReference);
        ProjectViewItem projectViewItem = new ProjectViewItem(treeNode, ItemType.ExternalReference);
        if (!_isReadOnly)
        {
          treeNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_ExternalReference;
        }
        projectViewItem.AddListViewItemFromTreeNode(_datasetEditorDialog.projectListView);
      }

      // sort both Project View windows
      if (reSort) Sort();

      // cleanup
      if (!isInternalCall)
      {
        _datasetEditorDialog.SetTileSize();
        SetCursor(Cursors.Default);
      }
      DisplayMessage(null);
      return externalReferences.Count;
    }

    public int TreeView_LoadDataSources()
    {
      return TreeView_LoadDataSources(false);
    }
    public int TreeView_LoadDataSources(bool dontExpandParent)
    {
      return TreeView_LoadDataSources(dontExpandParent, false);
    }
    /// <summary>
    /// Fills the data sources folder. It removes the placeholder and any old children, may ask
    /// whether to skip the unused-source check, and flags unused sources. It then adds each data
    /// source, under a server node when the source has a server token. Returns the number of unused
    /// data sources found, not the number loaded.
    /// </summary>
    private int TreeView_LoadDataSources(bool dontExpandParent, bool isInternalCall)
    {
      // get the Data Sources node...it is added here in case it doesn't already exist
      TreeNode treeNode = GetSpecialNode(ItemSubType.FolderDataSources, true);
      if (treeNode == null) return 0;

      // remove the found 'Expand Node' if it's there
      TreeNode expandTreeNode = treeNode.Nodes["ExpansionNode"];
      if (expandTreeNode != null) expandTreeNode.Remove();
      // Clear empties the folder, so a reload rebuilds every data source and server node from the
      // dataset.
      treeNode.Nodes.Clear();

      // get the data sources
      IList<ISchematicDataSource> dataSources = _schematicUtils.GetSchematicDataSources(_schematicDataset);
      // With no data sources the folder stays empty, its placeholder already gone, and nothing
      // else changes.
      if (dataSources.Count == 0) return 0;
      String totalSources = dataSources.Count.ToString("N", _numberFormatNoDecimals);

      // The prompt appears only for public calls with the check enabled and more sources than the
      // configured limit; for example, a limit of 100 with 250 sources prompts, but exactly 100
      // sources does not.
      if (!isInternalCall && (Properties.Settings.Default.IdentifyUnusedDataSources == CheckState.Checked) &&
          (dataSources.Count > Properties.Settings.Default.IdentifyUnusedDataSources_Limit))
      {
        // Prompt user to see if they want to IdentifyUnusedDataSources because the dataset has more data
        // sources than the limit...this can be a time consuming process.
        string strPrompt = _resUtils.ReplaceMacros(Properties.Resources.message_IdentifyUnusedDataSources,
                                                     new string[] { totalSources, 
                                           _resUtils.RemoveSpecialCharacters(_datasetEditorDialog.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.Text) });
        string messageBoxTitle;
        if (_datasetEditorDialog.preferences_IdentifyUnusedDataSources_ToolStripMenuItem != null)
        { 
          messageBoxTitle = _resUtils.RemoveSpecialCharacters(_datasetEditorDialog.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.Text);
        }
        else
        {
          messageBoxTitle = _schematicUtils.AssemblyTitle;
        }

        // Answering Yes turns the check off in both the settings and the menu, so the test below
        // skips identification for this load.
        if (MessageBox.Show(strPrompt, messageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                                                                                                        DialogResult.Yes)
        {
          Properties.Settings.Default.IdentifyUnusedDataSources = CheckState.Unchecked;
          _datasetEditorDialog.preferences_IdentifyUnusedDataSources_ToolStripMenuItem.CheckState = CheckState.Unchecked;
        }
      }

      // Identify if any of the data sources are unused
      int unusedTotal = 0;
      // Internal calls always identify, because IdentifyUnusedDataSources relies on
      // _unusedDataSources being filled before AddDataSourceNode marks the nodes.
      if (isInternalCall || (Properties.Settings.Default.IdentifyUnusedDataSources == CheckState.Checked))
      {
        if (FindUnusedDataSources() > 0)
        {
          unusedTotal += _unusedDataSources.Count;
        }
      }

      // Do the work
      FormWindowState origWindowState = _datasetEditorDialog.WindowState;
      _statusLabel.Image = null;
      _datasetEditorDialog.Cursor = Cursors.WaitCursor;
      _datasetEditorDialog.projectTreeView.BeginUpdate();
      int itemCount = 0;

      foreach (ISchematicDataSource dataSource in dataSources)
      {
        itemCount++;
        // The message says opening instead of loading when OpenDataSources is set, because
        // AddDataSourceNode then opens each connection.
        string statusMsgKey = (Properties.Settings.Default.OpenDataSources == CheckState.Checked)
                            ? Properties.Resources.status_OpeningItem
                            : Properties.Resources.status_LoadingItem;
        String statusMessage = _resUtils.ReplaceMacros(statusMsgKey,
                                                       new String[] {
                                                         Properties.Resources.item_DataSource_singular.ToLower(
                                                                                             CultureInfo.CurrentUICulture),
                                                         itemCount.ToString("N", _numberFormatNoDecimals),
                                                         totalSources,
                                                         dataSource.Name });
        DisplayMessage(statusMessage);

        // AddDataSourceNode picks the folder or a server node as parent, opens the connection if
        // configured, and marks the node unused when _unusedDataSources holds the source.
        AddDataSourceNode(dataSource);
      }

      // update the ProjectViewItem that represents the DataSources node
      ProjectViewItem pvItem = treeNode.Tag as ProjectViewItem;
      if (pvItem != null) pvItem.Update();

      // expand the node so the user can see the data sources load
      if (!dontExpandParent) treeNode.Expand();
      treeNode.EnsureVisible();

      // sort projectTreeView for both, Project View and Server View
      // use new projectViewSorter because need different sorter for treeView and listView
      ProjectViewSorter projectViewSorter = new ProjectViewSorter();
      // Only the tree is sorted here; ListView_LoadDataSources sorts the list view separately.
      projectViewSorter.Sort(_datasetEditorDialog.projectTreeView);

      // cleanup
      _datasetEditorDialog.projectTreeView.EndUpdate();
      _datasetEditorDialog.Cursor = Cursors.Default;
      DisplayMessage(null);

      // If the window ended minimized, it is returned to the state it had before the load started.
      if (_datasetEditorDialog.WindowState == FormWindowState.Minimized)
      {
        _datasetEditorDialog.WindowState = origWindowState;
      }

      return unusedTotal;
    }

    /// <summary>
    /// Puts every loaded data source into the project list view and selects the first one. If the
    /// folder still holds its placeholder, the tree is loaded first without expanding it. Data
    /// sources directly under the folder and those under server nodes are both added; other nodes
    /// are ignored. Returns the selected item, or null when there is nothing to show.
    /// </summary>
    public ListViewItem ListView_LoadDataSources()
    {
      // Project window hasn't been created yet - do nothing
      if (_datasetEditorDialog.projectListView == null) return null;

      TreeNode dataSourceNode = GetSpecialNode(ItemSubType.FolderDataSources, true);
      if (dataSourceNode == null) return null;

      if (dataSourceNode.Nodes["ExpansionNode"] != null)
      {
        // load datasources
        TreeView_LoadDataSources(true);
      }

      // get the data sources
      IList<ISchematicDataSource> dataSources = _schematicUtils.GetSchematicDataSources(_schematicDataset);
      if (dataSources.Count == 0) return null;

      String totalSources = dataSources.Count.ToString("N", _numberFormatNoDecimals);
      dataSources = null;

      // do the work
      int itemCount = 0;
      _statusLabel.Image = null;
      _datasetEditorDialog.Cursor = Cursors.WaitCursor;
      _datasetEditorDialog.projectListView.BeginUpdate();

      // clear out any old 'ListDatasources'
      ListViewGroup dataSourcesListViewGroup =
                                _datasetEditorDialog.projectListView.Groups[Properties.Resources.item_DataSource_plural];
      ListViewItem listDataSourcesListViewItem =
                                         dataSourcesListViewGroup.Items[Properties.Resources.item_ListDataSources];
      // Any old "list data sources" item is removed from the group before the real items are
      // added.
      if (listDataSourcesListViewItem != null) listDataSourcesListViewItem.Remove();

      foreach (TreeNode treeNode in dataSourceNode.Nodes) 
      {
        bool itemIsDataSource = false;
        bool itemIsServer = false;

        ProjectViewItem pvItem = treeNode.Tag as ProjectViewItem;
        if (pvItem != null)
        {
          switch(pvItem.ItemType)
          {
            case ItemType.DataSource:
              itemIsDataSource = true;
              break;

            case ItemType.Server:
              itemIsServer = true;
              break;
          }

          // Direct data sources and the data source children of server nodes share one counter, so
          // progress runs across both kinds up to the dataset total.
          if (itemIsDataSource)
          {
            itemCount++;
            String statusMessage = _resUtils.ReplaceMacros(
                                             Properties.Resources.status_LoadingItem,
                                             new String[] { 
                                               Properties.Resources.item_DataSource_singular.ToLower(
                                                                                       CultureInfo.CurrentUICulture),
                                               itemCount.ToString("N", _numberFormatNoDecimals),
                                               totalSources,
                                               treeNode.Text });
            DisplayMessage(statusMessage);

            pvItem.AddListViewItemFromTreeNode(_datasetEditorDialog.projectListView);
          }
          if (itemIsServer)
          {
            foreach (TreeNode childTreeNode in treeNode.Nodes)
            {
              ProjectViewItem childPvi = childTreeNode.Tag as ProjectViewItem;
              if (childPvi != null && childPvi.ItemType == ItemType.DataSource)
              {
                itemCount++;
                String statusMessage = _resUtils.ReplaceMacros(
                                                 Properties.Resources.status_LoadingItem,
                                                 new String[] { 
                                                   Properties.Resources.item_DataSource_singular.ToLower(
                                                                                             CultureInfo.CurrentUICulture),
                                                   itemCount.ToString("N", _numberFormatNoDecimals),
                                                   totalSources,
                                                   childTreeNode.Text });
                DisplayMessage(statusMessage);

                childPvi.AddListViewItemFromTreeNode(_datasetEditorDialog.projectListView);
              }
            }
          }
        }
      }
      DisplayMessage(null);

      // sort projectListView for both, Project View and Server View...use new projectViewSorter because 
      // need different sorter for treeView and listView
      ProjectViewSorter projectViewSorter = new ProjectViewSorter();
      projectViewSorter.Sort(_datasetEditorDialog.projectListView);

      _datasetEditorDialog.SetTileSize();
      _datasetEditorDialog.projectListView.EndUpdate();
      _datasetEditorDialog.Cursor = Cursors.Default;

      // set the first item as the selected one
      ListViewItem firstItem = null;
      // Selection prefers the data sources group; otherwise it uses the first non-empty group in
      // the list view's group order, whichever group that is.
      if (dataSourcesListViewGroup.Items.Count > 0)
      {
        firstItem = dataSourcesListViewGroup.Items[0];
        firstItem.Selected = true;
      }
      else
      {
        foreach (ListViewGroup serverGroup in _datasetEditorDialog.projectListView.Groups)
        {
          if (serverGroup.Items.Count > 0)
          {
            firstItem = serverGroup.Items[0];
            firstItem.Selected = true;
            break;
          }
        }
      }

      return firstItem;
    }

    /// <summary>
    /// Asks the dataset's design interface for unused data sources while showing a cancellable
    /// progress dialog, and stores the result in _unusedDataSources. The field is reset to an empty
    /// list first. After an error, or with no dataset, it therefore holds an empty list and the
    /// return is 0, not an earlier count.
    /// </summary>
    private int FindUnusedDataSources()
    {
      _unusedDataSources = new List<ISchematicDataSource>();
      if (_schematicDataset == null) return 0;

      IProgressDialog progressDlg = null;
      try
      {
        SetCursor(Cursors.WaitCursor);
        _statusLabel.Image = null;
        DisplayMessage(Properties.Resources.status_FindingUnusedDataSources);

        // try to find unused data sources..may not work..used to support the 'Delete Unused Data Sources' command
        ISchematicDatasetDesign schematicDatasetDesign = (ISchematicDatasetDesign)_schematicDataset;
        ITrackCancel trackCancel = null;
        // The cancel tracker drives a progress dialog made by the factory; the dialog is kept so
        // both the catch and the finally blocks can hide it.
        trackCancel = new CancelTrackerClass();
        if (trackCancel != null)
        {
          IProgressDialogFactory progDlgFactory = new ProgressDialogFactoryClass();
          trackCancel.Progressor = (IProgressor)progDlgFactory.Create(trackCancel, 0);
          progressDlg = trackCancel.Progressor as IProgressDialog;
        }
        IEnumSchematicDataSource enumSchematicDataSources = schematicDatasetDesign.FindUnusedDataSources(trackCancel);
        progressDlg = trackCancel.Progressor as IProgressDialog;

        _unusedDataSources = _schematicUtils.GetSchematicDataSources(enumSchematicDataSources);
      }
      catch (Exception ex1)
      {
        // Hiding here, before the message box, keeps the progress dialog from covering the error;
        // the finally block hides it again.
        if (progressDlg != null) progressDlg.HideDialog();
        MessageBox.Show((Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message,
                        Properties.Resources.error_FindingUnusedDataSources_Title,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        // hide the progress dialog
        if (progressDlg != null) progressDlg.HideDialog();
        SetCursor(Cursors.Default);
        DisplayMessage(null);
      }

      return _unusedDataSources.Count;
    }

    public int IdentifyUnusedDataSources()
    {
      return IdentifyUnusedDataSources(false);
    }
    /// <summary>
    /// Finds unused data sources and sets IsUnusedDataSource on every data source node, whether
    /// top-level or under a server. If the folder still holds its placeholder, the tree is loaded
    /// through an internal call so the nodes are marked as they are added. When none are unused, it
    /// shows a message and returns 0. Public calls select the first unused node and then clear the
    /// list; internal calls keep _unusedDataSources for DeleteUnusedDataSources.
    /// </summary>
    private int IdentifyUnusedDataSources(bool isInternalCall)
    {
      if (_schematicDataset == null) return 0;

      TreeNode dataSourcesTreeNode = GetSpecialNode(ItemSubType.FolderDataSources);
      // Without the data sources folder there are no nodes to mark, so nothing is computed.
      if (dataSourcesTreeNode == null) return 0;

      int unusedTotal = 0;

      if (dataSourcesTreeNode.Nodes["ExpansionNode"] != null)
      {
        unusedTotal = TreeView_LoadDataSources(false, true);
      }
      else
      {
        unusedTotal = FindUnusedDataSources();
      }

      if (unusedTotal == 0)
      {
        MessageBox.Show(Properties.Resources.message_NoUnusedDataSources, _schematicUtils.AssemblyTitle,
          MessageBoxButtons.OK, MessageBoxIcon.Information);
        _unusedDataSources = null;
        return 0;
      }

      TreeNode firstTreeNode = null;
      foreach (TreeNode datasourceNode in dataSourcesTreeNode.Nodes)
      {
        ProjectViewItem pvItem = datasourceNode.Tag as ProjectViewItem;
        if (pvItem != null)
        {
          switch (pvItem.ItemType)
          {
            case ItemType.DataSource:
              ISchematicDataSource dataSource = pvItem.SchematicObject as ISchematicDataSource;
              // The flag is set either way, so a source found in use now loses an unused flag left
              // from an earlier pass.
              pvItem.IsUnusedDataSource = _unusedDataSources.Contains(dataSource);
              if (pvItem.IsUnusedDataSource && (firstTreeNode == null))
              {
                firstTreeNode = datasourceNode;
              }
              pvItem.Update();
              break;

            case ItemType.Server:
              // collapse before expanding so first expand node reset
              if (datasourceNode.IsExpanded) datasourceNode.Collapse();

              // A server node is expanded only when one of its children is unused, so that child
              // can be seen.
              foreach (TreeNode childDataSourceNode in datasourceNode.Nodes)
              {
                ProjectViewItem childPvItem = childDataSourceNode.Tag as ProjectViewItem;
                if (childPvItem != null)
                {
                  if (childPvItem.ItemType == ItemType.DataSource)
                  {
                    ISchematicDataSource dSource = childPvItem.SchematicObject as ISchematicDataSource;
                    childPvItem.IsUnusedDataSource = _unusedDataSources.Contains(dSource);
                    if (childPvItem.IsUnusedDataSource)
                    {
                      if (!datasourceNode.IsExpanded) datasourceNode.Expand();
                      if (firstTreeNode == null)
                      {
                        firstTreeNode = childDataSourceNode;
                      }
                    }
                    childPvItem.Update();
                  }
                }
              }
              break;
          }
        }
      }

      // select the first 'unused', if found - this is done only if this routine is being called by this
      // application and not internally (e.g. when deleting the unused data sources)
      if (firstTreeNode != null)
      {
        if (!isInternalCall) _datasetEditorDialog.projectTreeView.SelectedNode = firstTreeNode;
        firstTreeNode.EnsureVisible();
      }

      // Internal callers still need the list for deletion, so only the public path resets it here.
      if (!isInternalCall) _unusedDataSources = null; //reset if not an internal call

      // expand the data sources node
      if (!dataSourcesTreeNode.IsExpanded) dataSourcesTreeNode.Expand();

      return unusedTotal;
    }

    /// <summary>
    /// Finds the unused data sources, asks the user to confirm with a count and a singular or
    /// plural noun, and deletes each one through its ProjectViewItem. Returns true if at least one
    /// was deleted. It returns false when there is no dataset, none are unused, the user cancels,
    /// or no node matches.
    /// </summary>
    public bool DeleteUnusedDataSources()
    {
      if (_schematicDataset == null) return false;

      // Passing true keeps _unusedDataSources filled after the marking pass, because the deletion
      // loop below iterates it.
      if (this.IdentifyUnusedDataSources(true) == 0) return false;

      bool returnDeleted = false;
      // One source gives the singular noun. A count of 0 cannot reach this line because of the
      // early return above, so any other count gives the plural.
      string strPlurality = (_unusedDataSources.Count == 1)
                          ? Properties.Resources.item_DataSource_singular.ToLower(CultureInfo.CurrentUICulture)
                          : Properties.Resources.item_DataSource_plural.ToLower(CultureInfo.CurrentUICulture);
      if (MessageBox.Show(_resUtils.ReplaceMacros(Properties.Resources.message_UnusedDataSources,
                                       new string[] { _unusedDataSources.Count.ToString("N", _numberFormatNoDecimals),
                                                      strPlurality }),
                          _schematicUtils.AssemblyTitle,
                          MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
      {
        TreeNode dataSourcesTreeNode = GetSpecialNode(ItemSubType.FolderDataSources);
        if (dataSourcesTreeNode == null) return false;

        foreach (ISchematicDataSource dataSource in _unusedDataSources)
        {
          // Nodes are found by data source name among the folder's nodes through FindTreeNode,
          // with its third argument set to true. A matching node whose Tag is not a
          // ProjectViewItem is skipped.
          ProjectViewItem deleteNode = _schematicUtils.FindTreeNode(dataSourcesTreeNode.Nodes,
                                                      dataSource.Name, true).Tag as ProjectViewItem;
          if (deleteNode != null)
          {
            deleteNode.DeleteObject();
            returnDeleted = true;
          }
        }
      }

      // Cleared whether or not anything was deleted, so later AddDataSourceNode calls stop marking
      // nodes.
      _unusedDataSources = null;
      return returnDeleted;
    }

    /// <summary>
    /// Orders both views with a new ProjectViewSorter each time.
    /// </summary>
    private void Sort()
    {
      ProjectViewSorter projectViewSorter = new ProjectViewSorter();
      projectViewSorter.Sort(_datasetEditorDialog.projectTreeView);
      projectViewSorter.Sort(_datasetEditorDialog.projectListView);
    }

    public TreeNode AddDataSourceNode(ISchematicDataSource dataSource)
    {
      return AddDataSourceNode(dataSource, null);
    }
    /// <summary>
    /// Adds or reuses the node for one data source. Without a given parent, GetDataSourceParentNode
    /// picks the folder or a server node and returns the server token; with a given parent, the
    /// token is computed from the connection directly. The node is keyed by data source name, so a
    /// second source with the same name under the same parent reuses the first node.
    /// </summary>
    public TreeNode AddDataSourceNode(ISchematicDataSource dataSource, TreeNode parentNode)
    {
      if (dataSource == null) return null;

      // add data source
      string serverProperties = String.Empty;
      if (parentNode == null)
      {
        parentNode = GetDataSourceParentNode(dataSource, out serverProperties);
      }
      else
      {
        serverProperties = _schematicUtils.GetServerPropertiesToken(dataSource.SchematicConnection);
      }
      if (parentNode == null) return null;

      ProjectViewItem pvItem = null;
      TreeNode dataSourceNode = parentNode.Nodes[dataSource.Name];
      if (dataSourceNode == null)
      {
        dataSourceNode = parentNode.Nodes.Add(dataSource.Name, dataSource.Name);
        pvItem = new ProjectViewItem(dataSourceNode, dataSource);
        // The data source context menu is attached without a read-only check.
        dataSourceNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_DataSource;
      }
      else
      {
        // A reused node's item comes from its Tag. If the Tag holds none, pvItem is null and
        // OpenDataSource returns false without doing anything.
        pvItem = dataSourceNode.Tag as ProjectViewItem;
      }

      // The connection is opened, when configured, for new and reused nodes alike.
      OpenDataSource(pvItem, serverProperties);
      if ((_unusedDataSources != null) && (pvItem != null))
      {
        pvItem.IsUnusedDataSource = _unusedDataSources.Contains(dataSource);
        pvItem.Update();
      }

      return dataSourceNode;
    }

    public TreeNode SchematicDatasetNode { get { return _datasetNode; } }
    /// <summary>
    /// Finds the root node keyed by the item_SchematicDataset resource text and, when asked,
    /// creates it in bold with the dataset's name and the dataset's ProjectViewItem. Returns null
    /// when the tree view does not exist.
    /// </summary>
    private TreeNode GetSchematicDatasetNode(bool createIfNotExisting)
    {
      if (_datasetEditorDialog.projectTreeView == null) return null;

      TreeNode treeNode = _datasetEditorDialog.projectTreeView.Nodes[
                                                     Properties.Resources.item_SchematicDataset];
      if (createIfNotExisting && (treeNode == null))
      {
        // SchematicDataset node didn't already exist, create it.
        treeNode = new TreeNode(this.SchematicDatasetName);
        treeNode.Name = Properties.Resources.item_SchematicDataset;
        treeNode.NodeFont = new System.Drawing.Font(_datasetEditorDialog.projectTreeView.Font,
                                                            System.Drawing.FontStyle.Bold);

        _datasetEditorDialog.projectTreeView.Nodes.Add(treeNode);

        if (!_isReadOnly)
        {
          treeNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_Dataset;
        }

        // The item is not kept in a variable here; LoadProjectView reads it back from the node's
        // Tag.
        ProjectViewItem treeItemObject = new ProjectViewItem(treeNode, _schematicDataset);
      }

      return treeNode;
    }

    public TreeNode GetSpecialNode(ItemSubType specialSubType)
    {
      return GetSpecialNode(specialSubType, false);
    }
    /// <summary>
    /// Finds, and optionally creates, one of three folder nodes: unassociated element classes,
    /// external references or data sources. The folder sits under the dataset node, or under the
    /// tree root before that node exists. Any other subtype returns null. Folder names come from
    /// resources and also serve as node keys.
    /// </summary>
    public TreeNode GetSpecialNode(ItemSubType specialSubType, bool createIfNotExisting)
    {
      if (_datasetEditorDialog.projectTreeView == null) return null;

      // the special nodes are children of the dataset's node (_datasetNode) once it exists;
      // otherwise they are looked up in the projectTreeView's own nodes

      TreeNodeCollection theNodes;
      if (_datasetNode != null)
      {
        theNodes = _datasetNode.Nodes;
      }
      else
      {
        theNodes = _datasetEditorDialog.projectTreeView.Nodes;
      }

      string nodeKey = String.Empty;
      ContextMenuStrip contextMenuStrip = null;
      switch (specialSubType)
      {
        // Unassociated element classes get no context menu here and, further down, no list view
        // group.
        case ItemSubType.FolderUnassociatedElementClasses:
          nodeKey = Properties.Resources.item_UnassociatedElementClass_plural;
          break;

        case ItemSubType.FolderExternalReferences:
          nodeKey = Properties.Resources.item_ExternalReference_plural;
          contextMenuStrip = _datasetEditorDialog.contextMenuStrip_ExternalReferences;
          break;

        case ItemSubType.FolderDataSources:
          nodeKey = Properties.Resources.item_DataSource_plural;
          contextMenuStrip = _datasetEditorDialog.contextMenuStrip_DataSources;
          break;

        default:
          return null;  // we don't handle any other special types
      }

      TreeNode returnTreeNode = null;
      returnTreeNode = theNodes[nodeKey];
      if (createIfNotExisting && (returnTreeNode == null))
      {
        returnTreeNode = new TreeNode(nodeKey);
        returnTreeNode.Name = nodeKey;
        theNodes.Add(returnTreeNode);
        if (!_isReadOnly)
        {
          returnTreeNode.ContextMenuStrip = contextMenuStrip;
        }
        ProjectViewItem treeItemObject = new ProjectViewItem(returnTreeNode, ItemType.Folder, specialSubType);

        ListViewGroup listViewGroup = null;
        switch (specialSubType)
        {
          case ItemSubType.FolderDataSources:
            listViewGroup = _datasetEditorDialog.projectListView.Groups[Properties.Resources.item_DataSource_plural];

            // The placeholder child gives the collapsed folder an expand glyph before any data
            // source is read. TreeView_LoadDataSources, ListView_LoadDataSources and
            // IdentifyUnusedDataSources look for it by this key to tell whether loading is still
            // pending.
            returnTreeNode.Nodes.Add("ExpansionNode", "ExpansionNode");
            returnTreeNode.Collapse();
            break;

          case ItemSubType.FolderExternalReferences:
            listViewGroup = _datasetEditorDialog.projectListView.Groups[Properties.Resources.item_ExternalReference_plural];
            break;
        }

        // The folder's list view group is stored as its SchematicObject, which links the tree
        // folder to its group.
        if (listViewGroup != null) treeItemObject.SchematicObject = listViewGroup;
      }

      return returnTreeNode;
    }

    private TreeNode GetDataSourceParentNode(ISchematicDataSource dataSource)
    {
      string serverProperties = String.Empty;
      return GetDataSourceParentNode(dataSource, out serverProperties);
    }
    /// <summary>
    /// Returns the node a data source belongs under. When its connection has no server token, that
    /// is the data sources folder. Otherwise it is a server node keyed by the token inside the
    /// folder, created on first use together with a list view group of the same name. The token is
    /// passed back through serverPropertiesToken and is empty when there is none.
    /// </summary>
    private TreeNode GetDataSourceParentNode(ISchematicDataSource dataSource, out string serverPropertiesToken)
    {
      serverPropertiesToken = String.Empty;
      if ((_datasetEditorDialog.projectTreeView == null) || (dataSource == null)) return null;

      // the Data Sources node is added if it doesn't already exist
      TreeNode dataSourcesNode = GetSpecialNode(ItemSubType.FolderDataSources, true);
      if (dataSourcesNode == null) return null;

      serverPropertiesToken = _schematicUtils.GetServerPropertiesToken(dataSource.SchematicConnection);
      if (serverPropertiesToken.Length != 0)
      {
        // The lookup is by token, so data sources whose connections give the same token share one
        // server node.
        TreeNode serverNode = _schematicUtils.FindTreeNode(dataSourcesNode.Nodes, serverPropertiesToken);
        if (serverNode == null)
        {
          serverNode = dataSourcesNode.Nodes.Add(serverPropertiesToken, serverPropertiesToken);

          ListViewGroup listViewGroup = _schematicUtils.FindListViewGroup(
                                                        _datasetEditorDialog.projectListView, serverNode.Name);
          // The group can outlive the server node, for example after TreeView_LoadDataSources
          // clears the folder, so an existing group is reused.
          if (listViewGroup == null)
          {
            listViewGroup = _datasetEditorDialog.projectListView.Groups.Add(serverNode.Name, serverNode.Text);
            ProjectViewItem pviGroup = new ProjectViewItem(listViewGroup, ItemType.Server);
          }

          // The server node's item references the group, so the node and its list view group stay
          // linked.
          ProjectViewItem serverPvItem = new ProjectViewItem(serverNode, ItemType.Server, listViewGroup);
          if (!_isReadOnly)
          {
            serverNode.ContextMenuStrip = _datasetEditorDialog.contextMenuStrip_Server;
          }
        }

        return serverNode;
      }
      else
      {
        return dataSourcesNode;
      }
    }

    private bool OpenDataSource(ProjectViewItem dataSourcePvItem)
    {
      return OpenDataSource(dataSourcePvItem, null);
    }
    /// <summary>
    /// Opens a data source's connection when OpenDataSources is checked and the connection is
    /// closed. It returns false only when an exception occurs, and at once for items that are not
    /// data sources. On failure the user may turn the option off, continue, or tick a box to
    /// suppress later messages. Once past the type check, the item is updated in every case.
    /// </summary>
    private bool OpenDataSource(ProjectViewItem dataSourcePvItem, string serverPropertiesToken)
    {
      if ((dataSourcePvItem == null) || (dataSourcePvItem.ItemType != ItemType.DataSource)) return false;

      bool returnOpened = true;
      try
      {
        ISchematicDataSource dataSource = (ISchematicDataSource)dataSourcePvItem.SchematicObject;
        if (serverPropertiesToken == null)
        {
          serverPropertiesToken = _schematicUtils.GetServerPropertiesToken(dataSource.SchematicConnection);
        }

        if ((Properties.Settings.Default.OpenDataSources == CheckState.Checked) &&
            (dataSource.SchematicConnection.State == esriSchematicConnectionState.esriSchematicConnectionStateClosed))
        {
          // pump messages to keep app from appearing frozen when opening data sources
          Application.DoEvents();
          dataSource.SchematicConnection.Open();
        }
      }
      catch (Exception ex1)
      {
        returnOpened = false;
        if ((SplashScreen != null) && SplashScreen.Visible) SplashScreen.Close();
        if (!_doNotShowMessageAgain)
        {
          MessageBoxButtons mboxButtons;
          string mboxMessage;
          // With opening enabled, the box offers Yes to turn the option off and No to continue;
          // with opening disabled, only OK is shown with the error text.
          if (Properties.Settings.Default.OpenDataSources == CheckState.Checked)
          {
            mboxButtons = MessageBoxButtons.YesNo;
            mboxMessage = _resUtils.ReplaceMacros(Properties.Resources.error_OpeningDataSource,
                                 new string[] {
                                   (Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message,
                                   _datasetEditorDialog.preferences_OpenDataSources_ToolStripMenuItem.Text,
                                   Properties.Resources.MessageBoxButton_Continue });
          }
          else
          {
            mboxButtons = MessageBoxButtons.OK;
            mboxMessage = (Properties.Settings.Default.VerboseErrorMessages) ? ex1.ToString() : ex1.Message;
          }
          using (MessageBoxEx mbex = new MessageBoxEx(mboxMessage,
                                                      Properties.Resources.error_UnableToOpenConnection,
                                                      mboxButtons, MessageBoxIcon.Exclamation))
          {
            mbex.Yes = Properties.Resources.MessageBoxButton_TurnOffOpenConnectionOption;
            mbex.No = Properties.Resources.MessageBoxButton_Continue;
            mbex.CheckOption1.Text = Properties.Resources.MessageBoxOption_DoNotShowConnectionErrors;
            if (mbex.ShowDialog() == DialogResult.Yes)
            {
              Properties.Settings.Default.OpenDataSources = CheckState.Unchecked;
              _datasetEditorDialog.preferences_OpenDataSources_ToolStripMenuItem.CheckState = CheckState.Unchecked;
            }
            else if ((SplashScreen != null) && !SplashScreen.Visible)
            {
              // Continuing shows the splash screen again, after it was closed above for the
              // message box.
              SplashScreen.Show();
            }
            // The suppression tick is honored whichever button was pressed.
            if (mbex.CheckOption1.Checked) _doNotShowMessageAgain = true;
          }
        }
      }
      finally
      {
        dataSourcePvItem.Update();
      }

      return returnOpened;
    }

    /// <summary>
    /// Writes to the status label and forces its strip to repaint. The UI thread is busy in a loop
    /// during loads and would not otherwise paint the text until the loop ends. Passing null clears
    /// the label.
    /// </summary>
    private void DisplayMessage(string message)
    {
      _statusLabel.Text = message;
      _statusLabel.Owner.Refresh();
    }

  }

}
