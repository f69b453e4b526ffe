namespace SchematicDatasetEditor.Dialogs
{
  partial class ImportSchematicFeatureClassDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportSchematicFeatureClassDialog));
            this.import_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.import_DataGridView = new System.Windows.Forms.DataGridView();
            this.importColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.imageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aliasNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.button_ClearAll = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Accept = new System.Windows.Forms.Button();
            this.button_SelectAll = new System.Windows.Forms.Button();
            this.button_SelectUnimported = new System.Windows.Forms.Button();
            this.import_Label = new System.Windows.Forms.Label();
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.import_TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.import_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // import_TableLayoutPanel
            // 
            resources.ApplyResources(this.import_TableLayoutPanel, "import_TableLayoutPanel");
            this.import_TableLayoutPanel.Controls.Add(this.import_DataGridView, 0, 1);
            this.import_TableLayoutPanel.Controls.Add(this.button_ClearAll, 1, 2);
            this.import_TableLayoutPanel.Controls.Add(this.button_Cancel, 4, 2);
            this.import_TableLayoutPanel.Controls.Add(this.button_Accept, 3, 2);
            this.import_TableLayoutPanel.Controls.Add(this.button_SelectAll, 0, 2);
            this.import_TableLayoutPanel.Controls.Add(this.button_SelectUnimported, 2, 2);
            this.import_TableLayoutPanel.Controls.Add(this.import_Label, 0, 0);
            this.import_TableLayoutPanel.Name = "import_TableLayoutPanel";
            // 
            // import_DataGridView
            // 
            this.import_DataGridView.AllowUserToAddRows = false;
            this.import_DataGridView.AllowUserToDeleteRows = false;
            this.import_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.import_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.importColumn,
            this.imageColumn,
            this.nameColumn,
            this.aliasNameColumn,
            this.typeColumn});
            this.import_TableLayoutPanel.SetColumnSpan(this.import_DataGridView, 5);
            resources.ApplyResources(this.import_DataGridView, "import_DataGridView");
            this.import_DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.import_DataGridView.Name = "import_DataGridView";
            this.import_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.import_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // importColumn
            // 
            this.importColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.importColumn, "importColumn");
            this.importColumn.Name = "importColumn";
            this.importColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // imageColumn
            // 
            this.imageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            resources.ApplyResources(this.imageColumn, "imageColumn");
            this.imageColumn.Name = "imageColumn";
            this.imageColumn.ReadOnly = true;
            this.imageColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // nameColumn
            // 
            this.nameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            this.nameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // aliasNameColumn
            // 
            this.aliasNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.aliasNameColumn, "aliasNameColumn");
            this.aliasNameColumn.Name = "aliasNameColumn";
            this.aliasNameColumn.ReadOnly = true;
            this.aliasNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // typeColumn
            // 
            this.typeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.typeColumn, "typeColumn");
            this.typeColumn.Name = "typeColumn";
            this.typeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.typeColumn.Sorted = true;
            // 
            // button_ClearAll
            // 
            resources.ApplyResources(this.button_ClearAll, "button_ClearAll");
            this.button_ClearAll.Name = "button_ClearAll";
            this.toolTip1.SetToolTip(this.button_ClearAll, resources.GetString("button_ClearAll.ToolTip"));
            this.button_ClearAll.UseVisualStyleBackColor = true;
            this.button_ClearAll.Click += new System.EventHandler(this.button_ClearAll_Click);
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            // 
            // button_Accept
            // 
            resources.ApplyResources(this.button_Accept, "button_Accept");
            this.button_Accept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Accept.Name = "button_Accept";
            this.button_Accept.Click += new System.EventHandler(this.button_Accept_Click);
            // 
            // button_SelectAll
            // 
            resources.ApplyResources(this.button_SelectAll, "button_SelectAll");
            this.button_SelectAll.Name = "button_SelectAll";
            this.toolTip1.SetToolTip(this.button_SelectAll, resources.GetString("button_SelectAll.ToolTip"));
            this.button_SelectAll.UseVisualStyleBackColor = true;
            this.button_SelectAll.Click += new System.EventHandler(this.button_SelectAll_Click);
            // 
            // button_SelectUnimported
            // 
            resources.ApplyResources(this.button_SelectUnimported, "button_SelectUnimported");
            this.button_SelectUnimported.Name = "button_SelectUnimported";
            this.toolTip1.SetToolTip(this.button_SelectUnimported, resources.GetString("button_SelectUnimported.ToolTip"));
            this.button_SelectUnimported.UseVisualStyleBackColor = true;
            this.button_SelectUnimported.Click += new System.EventHandler(this.button_SelectUnimported_Click);
            // 
            // import_Label
            // 
            this.import_TableLayoutPanel.SetColumnSpan(this.import_Label, 5);
            resources.ApplyResources(this.import_Label, "import_Label");
            this.import_Label.Name = "import_Label";
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "SchematicDiagramTemplate");
            this.smallImageList.Images.SetKeyName(1, "ElementClassDrawing");
            this.smallImageList.Images.SetKeyName(2, "ElementClassLink");
            this.smallImageList.Images.SetKeyName(3, "ElementClassNode");
            this.smallImageList.Images.SetKeyName(4, "ElementClassNodeOnLink");
            this.smallImageList.Images.SetKeyName(5, "ElementClassSubLink");
            this.smallImageList.Images.SetKeyName(6, "GeodatabaseFeatureClassAnnotation");
            this.smallImageList.Images.SetKeyName(7, "GeodatabaseFeatureClassLine");
            this.smallImageList.Images.SetKeyName(8, "GeodatabaseFeatureClassMultipatch");
            this.smallImageList.Images.SetKeyName(9, "GeodatabaseFeatureClassMultipoint");
            this.smallImageList.Images.SetKeyName(10, "GeodatabaseFeatureClassPoint");
            this.smallImageList.Images.SetKeyName(11, "GeodatabaseFeatureClassPolygon");
            this.smallImageList.Images.SetKeyName(12, "GeodatabaseTable");
            this.smallImageList.Images.SetKeyName(13, "Question");
            // 
            // ImportSchematicFeatureClassDialog
            // 
            this.AcceptButton = this.button_Accept;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.Controls.Add(this.import_TableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportSchematicFeatureClassDialog";
            this.import_TableLayoutPanel.ResumeLayout(false);
            this.import_TableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.import_DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
        #endregion

        private System.Windows.Forms.TableLayoutPanel import_TableLayoutPanel;
        private System.Windows.Forms.DataGridView import_DataGridView;
        private System.Windows.Forms.Button button_SelectAll;
        private System.Windows.Forms.Button button_ClearAll;
        internal System.Windows.Forms.Button button_Accept;
        internal System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.ImageList smallImageList;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button_SelectUnimported;
        private System.Windows.Forms.DataGridViewCheckBoxColumn importColumn;
        private System.Windows.Forms.DataGridViewImageColumn imageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn aliasNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn typeColumn;
        private System.Windows.Forms.Label import_Label;
  }
}
