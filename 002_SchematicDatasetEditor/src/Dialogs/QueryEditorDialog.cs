/*
 * Lets the user edit the query behind a schematic object class, or behind a query attribute, and
 * writes the result back only when Accept is clicked. The constructor decides which of the two
 * targets is edited. Load restores the layout, then fills the parameter grid, data sources, query
 * text and preview in that order. Choosing a data source lists its tables. Selecting a table
 * previews it, and Show Results runs the typed query with the grid's test values. That preview
 * then refills the identifier lists, or the value-field combo in attribute mode. Both grids page
 * through RecordsetAdapter instances of _recordsPerPage rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Localization;
using ESRI.ArcGIS.Schematic;
using ESRI.ArcGIS.SchematicUI;
using ESRI.ArcGIS.SystemUI;
using SchematicDatasetEditor.CustomControls;
using SchematicDatasetEditor.Properties;
using field_type = ESRI.ArcGIS.Geodatabase.esriFieldType;
using system_color = System.Drawing.Color;
using geometry_dimension = ESRI.ArcGIS.Geometry.esriGeometryDimension;
using geometry_type = ESRI.ArcGIS.Geometry.esriGeometryType;

namespace SchematicDatasetEditor.Dialogs
{
	/// <summary>
	/// Dialog through which a user can edit the properties of a schematic object class or 
	/// schematic attribute query.
	/// </summary>
	public partial class QueryEditorDialog : Form
	{
		#region member variables

		/// <summary>
		/// Page size for both preview grids. Load treats zero as "no paging": it hides the up and
		/// down buttons and drops the extra layout column.
		/// </summary>
		private readonly int _recordsPerPage = 50;
		private ISchematicDataset _schematicDataset;
		/// <summary>
		/// In attribute mode this is the class that owns the attribute. It is still used for
		/// geometry images and, through the helpers, for predefined names.
		/// </summary>
		private ISchematicObjectClass _objectClass;
		private ISchematicAttributeQuery _queryAttribute;
		/// <summary>
		/// Data source picked in the combo. It is null while the None item is selected, and every
		/// recordset helper returns null in that case.
		/// </summary>
		private ISchematicDataSource _dataSource;
		private SchematicUtilities _schematicUtils;
		private ResourceUtilities _resUtils;
		/// <summary>
		/// Adapter behind the table preview grid. It is rebuilt each time the table selection
		/// changes and is null when no table is selected.
		/// </summary>
		private RecordsetAdapter _adapterTables;
		/// <summary>
		/// Adapter behind the query results grid. It is rebuilt by Show Results and is null when
		/// the query fails or is empty.
		/// </summary>
		private RecordsetAdapter _adapterResults;
		private System.Globalization.NumberFormatInfo _numberFormatNoDecimals;
		/// <summary>
		/// Current page indexes. Each holds whatever value the adapter's Fill returned, so it
		/// reflects the page actually loaded rather than the page requested.
		/// </summary>
		private int _pageIndexTables;
		private int _pageIndexResults;
		/// <summary>
		/// True when a query attribute is edited and false for an object or element class. It
		/// switches the source of parameters, the identifier UI, and the target written by Accept.
		/// </summary>
		private bool _editingAttribute;
		/// <summary>
		/// Number of '?' markers seen at the last text change. It starts at 0, so the first query
		/// text that contains a marker rebuilds the parameter grid.
		/// </summary>
		private int _lastParamCount;
		#endregion

		#region constructor/destructor

		public QueryEditorDialog(ISchematicDataset schematicDataset, ProjectViewItem queryPvItem)
		{
			InitializeComponent();
			_resUtils = new ResourceUtilities(new System.ComponentModel.ComponentResourceManager(typeof(QueryEditorDialog)));
			_resUtils.LoadResourceStrings(this, standardToolTip);

			//invert arrow icon when layout is RTL
			if (RightToLeft == RightToLeft.Yes)
			{
				// Button images are flipped in place for right-to-left layouts so the arrows point
				// the mirrored way.
				button_Tables_Up.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Tables_Down.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Results_Up.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Results_Down.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);

				button_Identifiers_Right.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Identifiers_Left.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Identifiers_Up.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Identifiers_Down.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
				button_Identifiers_Add.Image.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);

			    var attributeImageNames = new [] {
                        "AttributeConstant", "AttributeDynamic", "AttributeField", "AttributeFormatted", "AttributeFunction", "AttributeGeometry", "AttributeProperty", "AttributeQuery", "AttributeScript", "AttributeStatic"
                    };
                foreach (var attributeImageName in attributeImageNames)
                {
                    // ImageList returns a copy of the stored image, so flipping that copy changes
                    // nothing in the list. The flipped bitmap is therefore removed and re-added
                    // under the same key.
                    var attributeImage = smallImageList.Images[attributeImageName];
                    attributeImage.RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
                    smallImageList.Images.RemoveByKey(attributeImageName);
                    smallImageList.Images.Add(attributeImageName, attributeImage);

                }
            }

			listView_Tables.MouseDoubleClick += new MouseEventHandler(listView_Tables_MouseDoubleClick);
			FormClosing += new FormClosingEventHandler(QueryEditorDialog_FormClosing);
			listView_Identifiers_From.DoubleClick += new EventHandler(listView_IdentifiersFrom_DoubleClick);
			listView_Identifiers_From.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listView_IdentifiersFrom_ItemSelectionChanged);
			listView_Identifiers_To.DoubleClick += new EventHandler(listView_IdentifiersTo_DoubleClick);
			listView_Identifiers_To.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(listView_IdentifiersTo_ItemSelectionChanged);
			listView_Identifiers_To.BeforeLabelEdit += new LabelEditEventHandler(listView_IdentifiersTo_BeforeLabelEdit);
			listView_Identifiers_To.AfterLabelEdit += new LabelEditEventHandler(listView_IdentifiersTo_AfterLabelEdit);
			listView_Identifiers_To.KeyUp += new KeyEventHandler(listView_IdentifiersTo_KeyUp);

			try
			{
				// Set before any validation, so a dialog closed from the catch block below reports
				// Cancel.
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				_schematicDataset = schematicDataset;
				if (_schematicDataset == null) throw new ArgumentNullException("schematicDataset");
				if (queryPvItem == null || queryPvItem.SchematicObject == null) throw new ArgumentNullException("queryPvItem");
				// Element and diagram classes are edited directly. Attributes are accepted only
				// when they are query attributes. Any other item type raises an ArgumentException,
				// which the catch block turns into a message and a close.
				switch (queryPvItem.ItemType)
				{
					case ItemType.ElementClass:
					case ItemType.DiagramClass:
						_objectClass = queryPvItem.SchematicObject as ISchematicObjectClass;
						_queryAttribute = null;
						_editingAttribute = false;
						break;
					case ItemType.Attribute:
						if (queryPvItem.ItemSubType != ItemSubType.AttributeQuery)
						{
						    throw new ArgumentException("Unable to edit query from " + queryPvItem.ItemSubType.ToString() + ".");
                        }
						_queryAttribute = queryPvItem.SchematicObject as ISchematicAttributeQuery;
						// The owning class is kept so that identifier and parameter helpers still
						// have a class to work with in attribute mode.
						_objectClass = _queryAttribute.SchematicObjectClass;
						_editingAttribute = true;
						break;
					default :
						throw new ArgumentException("Unable to edit query from " + queryPvItem.ItemType.ToString() + ".");
				}
				TreeNode treeNode = queryPvItem.TreeNode;
				label_ObjectName.Text = treeNode.Text;
				pictureBox_Object.Image = smallImageList.Images[treeNode.ImageKey];
				TreeNode treeNodeParent = treeNode.Parent;
				// The header shows the tree parent with its own icon. A root item falls back to
				// the dataset's name, or to a resource string when the dataset is not an IDataset.
				if (treeNodeParent != null)
				{
					label_ParentName.Text = treeNodeParent.Text;
					pictureBox_Parent.Image = smallImageList.Images[treeNodeParent.ImageKey];
				}
				else
				{
					string name = Resources.item_SchematicDataset;
					var dataset = _schematicDataset as IDataset;
					if (dataset != null) name = dataset.Name;
					label_ParentName.Text = name;
					pictureBox_Parent.Image = smallImageList.Images["SchematicDataset"];
				}

				// Runs after the images are assigned, so the pictures actually shown are the ones
				// mirrored.
				if (RightToLeft == RightToLeft.Yes)
				{
					// Flip the tree picture box
					if (pictureBox_Parent.Image != null)
						pictureBox_Parent.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);

					if (pictureBox_TreeLine.Image != null)
						pictureBox_TreeLine.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);

					if (pictureBox_Object.Image != null)
						pictureBox_Object.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
				}
			}
			catch (Exception ex)
			{
				// The VerboseErrorMessages setting chooses between the full exception text with
				// stack trace and the message alone.
				string message = Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message;
				MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				Close();
			}
		}

		private void QueryEditorDialog_Load(object sender, EventArgs e)
		{
			// Window size, state and splitter positions come from the values FormClosing saved.
			// The distances are applied before any panel is collapsed.
			Size = Settings.Default.QueryEditorWindowSize;
			WindowState = Settings.Default.QueryEditorWindowState;
			splitContainer_ParametersResults.SplitterDistance = Settings.Default.SplitterDistance_ParametersResults;
			splitContainer_TablesQuery.SplitterDistance = Settings.Default.SplitterDistance_TablesQuery;
			splitContainer_TablesGrid.SplitterDistance = Settings.Default.SplitterDistance_TablesGrid;
			splitContainer_QueryResults.SplitterDistance = Settings.Default.SplitterDistance_QueryResults;
			splitContainer_QueryIdentifiers.SplitterDistance = Settings.Default.SplitterDistance_QueryIdentifiers;
			// Attribute mode hides the identifier lists and shows the single value-field combo
			// instead. Class mode does the opposite.
			splitContainer_QueryIdentifiers.Panel2Collapsed = _editingAttribute;
			groupBox_Identifier.Visible = _editingAttribute;
			// The identifier group sits in the fourth row of the results table, so dropping to
			// three rows removes its space when it is hidden.
			if (!groupBox_Identifier.Visible)
				tableLayoutPanel_Results.RowCount = 3;
			_schematicUtils = new SchematicUtilities();
			// A culture copy with zero decimal digits. With "N" it formats page sizes and record
			// counts with group separators but no fraction.
			_numberFormatNoDecimals = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			_numberFormatNoDecimals.NumberDecimalDigits = 0;

			// With the fixed value of 50 the else branch runs. It puts the page size into the up
			// tooltips and disables paging until a preview exists.
			if (_recordsPerPage == 0)
			{
				button_Tables_Up.Visible = false;
				button_Tables_Down.Visible = false;
				button_Results_Up.Visible = false;
				button_Results_Down.Visible = false;
				tableLayoutPanel_Tables.ColumnCount = 1;
				tableLayoutPanel_Results.ColumnCount = 1;
			}
			else
			{
				standardToolTip.SetToolTip(button_Tables_Up, _resUtils.ReplaceMacros(button_Tables_Up.Name + ".ToolTip",
					new string[] { _recordsPerPage.ToString("N", _numberFormatNoDecimals) }));
				standardToolTip.SetToolTip(button_Results_Up, _resUtils.ReplaceMacros(button_Results_Up.Name + ".ToolTip",
					new string[] { _recordsPerPage.ToString("N", _numberFormatNoDecimals) }));
				button_Tables_Up.Enabled = false;
				button_Tables_Down.Enabled = false;
				button_Results_Up.Enabled = false;
				button_Results_Down.Enabled = false;
			}

			IEnumSchematicQueryParameter initialQueryParameters = null;
			if (_editingAttribute) initialQueryParameters = _queryAttribute.SchematicQueryParameters;
			else initialQueryParameters = _objectClass.SchematicQueryParameters;
			// The saved parameters become grid rows here while _dataSource is still null.
			// UpdateParameters therefore cannot parse the query and collapses the parameter panel.
			// The panel reopens when the query text assigned below changes the '?' count from 0,
			// which calls UpdateParameters(null) with a data source in place.
			UpdateParameters(initialQueryParameters);
			if (_editingAttribute)
			{
				ISchematicDataSource source = null;
				// An attribute that follows its associated feature data source takes that source
				// from the element class. For any other class type it stays null and None is
				// selected.
				if (_queryAttribute.UseAssociatedFeatureDataSource)
				{
					var elementClass = _queryAttribute.SchematicObjectClass as ISchematicElementClass;
					if (elementClass != null) source = elementClass.AssociatedObjectClassDataSource;
				}
				else source = _queryAttribute.SchematicDataSource;
				// Selecting the combo item raises SelectedIndexChanged, which lists the source's
				// tables before the query text is set.
				LoadDataSources(imageComboBox_DataSource, source);
				textBox_Query.Text = _queryAttribute.QueryString;
			}
			else
			{
				LoadDataSources(imageComboBox_DataSource, _objectClass.SchematicDataSource);
				textBox_Query.Text = _objectClass.QueryString;
			}
			// Repeated now that the query text is set. The table listing triggered by the combo
			// ran while the text was still empty.
			SelectFirstTable();
			// Runs the saved query once, so the preview and the identifier fields are filled when
			// the dialog opens.
			button_ShowResults.PerformClick();
		}

		private void QueryEditorDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			Settings.Default.QueryEditorWindowState = WindowState;
			// When the window is maximized or minimized, RestoreBounds holds the normal-state
			// size, so that size is what gets stored.
			if (WindowState == FormWindowState.Normal)
				Settings.Default.QueryEditorWindowSize = Size;
			else
				Settings.Default.QueryEditorWindowSize = RestoreBounds.Size;
			// Collapsed panels are reopened before their distances are read. Each saved distance
			// is then taken with both panels present, the same state Load applies them in.
			splitContainer_ParametersResults.Panel1Collapsed = false;
			splitContainer_QueryIdentifiers.Panel2Collapsed = false;
			Settings.Default.SplitterDistance_ParametersResults = splitContainer_ParametersResults.SplitterDistance;
			Settings.Default.SplitterDistance_TablesQuery = splitContainer_TablesQuery.SplitterDistance;
			Settings.Default.SplitterDistance_TablesGrid = splitContainer_TablesGrid.SplitterDistance;
			Settings.Default.SplitterDistance_QueryResults = splitContainer_QueryResults.SplitterDistance;
			Settings.Default.SplitterDistance_QueryIdentifiers = splitContainer_QueryIdentifiers.SplitterDistance;
			Settings.Default.Save();
		}

		/// <summary>
		/// Releases the references to the dataset objects and helpers held by the dialog.
		/// </summary>
		~QueryEditorDialog()
		{
			_schematicDataset = null;
			_objectClass = null;
			_queryAttribute = null;
			_dataSource = null;
			_schematicUtils = null;
			_adapterTables = null;
			_adapterResults = null;
			_numberFormatNoDecimals = null;
		}

		#endregion

		#region private support methods

		/// <summary>
		/// Fills the combo with a None entry, which has no Tag, and one entry per data source of
		/// the dataset, each tagged with its source. It then selects by name. The combo is sorted,
		/// so positions do not follow insertion order, and lookups go through FindStringExact.
		/// </summary>
		private void LoadDataSources(ImageComboBox imageComboBox,
			ISchematicDataSource dataSourceToSelect)
		{
			if (imageComboBox == null) return;
			imageComboBox.Items.Clear();
			imageComboBox.Add(new ImageComboItem(Resources.item_None));

			foreach (ISchematicDataSource dataSource in _schematicUtils.GetSchematicDataSources(_schematicDataset))
			{
				imageComboBox.Add(new ImageComboItem(dataSource.Name,
					"DataSource",
					dataSource));
			}

			// A source that is missing or null falls back to None. Nothing is selected only if
			// even None cannot be found.
			int selectIndex = -1;
			if (dataSourceToSelect != null) selectIndex = imageComboBox.FindStringExact(dataSourceToSelect.Name);
			if (selectIndex < 0) selectIndex = imageComboBox.FindStringExact(Resources.item_None);
			if (selectIndex >= 0) imageComboBox.SelectedIndex = selectIndex;
		}

		/// <summary>
		/// Refills the value-field combo from the preview's query fields and tries to keep the
		/// user's choice across reruns of the query.
		/// </summary>
		private void LoadQueryFields(RecordsetAdapter adapter,
			ImageComboBox imageComboBox)
		{
			if (imageComboBox == null) return;
			// Read before the items are cleared, because clearing loses the current text.
			string fieldNameToSelect = imageComboBox.Text;
			imageComboBox.Items.Clear();
			if (adapter == null) return;

			foreach (IField field in adapter.QueryFields)
			{
				imageComboBox.Add(CreateImageComboItem(field));
			}

			if (imageComboBox.Items.Count == 0) return;
			int selectIndex = imageComboBox.FindStringExact(fieldNameToSelect);
			// Fallback order is the current choice, then the attribute's saved field name, then
			// the first item. For example, if the user picked "B" and the new query no longer
			// returns it but returns the saved "A", then "A" is selected.
			if (selectIndex < 0 && _editingAttribute)
				selectIndex = imageComboBox.FindStringExact(_queryAttribute.FieldName);
			if (selectIndex < 0) selectIndex = 0;
			imageComboBox.SelectedIndex = selectIndex;
		}

		/// <summary>
		/// Rebuilds the two identifier lists from the preview while keeping the chosen identifiers
		/// and their order. Items tagged with an IField are query fields. Items with a null Tag are
		/// predefined names or names the user typed.
		/// </summary>
		private void LoadQueryFields(RecordsetAdapter adapter,
			ListView fromListView, ListView toListView)
		{
			if ((fromListView == null) || (toListView == null)) return;
			if (adapter == null)
			{
				fromListView.Items.Clear();
				toListView.Items.Clear();
				return;
			}

			// The current contents of the dialog's To list are captured before both lists are
			// cleared.
			string[] identifierFieldNames = new string[0];
			foreach (ListViewItem item in listView_Identifiers_To.Items)
			{
				Array.Resize(ref identifierFieldNames, identifierFieldNames.Length + 1);
				identifierFieldNames[identifierFieldNames.Length - 1] = item.Text;
			}
			// If nothing is chosen yet, the class's saved identifier names seed the To list. This
			// happens the first time the preview loads.
			if ((identifierFieldNames.Length == 0) && !_editingAttribute &&
				(_objectClass.IdentifierFieldNames != null))
			{
				identifierFieldNames = _objectClass.IdentifierFieldNames as string[];
			}

			fromListView.Items.Clear();
			toListView.Items.Clear();

			// Predefined names go into the From list first, without an image or Tag. The query
			// fields follow.
			IList<string> objectIdentifiers;
			if (_editingAttribute) objectIdentifiers = _schematicUtils.GetPredefinedParameterNames(_queryAttribute);
			else objectIdentifiers = _schematicUtils.GetPredefinedParameterNames(_objectClass);
			foreach (string identifierName in objectIdentifiers)
			{
				fromListView.Items.Add(identifierName, identifierName);
			}

			foreach (IField field in adapter.QueryFields)
			{
				fromListView.Items.Add(CreateListViewItem(field));
			}

			// Each chosen name is moved from From to To in its original order. A name with no
			// match, such as a typed identifier, gets a fresh null-tagged item so it is kept.
			foreach (string identifierName in identifierFieldNames)
			{
				ListViewItem itemToMove = _schematicUtils.FindItemWithText(fromListView, identifierName);
				if (itemToMove != null) itemToMove.Remove();
				else
				{
					itemToMove = new ListViewItem(identifierName);
					itemToMove.Tag = null;
				}
				if (itemToMove != null) toListView.Items.Add(itemToMove);
			}
		}

		/// <summary>
		/// The item's Tag holds the IField, which Accept reads back to get the chosen field name.
		/// </summary>
		private ImageComboItem CreateImageComboItem(IField field)
		{
			return new ImageComboItem(field.Name, _schematicUtils.GetGeometryImageName(field, _objectClass as ISchematicElementClass), field);
		}

		/// <summary>
		/// Same image and Tag convention as the combo items. The Tag marks this as a query field
		/// for the move and rename rules.
		/// </summary>
		private ListViewItem CreateListViewItem(IField field)
		{
			return new ListViewItem(field.Name, field.Name)
			{
				ImageKey = _schematicUtils.GetGeometryImageName(field, _objectClass as ISchematicElementClass),
				Tag = field
			};
		}

		/// <summary>
		/// Counts '?' markers one by one. For "a = ? AND b = ?" the count is 2. The grid is rebuilt
		/// only when the count changes, so ordinary typing does not re-parse the query.
		/// </summary>
		private void textBox_Query_TextChanged(object sender, EventArgs e)
		{
			int paramCount = 0;
			int charPos = textBox_Query.Text.IndexOf("?");
			while (charPos >= 0)
			{
				++paramCount;
				charPos = textBox_Query.Text.IndexOf("?", charPos + 1);
			}
			if (paramCount != _lastParamCount)
			{
				_lastParamCount = paramCount;
				UpdateParameters(null);
			}
		}

		/// <summary>
		/// Rebuilds the parameter grid. Saved parameters, when given, replace all rows. Rows are
		/// then added to match the parameters the data source finds in the query. Rows beyond that
		/// count are hidden, not deleted, so their names and test values come back if a '?' is
		/// retyped.
		/// </summary>
		private void UpdateParameters(IEnumSchematicQueryParameter initialQueryParameters)
		{
			InitializeParameterSelection();
			if (initialQueryParameters != null) AddQueryParameters(initialQueryParameters, true);

			// Parsing only; no parameter values are set. A null result, because there is no
			// source, no text or a parse error, collapses the panel.
			var recordsetDesign = GetRecordsetFromQuery(false) as ISchematicRecordsetDesign;
			if ((recordsetDesign == null) || (recordsetDesign.SchematicQueryParameters == null) ||
				(recordsetDesign.SchematicQueryParameters.Count == 0))
			{
				splitContainer_ParametersResults.Panel1Collapsed = true;
				return;
			}
			splitContainer_ParametersResults.Panel1Collapsed = false;

			IEnumSchematicQueryParameter queryParameters = recordsetDesign.SchematicQueryParameters;
			AddQueryParameters(queryParameters, false);

			// Example: with 3 rows and a query with 2 markers, row 2 is hidden.
			// GetQueryParametersFromGrid then skips it.
			foreach (DataGridViewRow row in dataGridView_Parameters.Rows)
			{
				row.Visible = (row.Index < queryParameters.Count);
			}
		}

		/// <summary>
		/// Appends rows only for parameters beyond the rows that already exist. Existing rows keep
		/// whatever the user entered.
		/// </summary>
		private void AddQueryParameters(IEnumSchematicQueryParameter queryParameters, bool clearRows)
		{
			DataGridViewRowCollection rows = dataGridView_Parameters.Rows;
			if (clearRows) rows.Clear();
			if ((queryParameters == null) || (queryParameters.Count == 0)) return;
			// There is nothing to add when the grid already has at least as many rows as there are
			// parameters. For example, 2 parameters and 3 rows returns here.
			if (queryParameters.Count <= rows.Count) return;
			queryParameters.Reset();
			int nextRowIndex = 0;
			ISchematicQueryParameter queryParameter = queryParameters.Next();
			while (queryParameter != null)
			{
				// The enumeration is walked from the start, so nextRowIndex lines each parameter
				// up with its row position. Only positions past the last existing row create rows.
				if (nextRowIndex >= dataGridView_Parameters.RowCount)
				{
					int newRowIndex = rows.Add();
					DataGridViewRow row = rows[newRowIndex];
					row.Cells[ParametersIsText.Index].Value = queryParameter.Textual;
					// Textual parameters start with the resource text named by the column's
					// tooltip key. Numeric ones start at 0.
					if (queryParameter.Textual)
						row.Cells[ParametersTestValue.Index].Value = _resUtils.GetString(ParametersTestValue.ToolTipText);
					else
						row.Cells[ParametersTestValue.Index].Value = 0;
					// A name not in the predefined list falls back to the first predefined name.
					// The cell stays empty only when the list is empty.
					int itemIndex = ParametersName.Items.IndexOf(queryParameter.Name);
					if ((itemIndex < 0) && (ParametersName.Items.Count > 0)) itemIndex = 0;
					if (itemIndex >= 0) row.Cells[ParametersName.Index].Value = ParametersName.Items[itemIndex];
				}
				queryParameter = queryParameters.Next();
				++nextRowIndex;
			}
		}

		/// <summary>
		/// Fills the name column's drop-down once, since later calls see items and return.
		/// </summary>
		private void InitializeParameterSelection()
		{
			if (ParametersName.Items.Count > 0) return;
			IList<string> predefinedParameterNames = null;
			if (_editingAttribute)
				predefinedParameterNames = _schematicUtils.GetQueryParameterNames(_queryAttribute);
			else
				predefinedParameterNames = _schematicUtils.GetQueryParameterNames(_objectClass);
			foreach (string predefinedName in predefinedParameterNames)
			{
				ParametersName.Items.Add(predefinedName);
			}
		}

		private void imageComboBox_DataSource_SelectedIndexChanged(object sender, EventArgs events)
		{
			OnChangeDataSource();
		}

		private void systemTablesCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			OnChangeDataSource();
		}

		/// <summary>
		/// Clears the table list and both grids, then resolves the selected source. For None, or an
		/// item without a source Tag, it returns with _dataSource null. The finally block still
		/// re-enables Accept and restores the cursor.
		/// </summary>
		private void OnChangeDataSource()
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				listView_Tables.Items.Clear();
				dataGridView_Results.DataSource = null;
				dataGridView_Tables.DataSource = null;
				var imageComboItem = imageComboBox_DataSource.SelectedItem as ImageComboItem;
				if (imageComboItem != null)
					_dataSource = imageComboItem.Tag as ISchematicDataSource;
				else
					_dataSource = null;
				if (_dataSource == null) return;
				var dataSourceDesign = (ISchematicDataSourceDesign)_dataSource;

				// The connection is opened on demand before tables are listed and is left open
				// afterwards.
				if (_dataSource.SchematicConnection.State != esriSchematicConnectionState.esriSchematicConnectionStateOpen)
				{
					_dataSource.SchematicConnection.Open();
				}

				// The check box decides whether system tables are included. Its handler reruns
				// this method, so toggling it reloads the list.
				object tableNames = dataSourceDesign.get_TableNames(systemTablesCheckBox.Checked);
				if (tableNames == null) return;
				foreach (string tableName in (string[])tableNames)
				{
					var listViewItem = new ListViewItem(tableName, 
                        DatasetCatalogItem.GetItemImageName(ItemSubType.GeodatabaseTable));
					listView_Tables.Items.Add(listViewItem);
				}
				// Selects the table named in the current query, if that table is listed.
				SelectFirstTable();
			}
			catch (Exception ex)
			{
				string message = Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message;
				MessageBox.Show(this, message, ex.Source,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				EnableAcceptButton();
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Builds a paged preview of the selected table. With no selection or no source, the grid
		/// stays empty and the adapter stays null.
		/// </summary>
		private void listView_Tables_SelectedIndexChanged(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			_adapterTables = null;
			_pageIndexTables = 0;
			dataGridView_Tables.DataSource = null;
			ISchematicRecordset recordset = GetRecordsetFromTable();
			if (recordset != null)
			{
				// The adapter reads at most _recordsPerPage rows per page.
				_adapterTables = new RecordsetAdapter(recordset, null, GetSelectedTableName(), _recordsPerPage);
				dataGridView_Tables.DataSource = _adapterTables.DataTable;
				button_Tables_Up.Enabled = EnableUpDownButton(_adapterTables, true);
				button_Tables_Down.Enabled = EnableUpDownButton(_adapterTables, false);
				// The down tooltip receives two values: the page size and the table's total record
				// count.
				if (button_Tables_Down.Enabled)
					standardToolTip.SetToolTip(button_Tables_Down, _resUtils.ReplaceMacros(button_Tables_Down.Name + ".ToolTip",
						new string[] {_recordsPerPage.ToString("N", _numberFormatNoDecimals),
							_adapterTables.GetRecordCount().ToString("N", _numberFormatNoDecimals)}));
			}
			Cursor = Cursors.Default;
		}

		private void listView_Tables_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			button_AllRecords.PerformClick();
		}

		/// <summary>
		/// Replaces the query text with the table's own query string, then runs it. Double-clicking
		/// a table goes through this same path.
		/// </summary>
		private void button_AllRecords_Click(object sender, EventArgs e)
		{
			var recordsetDesign = GetRecordsetFromTable() as ISchematicRecordsetDesign;
			if (recordsetDesign == null) return;
			textBox_Query.Text = recordsetDesign.QueryString;
			button_ShowResults.PerformClick();
		}

		/// <summary>
		/// Runs the typed query with the grid's test values and pages the result. The identifier
		/// lists, or the value combo, are always refreshed, even after a failure. A null adapter
		/// clears the lists or combo.
		/// </summary>
		private void button_ShowResults_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			_adapterResults = null;
			_pageIndexResults = 0;
			dataGridView_Results.DataSource = null;
			// Accept stays disabled while the query runs and is enabled again at the end.
			button_Accept.Enabled = false;
			ISchematicRecordset recordset = GetRecordsetFromQuery(true);
			if (recordset != null)
			{
				_adapterResults = new RecordsetAdapter(recordset, null, "QueryResults", _recordsPerPage);
				dataGridView_Results.DataSource = _adapterResults.DataTable;
				button_Results_Up.Enabled = EnableUpDownButton(_adapterResults, true);
				button_Results_Down.Enabled = EnableUpDownButton(_adapterResults, false);
				if (button_Results_Down.Enabled)
					standardToolTip.SetToolTip(button_Results_Down, _resUtils.ReplaceMacros(button_Results_Down.Name + ".ToolTip",
						new string[] {_recordsPerPage.ToString("N", _numberFormatNoDecimals),
							_adapterResults.GetRecordCount().ToString("N", _numberFormatNoDecimals)}));
			}
			if (_editingAttribute)
				LoadQueryFields(_adapterResults, imageComboBox_Identifier);
			else
				LoadQueryFields(_adapterResults, listView_Identifiers_From, listView_Identifiers_To);
			EnableAcceptButton();
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Also refreshes the identifier buttons, so each change to the lists updates them together
		/// with Accept.
		/// </summary>
		private void EnableAcceptButton()
		{
				button_Accept.Enabled = true;
			EnableIdentifierButtons();
		}

		private void button_TablesUp_Click(object sender, EventArgs e)
		{
			if (_adapterTables == null) return;
			if (_pageIndexTables > 0)
			{
				// The decrement happens before Fill, and Fill's return value becomes the stored
				// index.
				_pageIndexTables = _adapterTables.Fill(--_pageIndexTables);
				dataGridView_Tables.DataSource = _adapterTables.DataTable;
				button_Tables_Up.Enabled = EnableUpDownButton(_adapterTables, true);
				button_Tables_Down.Enabled = EnableUpDownButton(_adapterTables, false);
			}
		}

		private void button_TablesDown_Click(object sender, EventArgs e)
		{
			if (_adapterTables == null) return;
			// The stored index is whatever Fill returns for the next page. The button states are
			// then recomputed from the rows loaded.
			_pageIndexTables = _adapterTables.Fill(++_pageIndexTables);
			dataGridView_Tables.DataSource = _adapterTables.DataTable;
			button_Tables_Up.Enabled = EnableUpDownButton(_adapterTables, true);
			button_Tables_Down.Enabled = EnableUpDownButton(_adapterTables, false);
		}

		private void button_ResultsUp_Click(object sender, EventArgs e)
		{
			if (_adapterResults == null) return;
			if (_pageIndexResults > 0)
			{
				_pageIndexResults = _adapterResults.Fill(--_pageIndexResults);
				dataGridView_Results.DataSource = _adapterResults.DataTable;
				button_Results_Up.Enabled = EnableUpDownButton(_adapterResults, true);
				button_Results_Down.Enabled = EnableUpDownButton(_adapterResults, false);
			}
		}

		private void button_ResultsDown_Click(object sender, EventArgs e)
		{
			if (_adapterResults == null) return;
			_pageIndexResults = _adapterResults.Fill(++_pageIndexResults);
			dataGridView_Results.DataSource = _adapterResults.DataTable;
			button_Results_Up.Enabled = EnableUpDownButton(_adapterResults, true);
			button_Results_Down.Enabled = EnableUpDownButton(_adapterResults, false);
		}

		/// <summary>
		/// Decides whether a page button can be used. Example with 50 per page and 120 records: on
		/// the first page the first record is loaded, so Up is off, while Down is on because the
		/// last record is not loaded and 50 &lt; 120. With 40 records both buttons are off.
		/// </summary>
		private bool EnableUpDownButton(RecordsetAdapter adapter, bool isUpButton)
		{
			if (adapter == null) return false;
			int recordCount = adapter.GetRecordCount();
			if (recordCount <= _recordsPerPage) return false;
			if (isUpButton)
				return (!adapter.FirstRecordIsInRowCollection) && (adapter.RowCount < recordCount);
			else
				return (!adapter.LastRecordIsInRowCollection) && (adapter.RowCount < recordCount);
		}

		/// <summary>
		/// Moves every selected available item to the end of the chosen list.
		/// </summary>
		private void button_IdentifiersRight_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView_Identifiers_From.SelectedItems)
			{
				listView_Identifiers_From.Items.Remove(item);
				listView_Identifiers_To.Items.Add(item);
			}
			EnableAcceptButton();
		}

		/// <summary>
		/// Moves chosen items back. Null-tagged items that are not predefined names are user-typed
		/// identifiers; they are dropped rather than returned to the From list.
		/// </summary>
		private void button_IdentifiersLeft_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView_Identifiers_To.SelectedItems)
			{
				listView_Identifiers_To.Items.Remove(item);
				if ((item.Tag == null))
				{
					bool predefined = false;
					if (_editingAttribute)
						predefined = _schematicUtils.IsPredefinedParameterName(item.Text, _queryAttribute);
					else
						predefined = _schematicUtils.IsPredefinedParameterName(item.Text, _objectClass);
					if (!predefined) continue;
				}
				listView_Identifiers_From.Items.Add(item);
			}
			EnableAcceptButton();
		}

		/// <summary>
		/// Starts at index 1, because the first item cannot move up. Scanning upward lets a block
		/// of selected items shift together: selections at 2 and 3 end at 1 and 2.
		/// </summary>
		private void button_IdentifiersUp_Click(object sender, EventArgs e)
		{
			for (int indexItem = 1; indexItem < listView_Identifiers_To.Items.Count; indexItem++)
			{
				ListViewItem item = listView_Identifiers_To.Items[indexItem];
				if (item.Selected)
				{
					item.Remove();
					listView_Identifiers_To.Items.Insert(indexItem - 1, item);
				}
			}
			EnableAcceptButton();
		}

		/// <summary>
		/// Mirror of the Up logic. It scans from the second-to-last item down to 0, so a selected
		/// block shifts toward the end while keeping its order.
		/// </summary>
		private void button_IdentifiersDown_Click(object sender, EventArgs e)
		{
			for (int indexItem = listView_Identifiers_To.Items.Count - 2; indexItem >= 0; indexItem--)
			{
				ListViewItem item = listView_Identifiers_To.Items[indexItem];
				if (item.Selected)
				{
					item.Remove();
					listView_Identifiers_To.Items.Insert(indexItem + 1, item);
				}
			}
			EnableAcceptButton();
		}

		private void listView_IdentifiersFrom_DoubleClick(object sender, EventArgs e)
		{
			if (button_Identifiers_Right.Enabled)
				button_Identifiers_Right.PerformClick();
		}

		private void listView_IdentifiersTo_DoubleClick(object sender, EventArgs e)
		{
			if (button_Identifiers_Left.Enabled)
				button_Identifiers_Left.PerformClick();
		}

		private void listView_IdentifiersFrom_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			EnableIdentifierButtons();
		}

		private void listView_IdentifiersTo_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			EnableIdentifierButtons();
		}

		private void EnableIdentifierButtons()
		{
			// Add is always enabled here. BeforeLabelEdit is the only place that disables it,
			// while a rename is in progress.
			button_Identifiers_Right.Enabled = (listView_Identifiers_From.SelectedItems.Count > 0);
			button_Identifiers_Left.Enabled = (listView_Identifiers_To.SelectedItems.Count > 0);
			button_Identifiers_Add.Enabled = true;
			if (listView_Identifiers_To.SelectedItems.Count == 0)
			{
				button_Identifiers_Up.Enabled = false;
				button_Identifiers_Down.Enabled = false;
			}
			else
			{
				// Items[0] and Items[lastIndex] exist here because a selection implies at least
				// one item. Up and Down are off when the first or last item is selected, which
				// matches the limits of the move loops.
				int lastIndex = listView_Identifiers_To.Items.Count - 1;
				bool firstItemIsSelected = listView_Identifiers_To.Items[0].Selected;
				bool lastItemIsSelected = listView_Identifiers_To.Items[lastIndex].Selected;
				button_Identifiers_Up.Enabled = !firstItemIsSelected;
				button_Identifiers_Down.Enabled = !lastItemIsSelected;
			}
		}
		
		/// <summary>
		/// F2 starts renaming the selected item. BeforeLabelEdit decides whether the rename is
		/// allowed.
		/// </summary>
		private void listView_IdentifiersTo_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.F2)
			{
				ListViewItem item = _schematicUtils.GetSelectedItem(listView_Identifiers_To);
				if (item != null) item.BeginEdit();
			}
		}

		/// <summary>
		/// Deselects all items, so only the new item is selected and in edit.
		/// </summary>
		private void button_IdentifiersAdd_Click(object sender, EventArgs e)
		{
			foreach (ListViewItem item in listView_Identifiers_To.Items)
			{
				item.Selected = false;
			}
			AddNewIdentifier(listView_Identifiers_To).BeginEdit();
		}

		/// <summary>
		/// Appends a null-tagged item named after the default identifier name. A numeric suffix is
		/// added until the name is unique, ignoring case. If the default name and that name plus
		/// "1" both exist, the item gets that name plus "2".
		/// </summary>
		private ListViewItem AddNewIdentifier(ListView listView)
		{
			string defaultName = Resources.NewDefaultName_Identifier, newName = defaultName;
			int count = 0;
			while (true)
			{
				bool nameConflict = false;
				foreach (ListViewItem item in listView.Items)
				{
					nameConflict = item.Text.Equals(newName, StringComparison.OrdinalIgnoreCase);
					if (nameConflict) break;
				}
				if (!nameConflict) break;
				newName = defaultName + Convert.ToString(++count);
			}
			var newItem = new ListViewItem(newName);
			newItem.Tag = null;
			listView.Items.Add(newItem);
			return newItem;
		}

		/// <summary>
		/// Only user-typed identifiers can be renamed: those with a null Tag that are not
		/// predefined names. Query fields and predefined names cancel the edit.
		/// </summary>
		private void listView_IdentifiersTo_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListViewItem itemToEdit = ((ListView)sender).Items[e.Item];
			bool allowEdit = (itemToEdit.Tag == null);
			if (allowEdit)
			{
				if (_editingAttribute)
					allowEdit = !_schematicUtils.IsPredefinedParameterName(itemToEdit.Text, _queryAttribute);
				else
					allowEdit = !_schematicUtils.IsPredefinedParameterName(itemToEdit.Text, _objectClass);
			}
			if (!allowEdit)
			{
				e.CancelEdit = true;
				return;
			}
			// All list buttons are disabled during the edit, so items cannot move under the
			// editor. AfterLabelEdit restores them.
			button_Identifiers_Right.Enabled = false;
			button_Identifiers_Left.Enabled = false;
			button_Identifiers_Up.Enabled = false;
			button_Identifiers_Down.Enabled = false;
			button_Identifiers_Add.Enabled = false;
		}

		void listView_IdentifiersTo_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListViewItem itemToEdit = ((ListView)sender).Items[e.Item];
			string newText = e.Label;
			// A null label means the user cancelled the edit, so the current text is checked
			// instead. Because the item itself is skipped, that case always passes.
			if (newText == null) newText = itemToEdit.Text;
			if (!string.IsNullOrEmpty(newText))
			{
				foreach (ListViewItem item in listView_Identifiers_To.Items)
				{
					if (item.Equals(itemToEdit)) continue;
					// A new name that matches another item, ignoring case, cancels the rename and
					// keeps the old text.
					if (item.Text.Equals(newText, StringComparison.OrdinalIgnoreCase))
					{
						e.CancelEdit = true;
						break;
					}
				}
			}
			else e.CancelEdit = true;

			// The edited item is reselected and the buttons are recomputed, which re-enables them
			// after BeforeLabelEdit.
			itemToEdit.Selected = true;
			EnableIdentifierButtons();
		}

		/// <summary>
		/// Returns null unless a table is selected and a data source is chosen.
		/// </summary>
		private ISchematicRecordset GetRecordsetFromTable()
		{
			string tableName = GetSelectedTableName();
			if (string.IsNullOrEmpty(tableName)) return null;
			if (_dataSource == null) return null;

			return ((ISchematicDataSourceDesign)_dataSource).CreateSchematicRecordsetFromTable(tableName);
		}

		private ISchematicRecordset GetRecordsetFromQuery(bool setParameters)
		{
			// Line breaks become spaces and the ends are trimmed. Accept normalizes the query text
			// the same way, so the saved query is the one that was previewed.
			string queryString = textBox_Query.Text.Replace(Environment.NewLine, " ").Trim();
			if (string.IsNullOrEmpty(queryString) || (_dataSource == null)) return null;

			ISchematicRecordset recordset = null;
			try
			{
				recordset = ((ISchematicDataSourceDesign)_dataSource).CreateSchematicRecordsetFromQuery(queryString);
				if (recordset == null) return null;
				// Only Show Results asks for parameter values. UpdateParameters uses the
				// unparameterized recordset just to read the parameter list.
				if (setParameters)
				{
					var recordsetDesign = (ISchematicRecordsetDesign)recordset;
					object[] parameterValues = new object[0];
					IEnumSchematicQueryParameter queryParameters =
						GetQueryParametersFromGrid(out parameterValues);
					if ((queryParameters != null) && (parameterValues.Length > 0))
					{
						// The recordset is redefined with the grid's parameter list, and then the
						// values are bound in the same order. This step is skipped when no visible
						// row has a name.
						recordsetDesign.Alter(queryString, queryParameters);
						recordsetDesign.SetParameterValues(ref parameterValues);
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure from the data source is shown to the user and turned into a null
				// recordset, so callers only need a null check.
				string message = Settings.Default.VerboseErrorMessages ? ex.ToString() : ex.Message;
				MessageBox.Show(this, message, ex.Source,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				recordset = null;
			}
			return recordset;
		}

		/// <summary>
		/// Builds the parameter list and a parallel array of test values from the grid rows. The
		/// values keep the same order as the parameters.
		/// </summary>
		private IEnumSchematicQueryParameter GetQueryParametersFromGrid(out object[] parameterValues)
		{
			var queryParameters = new EnumSchematicQueryParameterClass();
			parameterValues = new object[0];
			foreach (DataGridViewRow row in dataGridView_Parameters.Rows)
			{
				// Hidden rows (extra parameters) and rows without a name are skipped. With rows A,
				// hidden B and C, the result is parameters [A, C] with values [A's value, C's
				// value].
				if (!row.Visible) continue;
				object nameValue = row.Cells[ParametersName.Index].Value;
				if (string.IsNullOrEmpty((string)nameValue)) continue;
				ISchematicQueryParameter queryParameter =
					new SchematicQueryParameterClass();
				queryParameter.Name = nameValue.ToString();
				queryParameter.Textual = (bool)row.Cells[ParametersIsText.Index].Value;
				queryParameters.Add(queryParameter);
				Array.Resize(ref parameterValues, parameterValues.Length + 1);
				parameterValues[parameterValues.Length - 1] = row.Cells[ParametersTestValue.Index].Value;
			}
			return queryParameters;
		}

		/// <summary>
		/// Returns the first selected item or null. The tables list allows single selection only.
		/// </summary>
		private ListViewItem GetSelectedItem(ListView listView)
		{
			if ((listView == null) || (listView.SelectedItems == null) || (listView.SelectedItems.Count == 0)) return null;
			return listView.SelectedItems[0];
		}

		private string GetSelectedTableName()
		{
			ListViewItem selectedItem = GetSelectedItem(listView_Tables);
			if (selectedItem == null) return string.Empty;
			return selectedItem.Text;
		}

		/// <summary>
		/// Selecting the item raises the list's selection event, which also loads that table's
		/// preview.
		/// </summary>
		private void SelectFirstTable()
		{
			string tableName = GetFirstTableOfQuery(textBox_Query.Text);
			if (!string.IsNullOrEmpty(tableName))
			{
				ListViewItem itemToSelect = _schematicUtils.FindItemWithText(listView_Tables, tableName);
				if (itemToSelect != null)
				{
					itemToSelect.Selected = true;
					itemToSelect.EnsureVisible();
				}
			}
		}

		/// <summary>
		/// Extracts the first table name after FROM in a SELECT statement. Example: "SELECT * FROM
		/// Poles WHERE x=1" finds FROM at 9 and starts at 14 after skipping spaces. The next
		/// whitespace is at 19, so the result is "Poles". Text that does not start with SELECT
		/// yields an empty string.
		/// </summary>
		private string GetFirstTableOfQuery(string selectCommand)
		{
			string tableName = string.Empty;
			selectCommand = selectCommand.Trim();
			if (selectCommand.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
			{
				// FROM must have whitespace on both sides, so a name like "FROMAGE" or a column
				// such as "xFROM" is not matched.
				int indexFrom = IndexOfWhiteSpacePaddedText(selectCommand, "FROM", 0);
				if (indexFrom > 0)
				{
					//ignore any leading whitespace
					int indexStart = indexFrom + 4;
					while (selectCommand.Substring(indexStart, 1).Trim().Length == 0) indexStart++;

					//find first index of whitespace following the table name
					int indexWhiteSpace = IndexOfWhiteSpacePaddedText(selectCommand, " ", indexStart);
					int indexWhere = IndexOfWhiteSpacePaddedText(selectCommand, "WHERE", indexStart);
					int indexComma = IndexOfWhiteSpacePaddedText(selectCommand, ",", indexStart);

					// The first whitespace after the name wins. Otherwise the name ends at
					// whichever of WHERE or comma comes first, or runs to the end of the text. For
					// "SELECT * FROM Poles" no delimiter exists and the result is "Poles".
					if (indexWhiteSpace >= 0)
					{
						tableName = selectCommand.Substring(indexStart, indexWhiteSpace - indexStart);
					}
					else if ((indexWhere >= 0) && ((indexComma < 0) || (indexWhere < indexComma)))
					{
						tableName = selectCommand.Substring(indexStart, indexWhere - indexStart);
					}
					else if ((indexComma >= 0) && ((indexWhere < 0) || (indexComma < indexWhere)))
					{
						tableName = selectCommand.Substring(indexStart, indexComma - indexStart);
					}
					else if ((indexWhere < 0) && (indexComma < 0))
					{
						tableName = selectCommand.Substring(indexStart);
					}
				}
			}
			return tableName.Trim();
		}

		/// <summary>
		/// Returns the position of searchWord in text when it has a space, tab or line feed on each
		/// side, ignoring case. The returned index points at the word itself, not at the padding.
		/// The text is trimmed first, so callers pass text that is already trimmed to keep offsets
		/// aligned.
		/// </summary>
		private int IndexOfWhiteSpacePaddedText(string text, string searchWord, int startIndex)
		{
			text = text.Trim();
			searchWord = searchWord.Trim();
			// An empty or blank search word instead scans for the first whitespace character at or
			// after startIndex. It returns -1 when none exists.
			if (searchWord.Length == 0)
			{
				bool whitespace = false;
				for (; startIndex < text.Length; startIndex++)
				{
					whitespace = (text.Substring(startIndex, 1).Trim().Length == 0);
					if (whitespace) break;
				}
				if (whitespace) return startIndex;
				else return -1;
			}

			// All nine left and right padding combinations are tried in order. The first
			// combination that matches is returned, not the earliest match in the text.
			var whitespaces = new string[] {" ", "\t", "\n" };
			foreach (string whitespaceLeft in whitespaces)
			{
				foreach (string whitespaceRight in whitespaces)
				{
					string paddedSearchWord = whitespaceLeft + searchWord + whitespaceRight;
					int paddedSearchIndex = text.IndexOf(paddedSearchWord, startIndex, StringComparison.OrdinalIgnoreCase);
					if (paddedSearchIndex >= 0) return paddedSearchIndex + whitespaceLeft.Length;
				}
			}
			return -1;
		}

		/// <summary>
		/// Writes the data source, normalized query, visible named parameters and identifiers back
		/// to the edited object, then sets the result to OK.
		/// </summary>
		private void button_Accept_Click(object sender, EventArgs e)
		{
			object[] parameterValues = new object[0];
			IEnumSchematicQueryParameter queryParameters = GetQueryParametersFromGrid(out parameterValues);
			string queryString = textBox_Query.Text.Replace(Environment.NewLine, " ").Trim();
			if (_editingAttribute)
			{
				_queryAttribute.SchematicDataSource = _dataSource;
				_queryAttribute.QueryString = queryString;
				_queryAttribute.SchematicQueryParameters = queryParameters;
				string fieldName = string.Empty;
				var field = imageComboBox_Identifier.SelectedItem as ImageComboItem;
				// The chosen value field comes from the IField in the item's Tag. With nothing
				// selected an empty name is stored.
				if (field != null) fieldName = ((IField)field.Tag).Name;
				_queryAttribute.FieldName = fieldName;
			}
			else
			{
				_objectClass.SchematicDataSource = _dataSource;
				_objectClass.QueryString = queryString;
				_objectClass.SchematicQueryParameters = queryParameters;
				// Identifier names are saved in the To list's display order, including user-typed
				// names that match no query field.
				string[] identifierFieldNames = new string[0];
				foreach (ListViewItem item in listView_Identifiers_To.Items)
				{
					Array.Resize(ref identifierFieldNames, identifierFieldNames.Length + 1);
					identifierFieldNames[identifierFieldNames.Length - 1] = item.Text;
				}
				_objectClass.IdentifierFieldNames = identifierFieldNames;
			}
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		#endregion
	}
}
