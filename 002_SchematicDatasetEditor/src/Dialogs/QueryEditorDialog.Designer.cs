namespace SchematicDatasetEditor.Dialogs
{
	partial class QueryEditorDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryEditorDialog));
			this.groupBox_EditQuery = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel_EditQuery = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel_ObjectTree = new System.Windows.Forms.TableLayoutPanel();
			this.pictureBox_TreeLine = new System.Windows.Forms.PictureBox();
			this.pictureBox_Parent = new System.Windows.Forms.PictureBox();
			this.pictureBox_Object = new System.Windows.Forms.PictureBox();
			this.label_ParentName = new System.Windows.Forms.Label();
			this.label_ObjectName = new System.Windows.Forms.Label();
			this.groupBox_DataSource = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel_DataSource = new System.Windows.Forms.TableLayoutPanel();
			this.label_DataSource = new System.Windows.Forms.Label();
			this.imageComboBox_DataSource = new SchematicDatasetEditor.CustomControls.ImageComboBox();
			this.smallImageList = new System.Windows.Forms.ImageList(this.components);
			this.button_Accept = new System.Windows.Forms.Button();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.splitContainer_TablesQuery = new System.Windows.Forms.SplitContainer();
			this.groupBox_Tables = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel_Tables = new System.Windows.Forms.TableLayoutPanel();
			this.button_Tables_Down = new System.Windows.Forms.Button();
			this.splitContainer_TablesGrid = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanel_TablesList = new System.Windows.Forms.TableLayoutPanel();
			this.systemTablesCheckBox = new System.Windows.Forms.CheckBox();
			this.listView_Tables = new System.Windows.Forms.ListView();
			this.dataGridView_Tables = new System.Windows.Forms.DataGridView();
			this.button_Tables_Up = new System.Windows.Forms.Button();
			this.splitContainer_QueryIdentifiers = new System.Windows.Forms.SplitContainer();
			this.groupBox_Query = new System.Windows.Forms.GroupBox();
			this.splitContainer_QueryResults = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanel_Query = new System.Windows.Forms.TableLayoutPanel();
			this.button_ShowResults = new System.Windows.Forms.Button();
			this.textBox_Query = new System.Windows.Forms.TextBox();
			this.button_AllRecords = new System.Windows.Forms.Button();
			this.splitContainer_ParametersResults = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanel_Parameters = new System.Windows.Forms.TableLayoutPanel();
			this.dataGridView_Parameters = new System.Windows.Forms.DataGridView();
			this.ParametersName = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.ParametersIsText = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ParametersTestValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label_Parameters = new System.Windows.Forms.Label();
			this.tableLayoutPanel_Results = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox_Identifier = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel_Identifier = new System.Windows.Forms.TableLayoutPanel();
			this.label_Identifier = new System.Windows.Forms.Label();
			this.imageComboBox_Identifier = new SchematicDatasetEditor.CustomControls.ImageComboBox();
			this.dataGridView_Results = new System.Windows.Forms.DataGridView();
			this.label_Results = new System.Windows.Forms.Label();
			this.button_Results_Up = new System.Windows.Forms.Button();
			this.button_Results_Down = new System.Windows.Forms.Button();
			this.groupBox_Identifiers = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel_Identifiers = new System.Windows.Forms.TableLayoutPanel();
			this.listView_Identifiers_From = new System.Windows.Forms.ListView();
			this.listView_Identifiers_To = new System.Windows.Forms.ListView();
			this.button_Identifiers_Left = new System.Windows.Forms.Button();
			this.button_Identifiers_Right = new System.Windows.Forms.Button();
			this.button_Identifiers_Down = new System.Windows.Forms.Button();
			this.button_Identifiers_Up = new System.Windows.Forms.Button();
			this.label_IdentifiersFrom = new System.Windows.Forms.Label();
			this.label_IdentifiersTo = new System.Windows.Forms.Label();
			this.button_Identifiers_Add = new System.Windows.Forms.Button();
			this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPanel_Overall = new System.Windows.Forms.TableLayoutPanel();
			this.groupBox_EditQuery.SuspendLayout();
			this.tableLayoutPanel_EditQuery.SuspendLayout();
			this.tableLayoutPanel_ObjectTree.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_TreeLine)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Parent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Object)).BeginInit();
			this.groupBox_DataSource.SuspendLayout();
			this.tableLayoutPanel_DataSource.SuspendLayout();
			this.splitContainer_TablesQuery.Panel1.SuspendLayout();
			this.splitContainer_TablesQuery.Panel2.SuspendLayout();
			this.splitContainer_TablesQuery.SuspendLayout();
			this.groupBox_Tables.SuspendLayout();
			this.tableLayoutPanel_Tables.SuspendLayout();
			this.splitContainer_TablesGrid.Panel1.SuspendLayout();
			this.splitContainer_TablesGrid.Panel2.SuspendLayout();
			this.splitContainer_TablesGrid.SuspendLayout();
			this.tableLayoutPanel_TablesList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Tables)).BeginInit();
			this.splitContainer_QueryIdentifiers.Panel1.SuspendLayout();
			this.splitContainer_QueryIdentifiers.Panel2.SuspendLayout();
			this.splitContainer_QueryIdentifiers.SuspendLayout();
			this.groupBox_Query.SuspendLayout();
			this.splitContainer_QueryResults.Panel1.SuspendLayout();
			this.splitContainer_QueryResults.Panel2.SuspendLayout();
			this.splitContainer_QueryResults.SuspendLayout();
			this.tableLayoutPanel_Query.SuspendLayout();
			this.splitContainer_ParametersResults.Panel1.SuspendLayout();
			this.splitContainer_ParametersResults.Panel2.SuspendLayout();
			this.splitContainer_ParametersResults.SuspendLayout();
			this.tableLayoutPanel_Parameters.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Parameters)).BeginInit();
			this.tableLayoutPanel_Results.SuspendLayout();
			this.groupBox_Identifier.SuspendLayout();
			this.tableLayoutPanel_Identifier.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Results)).BeginInit();
			this.groupBox_Identifiers.SuspendLayout();
			this.tableLayoutPanel_Identifiers.SuspendLayout();
			this.tableLayoutPanel_Overall.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox_EditQuery
			// 
			this.tableLayoutPanel_Overall.SetColumnSpan(this.groupBox_EditQuery, 3);
			this.groupBox_EditQuery.Controls.Add(this.tableLayoutPanel_EditQuery);
			resources.ApplyResources(this.groupBox_EditQuery, "groupBox_EditQuery");
			this.groupBox_EditQuery.Name = "groupBox_EditQuery";
			this.groupBox_EditQuery.TabStop = false;
			// 
			// tableLayoutPanel_EditQuery
			// 
			resources.ApplyResources(this.tableLayoutPanel_EditQuery, "tableLayoutPanel_EditQuery");
			this.tableLayoutPanel_EditQuery.Controls.Add(this.tableLayoutPanel_ObjectTree, 0, 0);
			this.tableLayoutPanel_EditQuery.Controls.Add(this.groupBox_DataSource, 1, 0);
			this.tableLayoutPanel_EditQuery.Name = "tableLayoutPanel_EditQuery";
			// 
			// tableLayoutPanel_ObjectTree
			// 
			resources.ApplyResources(this.tableLayoutPanel_ObjectTree, "tableLayoutPanel_ObjectTree");
			this.tableLayoutPanel_ObjectTree.Controls.Add(this.pictureBox_TreeLine, 0, 1);
			this.tableLayoutPanel_ObjectTree.Controls.Add(this.pictureBox_Parent, 0, 0);
			this.tableLayoutPanel_ObjectTree.Controls.Add(this.pictureBox_Object, 1, 1);
			this.tableLayoutPanel_ObjectTree.Controls.Add(this.label_ParentName, 1, 0);
			this.tableLayoutPanel_ObjectTree.Controls.Add(this.label_ObjectName, 2, 1);
			this.tableLayoutPanel_ObjectTree.Name = "tableLayoutPanel_ObjectTree";
			// 
			// pictureBox_TreeLine
			// 
			resources.ApplyResources(this.pictureBox_TreeLine, "pictureBox_TreeLine");
			this.pictureBox_TreeLine.Name = "pictureBox_TreeLine";
			this.pictureBox_TreeLine.TabStop = false;
			// 
			// pictureBox_Parent
			// 
			resources.ApplyResources(this.pictureBox_Parent, "pictureBox_Parent");
			this.pictureBox_Parent.Name = "pictureBox_Parent";
			this.pictureBox_Parent.TabStop = false;
			// 
			// pictureBox_Object
			// 
			resources.ApplyResources(this.pictureBox_Object, "pictureBox_Object");
			this.pictureBox_Object.Name = "pictureBox_Object";
			this.pictureBox_Object.TabStop = false;
			// 
			// label_ParentName
			// 
			resources.ApplyResources(this.label_ParentName, "label_ParentName");
			this.tableLayoutPanel_ObjectTree.SetColumnSpan(this.label_ParentName, 2);
			this.label_ParentName.Name = "label_ParentName";
			// 
			// label_ObjectName
			// 
			resources.ApplyResources(this.label_ObjectName, "label_ObjectName");
			this.label_ObjectName.Name = "label_ObjectName";
			// 
			// groupBox_DataSource
			// 
			resources.ApplyResources(this.groupBox_DataSource, "groupBox_DataSource");
			this.groupBox_DataSource.Controls.Add(this.tableLayoutPanel_DataSource);
			this.groupBox_DataSource.Name = "groupBox_DataSource";
			this.groupBox_DataSource.TabStop = false;
			// 
			// tableLayoutPanel_DataSource
			// 
			resources.ApplyResources(this.tableLayoutPanel_DataSource, "tableLayoutPanel_DataSource");
			this.tableLayoutPanel_DataSource.Controls.Add(this.label_DataSource, 0, 0);
			this.tableLayoutPanel_DataSource.Controls.Add(this.imageComboBox_DataSource, 1, 0);
			this.tableLayoutPanel_DataSource.Name = "tableLayoutPanel_DataSource";
			// 
			// label_DataSource
			// 
			resources.ApplyResources(this.label_DataSource, "label_DataSource");
			this.label_DataSource.Name = "label_DataSource";
			// 
			// imageComboBox_DataSource
			// 
			resources.ApplyResources(this.imageComboBox_DataSource, "imageComboBox_DataSource");
			this.imageComboBox_DataSource.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageComboBox_DataSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageComboBox_DataSource.FormattingEnabled = true;
			this.imageComboBox_DataSource.ImageList = this.smallImageList;
			this.imageComboBox_DataSource.Name = "imageComboBox_DataSource";
			this.imageComboBox_DataSource.Sorted = true;
			this.imageComboBox_DataSource.SelectedIndexChanged += new System.EventHandler(this.imageComboBox_DataSource_SelectedIndexChanged);
			// 
			// smallImageList
			// 
			this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
			this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.smallImageList.Images.SetKeyName(0, "SchematicDataset");
			this.smallImageList.Images.SetKeyName(1, "SchematicDiagramTemplate");
			this.smallImageList.Images.SetKeyName(2, "ElementClassDrawing");
			this.smallImageList.Images.SetKeyName(3, "ElementClassLink");
			this.smallImageList.Images.SetKeyName(4, "ElementClassNode");
			this.smallImageList.Images.SetKeyName(5, "ElementClassNodeOnLink");
			this.smallImageList.Images.SetKeyName(6, "ElementClassSubLink");
			this.smallImageList.Images.SetKeyName(7, "AttributeAssociatedField");
			this.smallImageList.Images.SetKeyName(8, "AttributeConstant");
			this.smallImageList.Images.SetKeyName(9, "AttributeDynamic");
			this.smallImageList.Images.SetKeyName(10, "AttributeField");
			this.smallImageList.Images.SetKeyName(11, "AttributeFormatted");
			this.smallImageList.Images.SetKeyName(12, "AttributeFunction");
			this.smallImageList.Images.SetKeyName(13, "AttributeGeometry");
			this.smallImageList.Images.SetKeyName(14, "AttributeProperty");
			this.smallImageList.Images.SetKeyName(15, "AttributeQuery");
			this.smallImageList.Images.SetKeyName(16, "AttributeScript");
			this.smallImageList.Images.SetKeyName(17, "AttributeStatic");
			this.smallImageList.Images.SetKeyName(18, "DataSource");
			this.smallImageList.Images.SetKeyName(19, "GeodatabaseFeatureClassAnnotation");
			this.smallImageList.Images.SetKeyName(20, "GeodatabaseFeatureClassDimension");
			this.smallImageList.Images.SetKeyName(21, "GeodatabaseFeatureClassEmpty");
			this.smallImageList.Images.SetKeyName(22, "GeodatabaseFeatureClassLine");
			this.smallImageList.Images.SetKeyName(23, "GeodatabaseFeatureClassMultipatch");
			this.smallImageList.Images.SetKeyName(24, "GeodatabaseFeatureClassMultipoint");
			this.smallImageList.Images.SetKeyName(25, "GeodatabaseFeatureClassPoint");
			this.smallImageList.Images.SetKeyName(26, "GeodatabaseFeatureClassPolygon");
			this.smallImageList.Images.SetKeyName(27, "GeodatabaseRaster");
			this.smallImageList.Images.SetKeyName(28, "GeodatabaseTable");
			this.smallImageList.Images.SetKeyName(29, "Folder");
			this.smallImageList.Images.SetKeyName(30, "FolderOpenState");
			this.smallImageList.Images.SetKeyName(31, "Question");
			// 
			// button_Accept
			// 
			resources.ApplyResources(this.button_Accept, "button_Accept");
			this.button_Accept.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_Accept.Name = "button_Accept";
			this.button_Accept.Click += new System.EventHandler(this.button_Accept_Click);
			// 
			// button_Cancel
			// 
			resources.ApplyResources(this.button_Cancel, "button_Cancel");
			this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Cancel.Name = "button_Cancel";
			// 
			// splitContainer_TablesQuery
			// 
			resources.ApplyResources(this.splitContainer_TablesQuery, "splitContainer_TablesQuery");
			this.tableLayoutPanel_Overall.SetColumnSpan(this.splitContainer_TablesQuery, 3);
			this.splitContainer_TablesQuery.Name = "splitContainer_TablesQuery";
			this.splitContainer_TablesQuery.Panel1.Controls.Add(this.groupBox_Tables);
			this.splitContainer_TablesQuery.Panel2.Controls.Add(this.splitContainer_QueryIdentifiers);
			// 
			// groupBox_Tables
			// 
			this.groupBox_Tables.Controls.Add(this.tableLayoutPanel_Tables);
			resources.ApplyResources(this.groupBox_Tables, "groupBox_Tables");
			this.groupBox_Tables.Name = "groupBox_Tables";
			this.groupBox_Tables.TabStop = false;
			// 
			// tableLayoutPanel_Tables
			// 
			resources.ApplyResources(this.tableLayoutPanel_Tables, "tableLayoutPanel_Tables");
			this.tableLayoutPanel_Tables.Controls.Add(this.button_Tables_Down, 1, 1);
			this.tableLayoutPanel_Tables.Controls.Add(this.splitContainer_TablesGrid, 0, 0);
			this.tableLayoutPanel_Tables.Controls.Add(this.button_Tables_Up, 1, 0);
			this.tableLayoutPanel_Tables.Name = "tableLayoutPanel_Tables";
			// 
			// button_Tables_Down
			// 
			resources.ApplyResources(this.button_Tables_Down, "button_Tables_Down");
			this.button_Tables_Down.Name = "button_Tables_Down";
			this.standardToolTip.SetToolTip(this.button_Tables_Down, resources.GetString("button_Tables_Down.ToolTip"));
			this.button_Tables_Down.UseVisualStyleBackColor = true;
			this.button_Tables_Down.Click += new System.EventHandler(this.button_TablesDown_Click);
			// 
			// splitContainer_TablesGrid
			// 
			resources.ApplyResources(this.splitContainer_TablesGrid, "splitContainer_TablesGrid");
			this.splitContainer_TablesGrid.Name = "splitContainer_TablesGrid";
			this.splitContainer_TablesGrid.Panel1.Controls.Add(this.tableLayoutPanel_TablesList);
			this.splitContainer_TablesGrid.Panel2.Controls.Add(this.dataGridView_Tables);
			this.tableLayoutPanel_Tables.SetRowSpan(this.splitContainer_TablesGrid, 2);
			// 
			// tableLayoutPanel_TablesList
			// 
			resources.ApplyResources(this.tableLayoutPanel_TablesList, "tableLayoutPanel_TablesList");
			this.tableLayoutPanel_TablesList.Controls.Add(this.systemTablesCheckBox, 0, 1);
			this.tableLayoutPanel_TablesList.Controls.Add(this.listView_Tables, 0, 0);
			this.tableLayoutPanel_TablesList.Name = "tableLayoutPanel_TablesList";
			// 
			// systemTablesCheckBox
			// 
			resources.ApplyResources(this.systemTablesCheckBox, "systemTablesCheckBox");
			this.systemTablesCheckBox.Name = "systemTablesCheckBox";
			this.systemTablesCheckBox.UseVisualStyleBackColor = true;
			this.systemTablesCheckBox.CheckedChanged += new System.EventHandler(this.systemTablesCheckBox_CheckedChanged);
			// 
			// listView_Tables
			// 
			resources.ApplyResources(this.listView_Tables, "listView_Tables");
			this.listView_Tables.HideSelection = false;
			this.listView_Tables.MultiSelect = false;
			this.listView_Tables.Name = "listView_Tables";
			this.listView_Tables.SmallImageList = this.smallImageList;
			this.listView_Tables.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView_Tables.UseCompatibleStateImageBehavior = false;
			this.listView_Tables.View = System.Windows.Forms.View.List;
			this.listView_Tables.SelectedIndexChanged += new System.EventHandler(this.listView_Tables_SelectedIndexChanged);
			// 
			// dataGridView_Tables
			// 
			this.dataGridView_Tables.AllowUserToAddRows = false;
			this.dataGridView_Tables.AllowUserToDeleteRows = false;
			this.dataGridView_Tables.AllowUserToOrderColumns = true;
			this.dataGridView_Tables.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridView_Tables.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView_Tables.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridView_Tables.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dataGridView_Tables, "dataGridView_Tables");
			this.dataGridView_Tables.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridView_Tables.Name = "dataGridView_Tables";
			this.dataGridView_Tables.ReadOnly = true;
			this.dataGridView_Tables.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.dataGridView_Tables.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridView_Tables.StandardTab = true;
			// 
			// button_Tables_Up
			// 
			resources.ApplyResources(this.button_Tables_Up, "button_Tables_Up");
			this.button_Tables_Up.Name = "button_Tables_Up";
			this.standardToolTip.SetToolTip(this.button_Tables_Up, resources.GetString("button_Tables_Up.ToolTip"));
			this.button_Tables_Up.UseVisualStyleBackColor = true;
			this.button_Tables_Up.Click += new System.EventHandler(this.button_TablesUp_Click);
			// 
			// splitContainer_QueryIdentifiers
			// 
			resources.ApplyResources(this.splitContainer_QueryIdentifiers, "splitContainer_QueryIdentifiers");
			this.splitContainer_QueryIdentifiers.Name = "splitContainer_QueryIdentifiers";
			this.splitContainer_QueryIdentifiers.Panel1.Controls.Add(this.groupBox_Query);
			this.splitContainer_QueryIdentifiers.Panel2.Controls.Add(this.groupBox_Identifiers);
			// 
			// groupBox_Query
			// 
			this.groupBox_Query.Controls.Add(this.splitContainer_QueryResults);
			resources.ApplyResources(this.groupBox_Query, "groupBox_Query");
			this.groupBox_Query.Name = "groupBox_Query";
			this.groupBox_Query.TabStop = false;
			// 
			// splitContainer_QueryResults
			// 
			resources.ApplyResources(this.splitContainer_QueryResults, "splitContainer_QueryResults");
			this.splitContainer_QueryResults.Name = "splitContainer_QueryResults";
			this.splitContainer_QueryResults.Panel1.Controls.Add(this.tableLayoutPanel_Query);
			this.splitContainer_QueryResults.Panel2.Controls.Add(this.splitContainer_ParametersResults);
			// 
			// tableLayoutPanel_Query
			// 
			resources.ApplyResources(this.tableLayoutPanel_Query, "tableLayoutPanel_Query");
			this.tableLayoutPanel_Query.Controls.Add(this.button_ShowResults, 0, 1);
			this.tableLayoutPanel_Query.Controls.Add(this.textBox_Query, 1, 0);
			this.tableLayoutPanel_Query.Controls.Add(this.button_AllRecords, 0, 0);
			this.tableLayoutPanel_Query.Name = "tableLayoutPanel_Query";
			// 
			// button_ShowResults
			// 
			resources.ApplyResources(this.button_ShowResults, "button_ShowResults");
			this.button_ShowResults.MaximumSize = new System.Drawing.Size(103, 23);
			this.button_ShowResults.Name = "button_ShowResults";
			this.standardToolTip.SetToolTip(this.button_ShowResults, resources.GetString("button_ShowResults.ToolTip"));
			this.button_ShowResults.UseVisualStyleBackColor = true;
			this.button_ShowResults.Click += new System.EventHandler(this.button_ShowResults_Click);
			// 
			// textBox_Query
			// 
			this.textBox_Query.AcceptsReturn = true;
			this.textBox_Query.AcceptsTab = true;
			resources.ApplyResources(this.textBox_Query, "textBox_Query");
			this.textBox_Query.Name = "textBox_Query";
			this.tableLayoutPanel_Query.SetRowSpan(this.textBox_Query, 2);
			this.textBox_Query.TextChanged += new System.EventHandler(this.textBox_Query_TextChanged);
			// 
			// button_AllRecords
			// 
			resources.ApplyResources(this.button_AllRecords, "button_AllRecords");
			this.button_AllRecords.MaximumSize = new System.Drawing.Size(103, 23);
			this.button_AllRecords.Name = "button_AllRecords";
			this.button_AllRecords.UseVisualStyleBackColor = true;
			this.button_AllRecords.Click += new System.EventHandler(this.button_AllRecords_Click);
			// 
			// splitContainer_ParametersResults
			// 
			resources.ApplyResources(this.splitContainer_ParametersResults, "splitContainer_ParametersResults");
			this.splitContainer_ParametersResults.Name = "splitContainer_ParametersResults";
			this.splitContainer_ParametersResults.Panel1.Controls.Add(this.tableLayoutPanel_Parameters);
			this.splitContainer_ParametersResults.Panel2.Controls.Add(this.tableLayoutPanel_Results);
			// 
			// tableLayoutPanel_Parameters
			// 
			resources.ApplyResources(this.tableLayoutPanel_Parameters, "tableLayoutPanel_Parameters");
			this.tableLayoutPanel_Parameters.Controls.Add(this.dataGridView_Parameters, 0, 1);
			this.tableLayoutPanel_Parameters.Controls.Add(this.label_Parameters, 0, 0);
			this.tableLayoutPanel_Parameters.Name = "tableLayoutPanel_Parameters";
			// 
			// dataGridView_Parameters
			// 
			this.dataGridView_Parameters.AllowUserToAddRows = false;
			this.dataGridView_Parameters.AllowUserToDeleteRows = false;
			this.dataGridView_Parameters.AllowUserToOrderColumns = true;
			this.dataGridView_Parameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView_Parameters.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridView_Parameters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView_Parameters.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ParametersName,
			this.ParametersIsText,
			this.ParametersTestValue});
			resources.ApplyResources(this.dataGridView_Parameters, "dataGridView_Parameters");
			this.dataGridView_Parameters.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dataGridView_Parameters.Name = "dataGridView_Parameters";
			this.dataGridView_Parameters.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.dataGridView_Parameters.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridView_Parameters.StandardTab = true;
			// 
			// ParametersName
			// 
			this.ParametersName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.ParametersName, "ParametersName");
			this.ParametersName.Name = "ParametersName";
			this.ParametersName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ParametersName.Sorted = true;
			// 
			// ParametersIsText
			// 
			this.ParametersIsText.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			resources.ApplyResources(this.ParametersIsText, "ParametersIsText");
			this.ParametersIsText.Name = "ParametersIsText";
			this.ParametersIsText.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// ParametersTestValue
			// 
			this.ParametersTestValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.ParametersTestValue, "ParametersTestValue");
			this.ParametersTestValue.Name = "ParametersTestValue";
			this.ParametersTestValue.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.ParametersTestValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// label_Parameters
			// 
			resources.ApplyResources(this.label_Parameters, "label_Parameters");
			this.label_Parameters.Name = "label_Parameters";
			// 
			// tableLayoutPanel_Results
			// 
			resources.ApplyResources(this.tableLayoutPanel_Results, "tableLayoutPanel_Results");
			this.tableLayoutPanel_Results.Controls.Add(this.groupBox_Identifier, 0, 3);
			this.tableLayoutPanel_Results.Controls.Add(this.dataGridView_Results, 0, 1);
			this.tableLayoutPanel_Results.Controls.Add(this.label_Results, 0, 0);
			this.tableLayoutPanel_Results.Controls.Add(this.button_Results_Up, 1, 1);
			this.tableLayoutPanel_Results.Controls.Add(this.button_Results_Down, 1, 2);
			this.tableLayoutPanel_Results.Name = "tableLayoutPanel_Results";
			// 
			// groupBox_Identifier
			// 
			resources.ApplyResources(this.groupBox_Identifier, "groupBox_Identifier");
			this.groupBox_Identifier.Controls.Add(this.tableLayoutPanel_Identifier);
			this.groupBox_Identifier.Name = "groupBox_Identifier";
			this.groupBox_Identifier.TabStop = false;
			// 
			// tableLayoutPanel_Identifier
			// 
			resources.ApplyResources(this.tableLayoutPanel_Identifier, "tableLayoutPanel_Identifier");
			this.tableLayoutPanel_Identifier.Controls.Add(this.label_Identifier, 0, 0);
			this.tableLayoutPanel_Identifier.Controls.Add(this.imageComboBox_Identifier, 1, 0);
			this.tableLayoutPanel_Identifier.Name = "tableLayoutPanel_Identifier";
			// 
			// label_Identifier
			// 
			resources.ApplyResources(this.label_Identifier, "label_Identifier");
			this.label_Identifier.Name = "label_Identifier";
			// 
			// imageComboBox_Identifier
			// 
			resources.ApplyResources(this.imageComboBox_Identifier, "imageComboBox_Identifier");
			this.imageComboBox_Identifier.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.imageComboBox_Identifier.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imageComboBox_Identifier.FormattingEnabled = true;
			this.imageComboBox_Identifier.ImageList = this.smallImageList;
			this.imageComboBox_Identifier.Name = "imageComboBox_Identifier";
			this.imageComboBox_Identifier.Sorted = true;
			// 
			// dataGridView_Results
			// 
			this.dataGridView_Results.AllowUserToAddRows = false;
			this.dataGridView_Results.AllowUserToDeleteRows = false;
			this.dataGridView_Results.AllowUserToOrderColumns = true;
			this.dataGridView_Results.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.dataGridView_Results.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridView_Results.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridView_Results.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this.dataGridView_Results, "dataGridView_Results");
			this.dataGridView_Results.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridView_Results.Name = "dataGridView_Results";
			this.dataGridView_Results.ReadOnly = true;
			this.dataGridView_Results.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.tableLayoutPanel_Results.SetRowSpan(this.dataGridView_Results, 2);
			this.dataGridView_Results.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.dataGridView_Results.StandardTab = true;
			// 
			// label_Results
			// 
			resources.ApplyResources(this.label_Results, "label_Results");
			this.tableLayoutPanel_Results.SetColumnSpan(this.label_Results, 2);
			this.label_Results.Name = "label_Results";
			// 
			// button_Results_Up
			// 
			resources.ApplyResources(this.button_Results_Up, "button_Results_Up");
			this.button_Results_Up.Name = "button_Results_Up";
			this.standardToolTip.SetToolTip(this.button_Results_Up, resources.GetString("button_Results_Up.ToolTip"));
			this.button_Results_Up.UseVisualStyleBackColor = true;
			this.button_Results_Up.Click += new System.EventHandler(this.button_ResultsUp_Click);
			// 
			// button_Results_Down
			// 
			resources.ApplyResources(this.button_Results_Down, "button_Results_Down");
			this.button_Results_Down.Name = "button_Results_Down";
			this.standardToolTip.SetToolTip(this.button_Results_Down, resources.GetString("button_Results_Down.ToolTip"));
			this.button_Results_Down.UseVisualStyleBackColor = true;
			this.button_Results_Down.Click += new System.EventHandler(this.button_ResultsDown_Click);
			// 
			// groupBox_Identifiers
			// 
			resources.ApplyResources(this.groupBox_Identifiers, "groupBox_Identifiers");
			this.groupBox_Identifiers.Controls.Add(this.tableLayoutPanel_Identifiers);
			this.groupBox_Identifiers.Name = "groupBox_Identifiers";
			this.groupBox_Identifiers.TabStop = false;
			// 
			// tableLayoutPanel_Identifiers
			// 
			resources.ApplyResources(this.tableLayoutPanel_Identifiers, "tableLayoutPanel_Identifiers");
			this.tableLayoutPanel_Identifiers.Controls.Add(this.listView_Identifiers_From, 0, 1);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.listView_Identifiers_To, 2, 1);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.button_Identifiers_Left, 1, 2);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.button_Identifiers_Right, 1, 1);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.button_Identifiers_Down, 3, 2);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.button_Identifiers_Up, 3, 1);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.label_IdentifiersFrom, 0, 0);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.label_IdentifiersTo, 2, 0);
			this.tableLayoutPanel_Identifiers.Controls.Add(this.button_Identifiers_Add, 3, 3);
			this.tableLayoutPanel_Identifiers.Name = "tableLayoutPanel_Identifiers";
			// 
			// listView_Identifiers_From
			// 
			resources.ApplyResources(this.listView_Identifiers_From, "listView_Identifiers_From");
			this.listView_Identifiers_From.HideSelection = false;
			this.listView_Identifiers_From.Name = "listView_Identifiers_From";
			this.tableLayoutPanel_Identifiers.SetRowSpan(this.listView_Identifiers_From, 3);
			this.listView_Identifiers_From.SmallImageList = this.smallImageList;
			this.listView_Identifiers_From.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listView_Identifiers_From.UseCompatibleStateImageBehavior = false;
			this.listView_Identifiers_From.View = System.Windows.Forms.View.List;
			// 
			// listView_Identifiers_To
			// 
			resources.ApplyResources(this.listView_Identifiers_To, "listView_Identifiers_To");
			this.listView_Identifiers_To.HideSelection = false;
			this.listView_Identifiers_To.LabelEdit = true;
			this.listView_Identifiers_To.Name = "listView_Identifiers_To";
			this.tableLayoutPanel_Identifiers.SetRowSpan(this.listView_Identifiers_To, 3);
			this.listView_Identifiers_To.SmallImageList = this.smallImageList;
			this.listView_Identifiers_To.UseCompatibleStateImageBehavior = false;
			this.listView_Identifiers_To.View = System.Windows.Forms.View.List;
			// 
			// button_Identifiers_Left
			// 
			resources.ApplyResources(this.button_Identifiers_Left, "button_Identifiers_Left");
			this.button_Identifiers_Left.Name = "button_Identifiers_Left";
			this.button_Identifiers_Left.UseVisualStyleBackColor = true;
			this.button_Identifiers_Left.Click += new System.EventHandler(this.button_IdentifiersLeft_Click);
			// 
			// button_Identifiers_Right
			// 
			resources.ApplyResources(this.button_Identifiers_Right, "button_Identifiers_Right");
			this.button_Identifiers_Right.Name = "button_Identifiers_Right";
			this.button_Identifiers_Right.UseVisualStyleBackColor = true;
			this.button_Identifiers_Right.Click += new System.EventHandler(this.button_IdentifiersRight_Click);
			// 
			// button_Identifiers_Down
			// 
			resources.ApplyResources(this.button_Identifiers_Down, "button_Identifiers_Down");
			this.button_Identifiers_Down.Name = "button_Identifiers_Down";
			this.button_Identifiers_Down.UseVisualStyleBackColor = true;
			this.button_Identifiers_Down.Click += new System.EventHandler(this.button_IdentifiersDown_Click);
			// 
			// button_Identifiers_Up
			// 
			resources.ApplyResources(this.button_Identifiers_Up, "button_Identifiers_Up");
			this.button_Identifiers_Up.Name = "button_Identifiers_Up";
			this.button_Identifiers_Up.UseVisualStyleBackColor = true;
			this.button_Identifiers_Up.Click += new System.EventHandler(this.button_IdentifiersUp_Click);
			// 
			// label_IdentifiersFrom
			// 
			resources.ApplyResources(this.label_IdentifiersFrom, "label_IdentifiersFrom");
			this.label_IdentifiersFrom.Name = "label_IdentifiersFrom";
			// 
			// label_IdentifiersTo
			// 
			resources.ApplyResources(this.label_IdentifiersTo, "label_IdentifiersTo");
			this.label_IdentifiersTo.Name = "label_IdentifiersTo";
			// 
			// button_Identifiers_Add
			// 
			resources.ApplyResources(this.button_Identifiers_Add, "button_Identifiers_Add");
			this.button_Identifiers_Add.Name = "button_Identifiers_Add";
			this.standardToolTip.SetToolTip(this.button_Identifiers_Add, resources.GetString("button_Identifiers_Add.ToolTip"));
			this.button_Identifiers_Add.UseVisualStyleBackColor = true;
			this.button_Identifiers_Add.Click += new System.EventHandler(this.button_IdentifiersAdd_Click);
			// 
			// tableLayoutPanel_Overall
			// 
			resources.ApplyResources(this.tableLayoutPanel_Overall, "tableLayoutPanel_Overall");
			this.tableLayoutPanel_Overall.Controls.Add(this.button_Accept, 1, 2);
			this.tableLayoutPanel_Overall.Controls.Add(this.groupBox_EditQuery, 0, 0);
			this.tableLayoutPanel_Overall.Controls.Add(this.splitContainer_TablesQuery, 0, 1);
			this.tableLayoutPanel_Overall.Controls.Add(this.button_Cancel, 2, 2);
			this.tableLayoutPanel_Overall.Name = "tableLayoutPanel_Overall";
			// 
			// QueryEditorDialog
			// 
			this.AcceptButton = this.button_ShowResults;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.button_Cancel;
			this.Controls.Add(this.tableLayoutPanel_Overall);
			this.DoubleBuffered = true;
			this.MinimizeBox = false;
			this.Name = "QueryEditorDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.QueryEditorDialog_Load);
			this.groupBox_EditQuery.ResumeLayout(false);
			this.tableLayoutPanel_EditQuery.ResumeLayout(false);
			this.tableLayoutPanel_EditQuery.PerformLayout();
			this.tableLayoutPanel_ObjectTree.ResumeLayout(false);
			this.tableLayoutPanel_ObjectTree.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_TreeLine)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Parent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Object)).EndInit();
			this.groupBox_DataSource.ResumeLayout(false);
			this.groupBox_DataSource.PerformLayout();
			this.tableLayoutPanel_DataSource.ResumeLayout(false);
			this.tableLayoutPanel_DataSource.PerformLayout();
			this.splitContainer_TablesQuery.Panel1.ResumeLayout(false);
			this.splitContainer_TablesQuery.Panel2.ResumeLayout(false);
			this.splitContainer_TablesQuery.ResumeLayout(false);
			this.groupBox_Tables.ResumeLayout(false);
			this.tableLayoutPanel_Tables.ResumeLayout(false);
			this.splitContainer_TablesGrid.Panel1.ResumeLayout(false);
			this.splitContainer_TablesGrid.Panel2.ResumeLayout(false);
			this.splitContainer_TablesGrid.ResumeLayout(false);
			this.tableLayoutPanel_TablesList.ResumeLayout(false);
			this.tableLayoutPanel_TablesList.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Tables)).EndInit();
			this.splitContainer_QueryIdentifiers.Panel1.ResumeLayout(false);
			this.splitContainer_QueryIdentifiers.Panel2.ResumeLayout(false);
			this.splitContainer_QueryIdentifiers.Panel2.PerformLayout();
			this.splitContainer_QueryIdentifiers.ResumeLayout(false);
			this.groupBox_Query.ResumeLayout(false);
			this.splitContainer_QueryResults.Panel1.ResumeLayout(false);
			this.splitContainer_QueryResults.Panel2.ResumeLayout(false);
			this.splitContainer_QueryResults.ResumeLayout(false);
			this.tableLayoutPanel_Query.ResumeLayout(false);
			this.tableLayoutPanel_Query.PerformLayout();
			this.splitContainer_ParametersResults.Panel1.ResumeLayout(false);
			this.splitContainer_ParametersResults.Panel2.ResumeLayout(false);
			this.splitContainer_ParametersResults.ResumeLayout(false);
			this.tableLayoutPanel_Parameters.ResumeLayout(false);
			this.tableLayoutPanel_Parameters.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Parameters)).EndInit();
			this.tableLayoutPanel_Results.ResumeLayout(false);
			this.tableLayoutPanel_Results.PerformLayout();
			this.groupBox_Identifier.ResumeLayout(false);
			this.groupBox_Identifier.PerformLayout();
			this.tableLayoutPanel_Identifier.ResumeLayout(false);
			this.tableLayoutPanel_Identifier.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Results)).EndInit();
			this.groupBox_Identifiers.ResumeLayout(false);
			this.groupBox_Identifiers.PerformLayout();
			this.tableLayoutPanel_Identifiers.ResumeLayout(false);
			this.tableLayoutPanel_Identifiers.PerformLayout();
			this.tableLayoutPanel_Overall.ResumeLayout(false);
			this.tableLayoutPanel_Overall.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox_EditQuery;
		private SchematicDatasetEditor.CustomControls.ImageComboBox imageComboBox_DataSource;
		internal System.Windows.Forms.Label label_DataSource;
		private System.Windows.Forms.GroupBox groupBox_Tables;
		private System.Windows.Forms.SplitContainer splitContainer_TablesQuery;
		private System.Windows.Forms.GroupBox groupBox_Query;
		internal System.Windows.Forms.Button button_Accept;
		internal System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Tables;
		private System.Windows.Forms.SplitContainer splitContainer_TablesGrid;
		private System.Windows.Forms.CheckBox systemTablesCheckBox;
		private System.Windows.Forms.ListView listView_Tables;
		private System.Windows.Forms.DataGridView dataGridView_Tables;
		private System.Windows.Forms.SplitContainer splitContainer_ParametersResults;
		private System.Windows.Forms.DataGridView dataGridView_Parameters;
		private System.Windows.Forms.Label label_Parameters;
		private System.Windows.Forms.Label label_Results;
		private System.Windows.Forms.DataGridView dataGridView_Results;
		private System.Windows.Forms.TextBox textBox_Query;
		private System.Windows.Forms.Button button_ShowResults;
		private System.Windows.Forms.Button button_AllRecords;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_TablesList;
		private System.Windows.Forms.Button button_Tables_Up;
		private System.Windows.Forms.Button button_Tables_Down;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Parameters;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Results;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Query;
		private System.Windows.Forms.Button button_Results_Up;
		private System.Windows.Forms.GroupBox groupBox_DataSource;
		private System.Windows.Forms.SplitContainer splitContainer_QueryResults;
		private System.Windows.Forms.Button button_Results_Down;
		private System.Windows.Forms.ToolTip standardToolTip;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_DataSource;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Identifier;
		internal System.Windows.Forms.Label label_Identifier;
		private SchematicDatasetEditor.CustomControls.ImageComboBox imageComboBox_Identifier;
		private System.Windows.Forms.ImageList smallImageList;
		private System.Windows.Forms.SplitContainer splitContainer_QueryIdentifiers;
		private System.Windows.Forms.GroupBox groupBox_Identifiers;
		private System.Windows.Forms.Button button_Identifiers_Left;
		private System.Windows.Forms.Button button_Identifiers_Right;
		private System.Windows.Forms.ListView listView_Identifiers_To;
		private System.Windows.Forms.ListView listView_Identifiers_From;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Identifiers;
		private System.Windows.Forms.GroupBox groupBox_Identifier;
		private System.Windows.Forms.Button button_Identifiers_Up;
		private System.Windows.Forms.Button button_Identifiers_Down;
		private System.Windows.Forms.Label label_IdentifiersFrom;
		private System.Windows.Forms.Label label_IdentifiersTo;
		private System.Windows.Forms.Button button_Identifiers_Add;
		private System.Windows.Forms.DataGridViewComboBoxColumn ParametersName;
		private System.Windows.Forms.DataGridViewCheckBoxColumn ParametersIsText;
		private System.Windows.Forms.DataGridViewTextBoxColumn ParametersTestValue;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_ObjectTree;
		private System.Windows.Forms.PictureBox pictureBox_TreeLine;
		private System.Windows.Forms.PictureBox pictureBox_Parent;
		private System.Windows.Forms.PictureBox pictureBox_Object;
		internal System.Windows.Forms.Label label_ParentName;
		internal System.Windows.Forms.Label label_ObjectName;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_EditQuery;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Overall;
	}
}
