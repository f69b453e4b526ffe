/*
 * Lists the diagrams of one schematic data source and, when that source is versioned, lets the
 * user move checked diagrams to another data source on the same server and instance. The
 * constructor records whether the source is versioned and, if so, its server and instance. Load
 * fills one row per diagram, sorts the rows by name and lists matching sources in the combo box.
 * Replacement controls are only switched on when at least one such source is found. Pressing OK
 * calls ReplaceDataSource on each checked diagram, and ListViewItemComparer sorts rows by the text
 * of one column.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SchematicUI;
using ESRI.ArcGIS.SystemUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

namespace SchematicDatasetEditor.Dialogs
{
	public class RelatedDiagramsDialog : Form
	{
		private string _dataSourceName;
		/// <summary>
		/// Load calls Reset before walking this enumeration, so it is read from the first diagram
		/// each time.
		/// </summary>
		private IEnumSchematicDiagram _diagrams;
		private ISchematicDataSourceContainer _dataSourceContainer;
		/// <summary>
		/// Set only by InitializeClass. When false, Load skips filling the combo box, so no
		/// replacement is offered.
		/// </summary>
		private bool _isDataSourceVersioned;

		/// <summary>
		/// Compared against each candidate source by CompareServerAndInstance. Stays null unless
		/// the versioned flag is set.
		/// </summary>
		private string _server;
		private string _instance;

		#region "Window Form Designer generated code"

		private System.ComponentModel.IContainer components;
		internal Button acceptButton;
		private ListView diagramListView;
		private Label labelDataSourceName;
		private Label dataSourceName;
		private ColumnHeader DiagramName;
		private ImageList smallImageList;
		private ComboBox comboBox_DataSources;
		private CheckBox checkBox_ChangeDataSource;
		private ColumnHeader Template;
		private ColumnHeader Creator;
		private ColumnHeader CreationDate;
		private ColumnHeader LastUpdateDate;
		private ColumnHeader LastUpdateBy;
		private ColumnHeader LastModification;
		private ColumnHeader ModifiedBy;
		private Button btn_SelectAll;
		private Button btn_UnselectAll;
		internal Button button_Cancel;
		private TableLayoutPanel container_TableLayoutPanel;
		private TableLayoutPanel dataSource_TableLayoutPanel;

		#endregion
		
		public RelatedDiagramsDialog(ISchematicDataset schDataset, string dataSourceName, IEnumSchematicDiagram diagrams)
		{
			InitializeClass(schDataset, dataSourceName, diagrams);
		}
		
		#region Dialog navigation
		/// <summary>
		/// Stops early if the dataset is not a data source container. Exceptions in either probe
		/// are swallowed, so the flag stays false and the dialog becomes a read-only list.
		/// </summary>
		private void InitializeClass(ISchematicDataset schDataset, string dataSourceName, IEnumSchematicDiagram diagrams)
		{
			InitializeComponent();

			ResourceUtilities ru = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(RelatedDiagramsDialog)));
			ru.SetRightToLeftProperties(this);

			_dataSourceContainer = schDataset as ISchematicDataSourceContainer;
			// A null name becomes empty so the container lookup and the CompareTo calls in Load
			// always receive a string.
			_dataSourceName = (dataSourceName == null ? string.Empty : dataSourceName);
			_diagrams = diagrams;

			if (_dataSourceContainer == null)
				return;

			// get actual dataset version
			ISchematicDataSource dataSource = _dataSourceContainer.GetSchematicDataSource(_dataSourceName);

			// Get datasource version info (default or custom, etc)
			try
			{
				// The simple case, sde workspace
				IWorkspace wTemp = dataSource.Object as IWorkspace;
				if (wTemp != null)
				{
					// A workspace that is not versioned ends setup here, so the connection probe
					// below is not tried.
					if (!(wTemp is IVersionedWorkspace))
						return;

					IPropertySet ps = wTemp.ConnectionProperties;

					if (ps != null)
					{
						// A missing property gives null, and ToString then throws. The catch
						// swallows that and the code falls through to the second probe.
						_server = ps.GetProperty("SERVER").ToString();
						_instance = ps.GetProperty("INSTANCE").ToString();
						_isDataSourceVersioned = true;
						return;
					}
				}
			}
			catch
			{
			}

			try
			{
				// The simple case, gdb datasource
				ISchematicGDBConnection sgdbc = dataSource.SchematicConnection as ISchematicGDBConnection;
				if (sgdbc != null)
				{
					IWorkspaceName wsn = sgdbc.WorkspaceName;
					if (wsn == null)
						return;

					IPropertySet ps = wsn.ConnectionProperties;
					if (ps == null)
						return;

					// The source counts as versioned if any one of these three connection
					// properties is present.
					if (ps.GetProperty("VERSION") != null || ps.GetProperty("HISTORICAL_TIMESTAMP") != null || ps.GetProperty("HISTORICAL_NAME") != null)
					{
						_server = ps.GetProperty("SERVER").ToString();
						_instance = ps.GetProperty("INSTANCE").ToString();
						_isDataSourceVersioned = true;
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		private void RelatedDiagramsDialog_Load(object sender, EventArgs e)
		{
			if (_dataSourceName != null)
				dataSourceName.Text = _dataSourceName;

			if (_diagrams == null)
				return;

			// Query for all the diagrams based on this datasource
			_diagrams.Reset();
			ISchematicDiagram schDiagram = _diagrams.Next();
			while (schDiagram != null)
			{
				// The image key matches the name given to the image list entry in
				// InitializeComponent. Tag keeps the diagram so acceptButton_Click can reach it.
				ListViewItem item = diagramListView.Items.Add(schDiagram.Name, "SchematicDiagram");
				item.Tag = schDiagram;

				// Need template name
				IObjectClass ocTemplate = schDiagram.SchematicDiagramClass as IObjectClass;
				// Sub-items are added in the same order as the column headers: template, creation
				// date, creator, update date, updater, modification date, modifier. The comparer
				// indexes them by that position.
				if (ocTemplate != null)
					item.SubItems.Add(ocTemplate.AliasName);
				else
					item.SubItems.Add(string.Empty);

				// A zero OLE Automation value is treated as no date and shown blank. Other dates
				// are shown in local time in the short "g" format.
				if (schDiagram.CreationDate.ToOADate() == 0)
					item.SubItems.Add(string.Empty);
				else
					item.SubItems.Add(schDiagram.CreationDate.ToLocalTime().ToString("g"));

				item.SubItems.Add(schDiagram.Creator);

				if (schDiagram.LastUpdateDate.ToOADate() == 0)
					item.SubItems.Add(string.Empty);
				else
					item.SubItems.Add(schDiagram.LastUpdateDate.ToLocalTime().ToString("g"));

				item.SubItems.Add(schDiagram.UpdatedBy);

				if (schDiagram.LastModificationDate.ToOADate() == 0)
					item.SubItems.Add(string.Empty);
				else
					item.SubItems.Add(schDiagram.LastModificationDate.ToLocalTime().ToString("g"));

				item.SubItems.Add(schDiagram.ModifiedBy);
				schDiagram = _diagrams.Next();
			}

			// Starts with rows sorted by diagram name, column 0.
			diagramListView.ListViewItemSorter = new ListViewItemComparer(0);
			diagramListView.Sort();

			diagramListView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);

			// Are there other possible datasources to be used?
			if (_dataSourceContainer == null || !_isDataSourceVersioned)
				return;

			IEnumSchematicDataSource dataSources = _dataSourceContainer.SchematicDataSources;
			dataSources.Reset();

			ISchematicDataSource dataSource = dataSources.Next();
			while (dataSource != null)
			{
				// Skips the current source by name, as well as sources whose ID is zero or
				// negative.
				if (_dataSourceName != null && dataSource.ID > 0 && _dataSourceName.CompareTo(dataSource.Name) != 0)
				{
					if (CompareServerAndInstance(dataSource))
						comboBox_DataSources.Items.Add(dataSource.Name);
				}
				dataSource = dataSources.Next();
			}

			// Checkboxes, select buttons and the change checkbox are only turned on here, when a
			// candidate exists.
			if (comboBox_DataSources.Items.Count > 0)
			{
				// Enable replacing
				diagramListView.CheckBoxes = true;
				diagramListView.MultiSelect = false;
				btn_SelectAll.Visible = true;
				btn_UnselectAll.Visible = true;
				checkBox_ChangeDataSource.Enabled = true;
			}
		}

		private void acceptButton_Click(object sender, EventArgs e)
		{
			// Set first so the dialog closes as OK even when nothing is replaced or an error is
			// reported.
			this.DialogResult = DialogResult.OK;

			if (_diagrams == null || _dataSourceContainer == null)
				return;

			// Replacement needs both the checkbox ticked and a source name in the combo box.
			if (!checkBox_ChangeDataSource.Checked)
				return;

			string newName = comboBox_DataSources.Text;
			if (string.IsNullOrEmpty(newName))
				return;

			// Show progressor
			IProgressDialog pDialog = null;
			try
			{
				// One cancel tracker with a progress dialog is shared by every ReplaceDataSource
				// call in the loop.
				ITrackCancel trackCancel = new CancelTrackerClass();
				if (trackCancel != null)
				{
					IProgressDialogFactory progressDialogFactory = new ProgressDialogFactoryClass();
					trackCancel.Progressor = progressDialogFactory.Create(trackCancel, 0);
					pDialog = trackCancel.Progressor as IProgressDialog;
				}
				foreach (ListViewItem item in diagramListView.Items)
				{
					if (!item.Checked)
						continue;

					ISchematicDiagram schDgm = item.Tag as ISchematicDiagram;

					// This will update the selected diagrams datasource table to point to the newly selected one
					ISchematicDataSourceManager sdm = schDgm as ISchematicDataSourceManager;
					sdm.ReplaceDataSource(_dataSourceName, newName, trackCancel);
				}
				pDialog = trackCancel.Progressor as IProgressDialog;
			}
			catch (Exception ex)
			{
				if (pDialog != null) pDialog.HideDialog();
				// The VerboseErrorMessages setting chooses between the full exception text and the
				// message alone.
				MessageBox.Show(SchematicDatasetEditor.Properties.Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message,
					SchematicDatasetEditor.Properties.Resources.error_ReplacingDataSource_Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			finally
			{
				if (pDialog != null) pDialog.HideDialog();
			}
		}

		/// <summary>
		/// Returns true only when the candidate is a versioned workspace whose server and instance
		/// equal the stored ones. The comparison is culture-sensitive. Any exception, such as a
		/// non-workspace object or a missing property, gives false.
		/// </summary>
		private bool CompareServerAndInstance(ISchematicDataSource dataSource)
		{
			try
			{
				// The simple case, sde workspace
				IWorkspace wTemp = dataSource.Object as IWorkspace;
				if ((wTemp as IVersionedWorkspace) == null)
					return false;

				IPropertySet ps = wTemp.ConnectionProperties;

				string server =  ps.GetProperty("SERVER").ToString();
				string instance = ps.GetProperty("INSTANCE").ToString();

				return (_server.CompareTo(server) == 0 && _instance.CompareTo(instance)==0);
			}
			catch
			{
				return false;
			}
		}

		private void checkBox_ChangeDataSource_CheckedChanged(object sender, EventArgs e)
		{
			// The combo box is only usable while the change checkbox is ticked.
			comboBox_DataSources.Enabled = checkBox_ChangeDataSource.Checked;
		}

		private void btn_SelectAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in diagramListView.Items)
				item.Checked = true;
		}

		private void btn_UnselectAll_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in diagramListView.Items)
				item.Checked = false;
		}

		/// <summary>
		/// Each click installs a new comparer for the clicked column. Sorting is always ascending,
		/// with no toggle on repeated clicks.
		/// </summary>
		private void diagramListView_ColumnClick(object o, ColumnClickEventArgs e)
		{
			// Set the ListViewItemSorter property to a new ListViewItemComparer 
			// object.
			diagramListView.ListViewItemSorter = new ListViewItemComparer(e.Column);
			// Call the sort method to manually sort.
			diagramListView.Sort();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelatedDiagramsDialog));
			this.acceptButton = new System.Windows.Forms.Button();
			this.diagramListView = new System.Windows.Forms.ListView();
			this.DiagramName = new System.Windows.Forms.ColumnHeader();
			this.Template = new System.Windows.Forms.ColumnHeader();
			this.CreationDate = new System.Windows.Forms.ColumnHeader();
			this.Creator = new System.Windows.Forms.ColumnHeader();
			this.LastUpdateDate = new System.Windows.Forms.ColumnHeader();
			this.LastUpdateBy = new System.Windows.Forms.ColumnHeader();
			this.LastModification = new System.Windows.Forms.ColumnHeader();
			this.ModifiedBy = new System.Windows.Forms.ColumnHeader();
			this.smallImageList = new System.Windows.Forms.ImageList(this.components);
			this.labelDataSourceName = new System.Windows.Forms.Label();
			this.dataSourceName = new System.Windows.Forms.Label();
			this.comboBox_DataSources = new System.Windows.Forms.ComboBox();
			this.checkBox_ChangeDataSource = new System.Windows.Forms.CheckBox();
			this.btn_SelectAll = new System.Windows.Forms.Button();
			this.btn_UnselectAll = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.container_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.dataSource_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.container_TableLayoutPanel.SuspendLayout();
			this.dataSource_TableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// acceptButton
			// 
			resources.ApplyResources(this.acceptButton, "acceptButton");
			this.acceptButton.Name = "acceptButton";
			this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
			// 
			// diagramListView
			// 
			this.diagramListView.AllowColumnReorder = true;
			this.diagramListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.DiagramName,
            this.Template,
            this.CreationDate,
            this.Creator,
            this.LastUpdateDate,
            this.LastUpdateBy,
            this.LastModification,
            this.ModifiedBy});
			this.container_TableLayoutPanel.SetColumnSpan(this.diagramListView, 3);
			resources.ApplyResources(this.diagramListView, "diagramListView");
			this.diagramListView.FullRowSelect = true;
			this.diagramListView.GridLines = true;
			this.diagramListView.MultiSelect = false;
			this.diagramListView.Name = "diagramListView";
			this.diagramListView.ShowGroups = false;
			this.diagramListView.SmallImageList = this.smallImageList;
			this.diagramListView.UseCompatibleStateImageBehavior = false;
			this.diagramListView.View = System.Windows.Forms.View.Details;
			this.diagramListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.diagramListView_ColumnClick);
			// 
			// DiagramName
			// 
			resources.ApplyResources(this.DiagramName, "DiagramName");
			// 
			// Template
			// 
			resources.ApplyResources(this.Template, "Template");
			// 
			// CreationDate
			// 
			resources.ApplyResources(this.CreationDate, "CreationDate");
			// 
			// Creator
			// 
			resources.ApplyResources(this.Creator, "Creator");
			// 
			// LastUpdateDate
			// 
			resources.ApplyResources(this.LastUpdateDate, "LastUpdateDate");
			// 
			// LastUpdateBy
			// 
			resources.ApplyResources(this.LastUpdateBy, "LastUpdateBy");
			// 
			// LastModification
			// 
			resources.ApplyResources(this.LastModification, "LastModification");
			// 
			// ModifiedBy
			// 
			resources.ApplyResources(this.ModifiedBy, "ModifiedBy");
			// 
			// smallImageList
			// 
			this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
			this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.smallImageList.Images.SetKeyName(0, "SchematicDiagram");
			// 
			// labelDataSourceName
			// 
			resources.ApplyResources(this.labelDataSourceName, "labelDataSourceName");
			this.labelDataSourceName.Name = "labelDataSourceName";
			// 
			// dataSourceName
			// 
			resources.ApplyResources(this.dataSourceName, "dataSourceName");
			this.dataSourceName.Name = "dataSourceName";
			// 
			// comboBox_DataSources
			// 
			this.container_TableLayoutPanel.SetColumnSpan(this.comboBox_DataSources, 3);
			resources.ApplyResources(this.comboBox_DataSources, "comboBox_DataSources");
			this.comboBox_DataSources.FormattingEnabled = true;
			this.comboBox_DataSources.Name = "comboBox_DataSources";
			// 
			// checkBox_ChangeDataSource
			// 
			resources.ApplyResources(this.checkBox_ChangeDataSource, "checkBox_ChangeDataSource");
			this.container_TableLayoutPanel.SetColumnSpan(this.checkBox_ChangeDataSource, 3);
			this.checkBox_ChangeDataSource.Name = "checkBox_ChangeDataSource";
			this.checkBox_ChangeDataSource.UseVisualStyleBackColor = true;
			this.checkBox_ChangeDataSource.CheckedChanged += new System.EventHandler(this.checkBox_ChangeDataSource_CheckedChanged);
			// 
			// btn_SelectAll
			// 
			resources.ApplyResources(this.btn_SelectAll, "btn_SelectAll");
			this.btn_SelectAll.Name = "btn_SelectAll";
			this.btn_SelectAll.UseVisualStyleBackColor = true;
			this.btn_SelectAll.Click += new System.EventHandler(this.btn_SelectAll_Click);
			// 
			// btn_UnselectAll
			// 
			resources.ApplyResources(this.btn_UnselectAll, "btn_UnselectAll");
			this.btn_UnselectAll.Name = "btn_UnselectAll";
			this.btn_UnselectAll.UseVisualStyleBackColor = true;
			this.btn_UnselectAll.Click += new System.EventHandler(this.btn_UnselectAll_Click);
			// 
			// button_Cancel
			// 
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Name = "button_Cancel";
			// 
			// container_TableLayoutPanel
			// 
			resources.ApplyResources(this.container_TableLayoutPanel, "container_TableLayoutPanel");
			this.container_TableLayoutPanel.Controls.Add(this.button_Cancel, 2, 5);
			this.container_TableLayoutPanel.Controls.Add(this.comboBox_DataSources, 0, 4);
			this.container_TableLayoutPanel.Controls.Add(this.checkBox_ChangeDataSource, 0, 3);
			this.container_TableLayoutPanel.Controls.Add(this.btn_UnselectAll, 1, 2);
			this.container_TableLayoutPanel.Controls.Add(this.btn_SelectAll, 0, 2);
			this.container_TableLayoutPanel.Controls.Add(this.diagramListView, 0, 1);
			this.container_TableLayoutPanel.Controls.Add(this.dataSource_TableLayoutPanel, 0, 0);
			this.container_TableLayoutPanel.Controls.Add(this.acceptButton, 1, 5);
			this.container_TableLayoutPanel.Name = "container_TableLayoutPanel";
			// 
			// dataSource_TableLayoutPanel
			// 
			resources.ApplyResources(this.dataSource_TableLayoutPanel, "dataSource_TableLayoutPanel");
			this.container_TableLayoutPanel.SetColumnSpan(this.dataSource_TableLayoutPanel, 3);
			this.dataSource_TableLayoutPanel.Controls.Add(this.labelDataSourceName, 0, 0);
			this.dataSource_TableLayoutPanel.Controls.Add(this.dataSourceName, 1, 0);
			this.dataSource_TableLayoutPanel.Name = "dataSource_TableLayoutPanel";
			// 
			// RelatedDiagramsDialog
			// 
			this.AcceptButton = this.acceptButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_Cancel;
			this.Controls.Add(this.container_TableLayoutPanel);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RelatedDiagramsDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.RelatedDiagramsDialog_Load);
			this.container_TableLayoutPanel.ResumeLayout(false);
			this.container_TableLayoutPanel.PerformLayout();
			this.dataSource_TableLayoutPanel.ResumeLayout(false);
			this.dataSource_TableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}
	}

	#region ListView Column Sorter Class
	// Implements the manual sorting of items by columns.
	internal class ListViewItemComparer : System.Collections.IComparer
	{
		/// <summary>
		/// Index into SubItems, where index 0 is the item's own text, the diagram name.
		/// </summary>
		private int _col;
		public ListViewItemComparer()
		{
			_col = 0;
		}
		public ListViewItemComparer(int column)
		{
			_col = column;
		}
		/// <summary>
		/// Anything that is not a ListViewItem compares as equal. Dates are compared as formatted
		/// text, so order follows string order rather than time. Every row built in Load has all
		/// eight sub-items, so any column index is in range.
		/// </summary>
		public int Compare(object obj1, object obj2)
		{
			ListViewItem item1 = obj1 as ListViewItem;
			ListViewItem item2 = obj2 as ListViewItem;
			if (item1 == null || item2 == null)
				return 0;

			return string.Compare(item1.SubItems[_col].Text, item2.SubItems[_col].Text);
		}
	}
	#endregion
}
