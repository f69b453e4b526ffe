namespace SchematicDatasetEditor.CustomControls
{
  using Properties;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using ESRI.ArcGIS.Localization;
  using ESRI.ArcGIS.Schematic;

  #region Class EditAssociations
  /// <summary>
  /// EditAssociations is a user control for working with elements and diagrams classes' associations list.
  /// </summary>
  public partial class EditAssociations : System.Windows.Forms.UserControl
  {
    #region Private Members
    private ISchematicObjectClass _objectClass;
    private ResourceUtilities _resUtils;
    private SchematicUtilities _schematicUtils;
    private bool _ignoreEvents;
    private bool _isReadOnly;
    private bool _dockRightOrLeft;
    #endregion

    #region Public Constructor

    /// <overloads>Default constructor</overloads>
    /// <summary>
    /// Constructs a new instance of the object with default properties.
    /// </summary>
    public EditAssociations()
    {
      this.InitializeComponent();

      _resUtils = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(EditAssociations)));

      // load the control's text proeprty for localization
      _resUtils.LoadResourceStrings(this);

      if (_dockRightOrLeft)
      {
        _resUtils.DockRightOrLeft(this);        
      }

      #region sink events
      // handle events
      associations_ListView.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(associations_ListView_ItemSelectionChanged);
      associations_ListView.ItemCheck +=new ItemCheckEventHandler(associations_ListView_ItemCheck);
      associations_ListView.ItemChecked += new ItemCheckedEventHandler(associations_ListView_ItemChecked);
      #endregion
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets whether control sets the Dock to Right or Left depending on RightToLeft.
    /// </summary>
    [Category("Layout")]
    [Description("Set this property True to set the Dock property on the control to the Right or Left depending on the current culture.  If it is a right-to-left culture, the control is Docked to the Right; if not, the control is Docked to the Left.  Note: If the control's Dock property is Fill, Top or Bottom, this property is ignored.")]
    public bool DockRightOrLeft
    {
      set 
      {
        _dockRightOrLeft = value;
        if (!_dockRightOrLeft) return;
        if (_resUtils == null) _resUtils = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(EditAssociations)));
        _resUtils.DockRightOrLeft(this);
      }
      get { return _dockRightOrLeft; }
    }

    /// <summary>
    /// Gets or sets whether the control is set to read-only or editable (checkboxes, etc).
    /// </summary>
    public bool IsReadOnly
    {
      set 
      { 
        _isReadOnly = value;
        associations_ListView.BackColor = _isReadOnly ? SystemColors.Control : SystemColors.Window;
        this.EnableButtons();
      }
      get { return _isReadOnly; }
    }
    #endregion

    #region Public Methods

    /// <overloads>Used to populate the control.</overloads>
    /// <summary>
    /// Populates the control from a ProjectViewItem object containing
    /// a diagram class or an element class.
    /// </summary>
    /// <param name="pvItem">A ProjectViewItem object containing a diagram class or an element class</param>
    public void InvokeEdit(ProjectViewItem pvItem)
    {
      try
      {
        _ignoreEvents = true;

        this.SuspendLayout();
        if (_schematicUtils == null) _schematicUtils = new SchematicUtilities();

        #region reject bad input
        if (pvItem == null) throw new System.ArgumentNullException("pvItem");

        switch (pvItem.ItemType)
        {
          case ItemType.DiagramClass:
          case ItemType.ElementClass:
            _objectClass = pvItem.SchematicObject as ISchematicObjectClass;
            break;
          default:
            throw new System.ArgumentException("A DiagramClass or ElementClass ProjectViewItem is expected.");
        }

        _ignoreEvents = true;
        this.LoadAssociations();
        #endregion
      }
      catch (Exception ex)
      {
        MessageBox.Show(Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message, "EditAssociations.InvokeEdit()", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      finally
      {
        this.EnableButtons();
        this.ResumeLayout();
        this.HasChanged = false;
        _ignoreEvents = false;
      }
    }

    public void ReadSettings()
    {
      this.checkedAtTop_ToolStripButton.Checked = Settings.Default.AssociationsCheckedAtTop;
      this.Sort();
    }
    #endregion

    #region Private Members

    #region loading the control

    private void LoadAssociations()
    {
      // need to unhook sorter here so that it doesn't fire actually populating LV
      associations_ListView.ListViewItemSorter = null;
      associations_ListView.Items.Clear();

      if (_objectClass == null) return;

      associations_ListView.BeginUpdate();

      if (_objectClass is ISchematicDiagramClass)
      {
        ISchematicDiagramClass diagramClass = _objectClass as ISchematicDiagramClass;
        this.LoadAssociations(diagramClass);
      }
      else if (_objectClass is ISchematicElementClass)
      {
        ISchematicElementClass elementClass = _objectClass as ISchematicElementClass;
        this.LoadAssociations(elementClass);
      }

      this.Sort();
      associations_ListView.EndUpdate();
    }

    private void LoadAssociations(ISchematicDiagramClass diagramClass)
    {
      if (diagramClass == null) return;

      ISchematicElementClassContainer sdeClasses = diagramClass.SchematicDataset as ISchematicElementClassContainer;
      if (sdeClasses == null) return;

      IEnumSchematicElementClass iEnumSDE = sdeClasses.SchematicElementClasses;
      if (iEnumSDE == null || iEnumSDE.Count == 0) return;

      iEnumSDE.Reset();
      ISchematicElementClass elementClass = iEnumSDE.Next();
      while (elementClass != null)
      {
        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(elementClass.Name);
        item.Name = elementClass.Name;
        associations_ListView.Items.Add(item);
        ProjectViewItem pvItem = new ProjectViewItem(item, elementClass);
        pvItem.Update();
        item.Checked = this.IsAssociated(elementClass);
        pvItem.Checked = item.Checked;
        elementClass = iEnumSDE.Next();
      }
    }

    private void LoadAssociations(ISchematicElementClass elementClass)
    {
      if (elementClass == null) return;

      ISchematicDiagramClassContainer sdDiagramClasses = elementClass.SchematicDataset as ISchematicDiagramClassContainer;
      if (sdDiagramClasses == null) return;

      IEnumSchematicDiagramClass iEnumDgmClass = sdDiagramClasses.SchematicDiagramClasses;
      if (iEnumDgmClass == null || iEnumDgmClass.Count == 0) return;

      iEnumDgmClass.Reset();
      ISchematicDiagramClass diagramClass = iEnumDgmClass.Next();
      while (diagramClass != null)
      {
        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(diagramClass.Name);
        item.Name = diagramClass.Name;
        associations_ListView.Items.Add(item);
        ProjectViewItem pvItem = new ProjectViewItem(item, diagramClass);
        pvItem.Update();
        item.Checked = this.IsAssociated(diagramClass);
        pvItem.Checked = item.Checked;
        diagramClass = iEnumDgmClass.Next();
      }
    }

    #endregion

    #region sorting

    public void Sort()
    {
      this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      ProjectViewSorter pvSorter = new ProjectViewSorter();
      pvSorter.Sort(this.associations_ListView, Settings.Default.AssociationsCheckedAtTop);
      this.Cursor = System.Windows.Forms.Cursors.Default;
    }
    #endregion

    #region event handlers

    #region checked items at top
    private void checkedAtTop_ToolStripButton_Click(object sender, EventArgs e)
    {
      checkedAtTop_ToolStripButton.Checked = !checkedAtTop_ToolStripButton.Checked;
      Settings.Default.AssociationsCheckedAtTop = checkedAtTop_ToolStripButton.Checked;
      this.Sort();
    }
    #endregion

    private void associations_ListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
      if (_ignoreEvents || e.Item == null) return;

      if (e.Item.Selected)
      {
        this.Cursor = Cursors.WaitCursor;

        // fire an event to update the parent form's status bar
        this.FireOnUpdateStatusDescriptionEvent(new OnUpdateStatusDescriptionEventArgs(e.Item));

        this.Cursor = Cursors.Default;
      }

      // handle showSelectedItem_ToolStripButton
      showSelectedItem_ToolStripButton.Enabled = (associations_ListView.SelectedItems.Count > 0);
    }

    private void associations_ListView_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      if (_ignoreEvents) return;

      if (_isReadOnly) e.NewValue = e.CurrentValue;
    }

    private void associations_ListView_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (_ignoreEvents || e.Item == null) return;

      ProjectViewItem pvItem = (ProjectViewItem)e.Item.Tag;
      pvItem.Checked = e.Item.Checked;

      // handle the associations
      this.ApplyAssociations();
    }

    private void selectAll_ToolStripButton_Click(object sender, EventArgs e)
    {
      // disable selectAll_ToolStripButton and clearAll_ToolStripButton
      this.EnableButtons(true);

      _ignoreEvents = true;
      if (associations_ListView.Items.Count > 0)
      {
        foreach (ListViewItem item in associations_ListView.Items)
        {
          if (item != null)
          {
            item.Checked = true;
            ((ProjectViewItem)item.Tag).Checked = true;
          }
        }
      }
      _ignoreEvents = false;

      bool reloadAllDiagramClasses = (_objectClass is ISchematicElementClass);
      this.ApplyAssociations(reloadAllDiagramClasses);
    }

    private void clearAll_ToolStripButton_Click(object sender, EventArgs e)
    {
      // disable selectAll_ToolStripButton and clearAll_ToolStripButtonx
      this.EnableButtons(true);

      _ignoreEvents = true;
      if (associations_ListView.Items.Count > 0)
      {
        foreach (ListViewItem item in associations_ListView.Items)
        {
          if (item != null)
          {
            item.Checked = false;
            ((ProjectViewItem)item.Tag).Checked = false;
          }
        }
      }
      _ignoreEvents = false;

      this.ApplyAssociations();
    }

    private void showSelectedItem_ToolStripButton_Click(object sender, EventArgs e)
    {
      ListViewItem item = associations_ListView.SelectedItems[0];
      if (item == null) return;
            
      this.FireOnShowSelectedItemEvent(new OnShowSelectedItemEventArgs(item.Name));
    }
    #endregion

    /// <summary>
    /// Adds or removes the associations and fires an event to requery/show the newly associated objects.
    /// </summary>
    private void ApplyAssociations()
    {
      this.ApplyAssociations(false);
    }
    
    /// <summary>
    /// Adds or removes the associations and fires an event to requery/show the newly associated objects.
    /// </summary>
    private void ApplyAssociations(bool reloadAllDiagramClasses)
    {
      if (_objectClass == null) return;

      this.Cursor = Cursors.WaitCursor;

      // affected objects, if any, will be appended to this list
      bool changedDatasetContent = false;
      IList<ISchematicDiagramClass> diagramClasses = new List<ISchematicDiagramClass>();

      // do we have anything to do?
      if (associations_ListView.Items.Count > 0)
      {
        associations_ListView.SuspendLayout();

        // we might be setting up for a requery
        if (_objectClass is ISchematicDiagramClass)
        {
          #region Loop thru items in display order and toggle associations based on the items' Checked state
          ISchematicDiagramClass diagramClass = _objectClass as ISchematicDiagramClass; // to be the container
          foreach (ListViewItem item in associations_ListView.Items)
          {
            if (item != null)
            {
              // need these to pick on selective requery and dirty dataset
              bool toggledAssociations = false;

              ProjectViewItem pvItem = (ProjectViewItem)item.Tag;
              ISchematicElementClass elementClass = pvItem.SchematicObject as ISchematicElementClass; // to be the contained
              if (pvItem.Checked && !this.IsAssociated(elementClass))
              {
                diagramClass.AssociateSchematicElementClass(elementClass);
                toggledAssociations = true;
              }
              else if (!pvItem.Checked && this.IsAssociated(elementClass))
              {
                diagramClass.DissociateSchematicElementClass(elementClass);
                toggledAssociations = true;
              }
              if (toggledAssociations)
              {
                #region mark the element class as queried
                _schematicUtils.IsQueried((ISchematicObjectClass)elementClass, true);
                #endregion

                diagramClasses.Add(diagramClass);
                pvItem.Update();
                changedDatasetContent = true;
              }
            }
          }
          #endregion
        }
        else if (_objectClass is ISchematicElementClass)
        {
          #region Loop thru items in display order and toggle associations based on the items' Checked state
          ISchematicElementClass elementClass = _objectClass as ISchematicElementClass; // to be the contained
          foreach (ListViewItem item in associations_ListView.Items)
          {
            if (item != null)
            {
              // need these to pick on selective requery and dirty dataset
              bool toggledAssociations = false;

              ProjectViewItem pvItem = item.Tag as ProjectViewItem;
              ISchematicDiagramClass diagramClass = pvItem.SchematicObject as ISchematicDiagramClass; // to be the container
              if (pvItem.Checked && !this.IsAssociated(diagramClass))
              {
                diagramClass.AssociateSchematicElementClass(elementClass);
                toggledAssociations = true;
              }
              else if (!pvItem.Checked && this.IsAssociated(diagramClass))
              {
                diagramClass.DissociateSchematicElementClass(elementClass);
                toggledAssociations = true;
              }
              if (toggledAssociations)
              {
                #region mark the element class as queried
                _schematicUtils.IsQueried((ISchematicObjectClass)elementClass, true);
                #endregion

                diagramClasses.Add(diagramClass);
                pvItem.Update();
                changedDatasetContent = true;
              }
            }
          }
          #endregion
        }
        associations_ListView.ResumeLayout();
      }

      // we either modified the associations only or we actually changed
      // the dataset's content requiring a requery if connected
      if (changedDatasetContent)
        this.FireOnAssociationsChangedEvent(new OnAssociationsChangedEventArgs(reloadAllDiagramClasses, diagramClasses));

      this.Cursor = Cursors.Default;
      this.EnableButtons();
    }

    /// <summary>
    /// Disables the selectAll_ToolStripButton and clearAll_ToolStripButton 
    /// when component is in a ReadOnly state
    /// </summary>
    /// <seealso cref="EnableButtons(bool)"/>
    private void EnableButtons()
    {
      this.EnableButtons(false);
    }

    /// <summary>
    /// Disables the selectAll_ToolStripButton and clearAll_ToolStripButton 
    /// when component is in a ReadOnly state
    /// </summary>
    /// <param name="disableSelectAndClearAll">Whether or not selectAll_ToolStripButton and clearAll_ToolStripButtonx should be disabled</param>
    private void EnableButtons(bool disableSelectAndClearAll)
    {
      // sorting is always OK
      checkedAtTop_ToolStripButton.Enabled = true;

      // see if we should enable showSelectedItem_ToolStripButton
      showSelectedItem_ToolStripButton.Enabled = (associations_ListView.SelectedItems.Count > 0);

      if (_isReadOnly | disableSelectAndClearAll ||
        associations_ListView.Items.Count == 0 ||
        _objectClass == null)
      {
        // in readonly state, rarely will we be in this situation, but
        // it is possible that the user is trying to select them
        // while a requery is running so disable select buttons
        selectAll_ToolStripButton.Enabled = false;
        clearAll_ToolStripButton.Enabled = false;
        return;
      }

      // determine if we should check aLL, un-CHECK alL, or both
      bool needsIntialCheck = false;
      bool needsIntialUnCheck = false;

      // look at all items and set select and clear buttons appropriately
      if (associations_ListView.Items.Count > 0)
      {
        if (_objectClass is ISchematicDiagramClass)
        {
          foreach (ListViewItem item in associations_ListView.Items)
          {
            if (item != null)
            {
              ProjectViewItem pvItem = (ProjectViewItem)item.Tag;
              if (!needsIntialCheck)
                needsIntialCheck = !pvItem.Checked;
              if (!needsIntialUnCheck)
                needsIntialUnCheck = pvItem.Checked;
              if (needsIntialCheck && needsIntialUnCheck)
                break;
            }
          }
        }
        else if (_objectClass is ISchematicElementClass)
        {
          foreach (ListViewItem item in associations_ListView.Items)
          {
            if (item != null)
            {
              ProjectViewItem pvItem = (ProjectViewItem)item.Tag;
              if (!needsIntialCheck)
                needsIntialCheck = !pvItem.Checked;
              if (!needsIntialUnCheck)
                needsIntialUnCheck = pvItem.Checked;
              if (needsIntialCheck && needsIntialUnCheck)
                break;
            }
          }
        }
      }
      selectAll_ToolStripButton.Enabled = needsIntialCheck;
      clearAll_ToolStripButton.Enabled = needsIntialUnCheck;
    }

    private bool IsAssociated(ISchematicDiagramClass diagramClass)
    {
      if (diagramClass == null || _objectClass == null || !(_objectClass is ISchematicElementClass))
        return false;

      ISchematicElementClass elementClass = _objectClass as ISchematicElementClass;
      foreach (ISchematicElementClass associatedElementClass in _schematicUtils.GetSchematicElementClasses(diagramClass.AssociatedSchematicElementClasses))
      {
        if (associatedElementClass.Equals(elementClass))
        {
          return true;
        }
      }

      return false;
    }

    private bool IsAssociated(ISchematicElementClass elementClass)
    {
      if (elementClass == null || _objectClass == null || !(_objectClass is ISchematicDiagramClass))
        return false;

      ISchematicDiagramClass diagramClass = _objectClass as ISchematicDiagramClass;
      foreach (ISchematicDiagramClass associatedDiagramClass in _schematicUtils.GetSchematicDiagramClasses(elementClass.AssociatedSchematicDiagramClasses))
      {
        if (associatedDiagramClass.Equals(diagramClass))
        {
          return true;
        }
      }
      return false;
    }
    #endregion

    #region Event OnAssociationsChanged

    /// <summary>
    /// Custom event to raise when the dataset's content has changed to request a requery of the active diagram.
    /// </summary>
    public event EventHandler<OnAssociationsChangedEventArgs> OnAssociationsChanged;

    /// <summary>
    /// FireOnAssociationsChangedEvent is the method that actually raises the OnAssociationsChangedEvent event.
    /// </summary>
    /// <param name="e">Passes along the required reloadAllDiagramClasses and diagramClasses as OnAssociationsChangedEventArgs</param>
    protected virtual void FireOnAssociationsChangedEvent(OnAssociationsChangedEventArgs e)
    {
      this.HasChanged = true;
      if (_objectClass != null && _objectClass.SchematicDataset != null)
        _objectClass.SchematicDataset.HasChanged = true;

      EventHandler<OnAssociationsChangedEventArgs> handler = this.OnAssociationsChanged;
      if (handler != null)
        handler(this, e);
    }

    /// <summary>
    /// Gets or sets whether the associations have been changed since the control was populated.
    /// </summary>
    public bool HasChanged { get; set; }
    #endregion

    #region Public Custom Event Classes
    // class to hold custom event args
    /// <summary>
    /// Event arguments once the associations have changed
    /// </summary>
    public class OnAssociationsChangedEventArgs : System.EventArgs // an EventArgs-derived class
    {
      private bool _reloadAllDiagramClasses;
      private IList<ISchematicDiagramClass> _diagramClasses;

      /// <overloads>Standard constructor</overloads>
      /// <summary>
      /// Standard constructor
      /// </summary>
      /// <param name="reloadAllDiagramClasses">whether all the diagram classes should be reloaded</param>
      /// <param name="diagramClasses">the affected diagram classes</param>
      /// <seealso cref="EditAssociations">EditAssociations</seealso>
      public OnAssociationsChangedEventArgs(bool reloadAllDiagramClasses, IList<ISchematicDiagramClass> diagramClasses)
      {
        _reloadAllDiagramClasses = reloadAllDiagramClasses;
        _diagramClasses = diagramClasses;
      }

      /// <summary>
      /// Standard destructor
      /// </summary>
      ~OnAssociationsChangedEventArgs()
      {
        _diagramClasses = null;
      }

      /// <summary>
      /// The diagram classes affected by the changed members.
      /// </summary>
      public IList<ISchematicDiagramClass> DiagramClasses
      {
        get { return _diagramClasses; }
      }

      /// <summary>
      /// Whether to apply the action to all the diagram classes or just the active selection.
      /// </summary>
      public bool ReloadAllDiagramClasses
      {
        get { return _reloadAllDiagramClasses; }
      }
    }
    #endregion

    #region Event OnShowSelectedItem

    /// <summary>
    /// Custom event to raise to show the selected item.
    /// </summary>
    public event EventHandler<OnShowSelectedItemEventArgs> OnShowSelectedItem;

    /// <summary>
    /// FireOnShowSelectedItemEvent is the method that actually raises the OnShowSelectedItemEvent event.
    /// </summary>
    /// <param name="e">Passes along the required selectedItemName as OnShowSelectedItemEventArgs</param>
    protected virtual void FireOnShowSelectedItemEvent(OnShowSelectedItemEventArgs e)
    {
      EventHandler<OnShowSelectedItemEventArgs> handler = this.OnShowSelectedItem;
      if (handler != null)
        handler(this, e);
    }
    #endregion

    #region Public Custom Event Classes
    // class to hold custom event args
    /// <summary>
    /// Event arguments to show the selected item
    /// </summary>
    public class OnShowSelectedItemEventArgs : System.EventArgs // an EventArgs-derived class
    {
      private string _selectedItemName;

      /// <overloads>Standard constructor</overloads>
      /// <summary>
      /// Standard constructor
      /// </summary>
      /// <param name="selectedItemName">the selected item's name</param>
      /// <seealso cref="EditAssociations">EditAssociations</seealso>
      public OnShowSelectedItemEventArgs(string selectedItemName)
      {
        _selectedItemName = selectedItemName;
      }

      /// <summary>
      /// The name of the selected item.
      /// </summary>
      public string SelectedItemName
      {
        get { return _selectedItemName; }
      }
    }
    #endregion

    #region Event OnUpdateStatusDescription

    /// <summary>
    /// Custom event to raise to update a Form's status bar.
    /// </summary>
    public event EventHandler<OnUpdateStatusDescriptionEventArgs> OnUpdateStatusDescription;

    /// <summary>
    /// FireOnUpdateStatusDescriptionEvent is the method that actually raises the OnUpdateStatusDescriptionEvent event.
    /// </summary>
    /// <param name="e">Passes along the selected item as OnUpdateStatusDescriptionEventArgs</param>
    protected virtual void FireOnUpdateStatusDescriptionEvent(OnUpdateStatusDescriptionEventArgs e)
    {
      EventHandler<OnUpdateStatusDescriptionEventArgs> handler = this.OnUpdateStatusDescription;
      if (handler != null)
        handler(this, e);
    }
    #endregion

    #region Public Custom Event Classes
    // class to hold custom event args
    /// <summary>
    /// Event arguments to update a Form's status bar.
    /// </summary>
    public class OnUpdateStatusDescriptionEventArgs : System.EventArgs // an EventArgs-derived class
    {
      private ListViewItem _item;

      /// <overloads>Standard constructor</overloads>
      /// <summary>
      /// Standard constructor
      /// </summary>
      /// <param name="item">a ListViewItem containing a selected element to update the status bar</param>
      /// <seealso cref="EditAssociations">EditAssociations</seealso>
      public OnUpdateStatusDescriptionEventArgs(ListViewItem item)
      {
        _item = item;
      }

      /// <summary>
      /// Standard destructor
      /// </summary>
      ~OnUpdateStatusDescriptionEventArgs()
      {
        _item = null;
      }

      /// <summary>
      /// The ListViewItem used to update a Form's status bar.
      /// </summary>
      public ListViewItem Item
      {
        get { return _item; }
      }
    }
    #endregion

    /// <summary>
    /// Standard release of resources when generated code is aggregate.
    /// </summary>
    /// <param name="disposing">true if resources should be disposed</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        _objectClass = null;
        _resUtils = null;
        _schematicUtils = null;
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
  #endregion
}
