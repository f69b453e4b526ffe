namespace SchematicDatasetEditor.CustomControls
{
    partial class EditLayouts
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
                _schematicDiagramClass = null;
                _currentAlgorithm = null;
                _currentDataGridViewRow = null;
                _resUtils = null;
                _schematicUtils = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditLayouts));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle35 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle36 = new System.Windows.Forms.DataGridViewCellStyle();
            this.editAlgorithm_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.editProperties_ToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUp_ToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.moveDown_ToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.algorithms_DataGridView = new System.Windows.Forms.DataGridView();
            this.orderColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.layoutColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editableColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.visibleColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.editAlgorithm_ToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.algorithms_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // editAlgorithm_ToolStrip
            // 
            this.editAlgorithm_ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.editAlgorithm_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editProperties_ToolStripButton,
            this.toolStripSeparator1,
            this.moveUp_ToolStripButton,
            this.moveDown_ToolStripButton});
            resources.ApplyResources(this.editAlgorithm_ToolStrip, "editAlgorithm_ToolStrip");
            this.editAlgorithm_ToolStrip.Name = "editAlgorithm_ToolStrip";
            // 
            // editProperties_ToolStripButton
            // 
            this.editProperties_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editProperties_ToolStripButton, "editProperties_ToolStripButton");
            this.editProperties_ToolStripButton.Name = "editProperties_ToolStripButton";
            this.editProperties_ToolStripButton.Click += new System.EventHandler(this.editProperties_ToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // moveUp_ToolStripButton
            // 
            this.moveUp_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.moveUp_ToolStripButton, "moveUp_ToolStripButton");
            this.moveUp_ToolStripButton.Name = "moveUp_ToolStripButton";
            this.moveUp_ToolStripButton.Click += new System.EventHandler(this.moveUp_ToolStripButton_Click);
            // 
            // moveDown_ToolStripButton
            // 
            this.moveDown_ToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.moveDown_ToolStripButton, "moveDown_ToolStripButton");
            this.moveDown_ToolStripButton.Name = "moveDown_ToolStripButton";
            this.moveDown_ToolStripButton.Click += new System.EventHandler(this.moveDown_ToolStripButton_Click);
            // 
            // algorithms_DataGridView
            // 
            this.algorithms_DataGridView.AllowUserToAddRows = false;
            this.algorithms_DataGridView.AllowUserToDeleteRows = false;
            this.algorithms_DataGridView.AllowUserToResizeRows = false;
            this.algorithms_DataGridView.BackgroundColor = System.Drawing.SystemColors.Control;
            this.algorithms_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.algorithms_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.algorithms_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.orderColumn,
            this.layoutColumn,
            this.editableColumn,
            this.visibleColumn});
            resources.ApplyResources(this.algorithms_DataGridView, "algorithms_DataGridView");
            this.algorithms_DataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.algorithms_DataGridView.MultiSelect = false;
            this.algorithms_DataGridView.Name = "algorithms_DataGridView";
            this.algorithms_DataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.algorithms_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // orderColumn
            // 
            this.orderColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle35.BackColor = System.Drawing.SystemColors.Control;
            this.orderColumn.DefaultCellStyle = dataGridViewCellStyle35;
            resources.ApplyResources(this.orderColumn, "orderColumn");
            this.orderColumn.Name = "orderColumn";
            this.orderColumn.ReadOnly = true;
            this.orderColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.orderColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // layoutColumn
            // 
            this.layoutColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle36.BackColor = System.Drawing.SystemColors.Control;
            this.layoutColumn.DefaultCellStyle = dataGridViewCellStyle36;
            resources.ApplyResources(this.layoutColumn, "layoutColumn");
            this.layoutColumn.Name = "layoutColumn";
            this.layoutColumn.ReadOnly = true;
            this.layoutColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.layoutColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // editableColumn
            // 
            this.editableColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.editableColumn, "editableColumn");
            this.editableColumn.Name = "editableColumn";
            this.editableColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // visibleColumn
            // 
            this.visibleColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.visibleColumn, "visibleColumn");
            this.visibleColumn.Name = "visibleColumn";
            this.visibleColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // EditLayouts
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.algorithms_DataGridView);
            this.Controls.Add(this.editAlgorithm_ToolStrip);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(200, 100);
            this.Name = "EditLayouts";
            this.editAlgorithm_ToolStrip.ResumeLayout(false);
            this.editAlgorithm_ToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.algorithms_DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip editAlgorithm_ToolStrip;
        private System.Windows.Forms.ToolStripButton editProperties_ToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton moveUp_ToolStripButton;
        private System.Windows.Forms.ToolStripButton moveDown_ToolStripButton;
        private System.Windows.Forms.DataGridView algorithms_DataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn orderColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn layoutColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn editableColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn visibleColumn;

    }
}
