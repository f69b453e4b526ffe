namespace SchematicDatasetEditor.CustomControls
{
    partial class EditReference
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditReference));
            this.userControl_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.reference_GroupBox = new System.Windows.Forms.GroupBox();
            this.reference_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.reference_ProgId_Label = new System.Windows.Forms.Label();
            this.reference_ProgId_TextBox = new System.Windows.Forms.TextBox();
            this.usedBy_GroupBox = new System.Windows.Forms.GroupBox();
            this.usedBy_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.usedBy_ListView = new System.Windows.Forms.ListView();
            this.usedBy_Attribute_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.usedBy_Class_ColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.usedBy_Show_Button = new System.Windows.Forms.Button();
            this.ok_Button = new System.Windows.Forms.Button();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.userControl_TableLayoutPanel.SuspendLayout();
            this.reference_GroupBox.SuspendLayout();
            this.reference_TableLayoutPanel.SuspendLayout();
            this.usedBy_GroupBox.SuspendLayout();
            this.usedBy_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // userControl_TableLayoutPanel
            // 
            this.userControl_TableLayoutPanel.ColumnCount = 2;
            this.userControl_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.userControl_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.userControl_TableLayoutPanel.Controls.Add(this.reference_GroupBox, 0, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.ok_Button, 0, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.cancel_Button, 1, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.usedBy_GroupBox, 0, 2);
            this.userControl_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_TableLayoutPanel.Name = "userControl_TableLayoutPanel";
            this.userControl_TableLayoutPanel.RowCount = 3;
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.userControl_TableLayoutPanel.TabIndex = 0;
            // 
            // reference_GroupBox
            // 
            resources.ApplyResources(this.reference_GroupBox, "reference_GroupBox");
            this.reference_GroupBox.AutoSize = true;
            this.userControl_TableLayoutPanel.SetColumnSpan(this.reference_GroupBox, 2);
            this.reference_GroupBox.Controls.Add(this.reference_TableLayoutPanel);
            this.reference_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reference_GroupBox.Name = "reference_GroupBox";
            this.reference_GroupBox.TabIndex = 0;
            this.reference_GroupBox.TabStop = false;
            // 
            // reference_TableLayoutPanel
            // 
            this.reference_TableLayoutPanel.AutoSize = true;
            this.reference_TableLayoutPanel.ColumnCount = 2;
            this.reference_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.reference_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.reference_TableLayoutPanel.Controls.Add(this.reference_ProgId_Label, 0, 0);
            this.reference_TableLayoutPanel.Controls.Add(this.reference_ProgId_TextBox, 1, 0);
            this.reference_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.reference_TableLayoutPanel.Name = "reference_TableLayoutPanel";
            this.reference_TableLayoutPanel.RowCount = 1;
            this.reference_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.reference_TableLayoutPanel.TabIndex = 0;
            // 
            // reference_ProgId_Label
            // 
            resources.ApplyResources(this.reference_ProgId_Label, "reference_ProgId_Label");
            this.reference_ProgId_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.reference_ProgId_Label.AutoSize = true;
            this.reference_ProgId_Label.Name = "reference_ProgId_Label";
            // 
            // reference_ProgId_TextBox
            // 
            this.reference_ProgId_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reference_ProgId_TextBox.Name = "reference_ProgId_TextBox";
            this.reference_ProgId_TextBox.TabIndex = 0;
            this.standardToolTip.SetToolTip(this.reference_ProgId_TextBox, resources.GetString("reference_ProgId_TextBox.ToolTip"));
            this.reference_ProgId_TextBox.TextChanged += new System.EventHandler(this.reference_ProgId_TextBox_TextChanged);
            // 
            // usedBy_GroupBox
            // 
            resources.ApplyResources(this.usedBy_GroupBox, "usedBy_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.usedBy_GroupBox, 2);
            this.usedBy_GroupBox.Controls.Add(this.usedBy_TableLayoutPanel);
            this.usedBy_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usedBy_GroupBox.Name = "usedBy_GroupBox";
            this.usedBy_GroupBox.TabIndex = 3;
            this.usedBy_GroupBox.TabStop = false;
            // 
            // usedBy_TableLayoutPanel
            // 
            this.usedBy_TableLayoutPanel.ColumnCount = 1;
            this.usedBy_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.usedBy_TableLayoutPanel.Controls.Add(this.usedBy_ListView, 0, 0);
            this.usedBy_TableLayoutPanel.Controls.Add(this.usedBy_Show_Button, 0, 1);
            this.usedBy_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usedBy_TableLayoutPanel.Name = "usedBy_TableLayoutPanel";
            this.usedBy_TableLayoutPanel.RowCount = 2;
            this.usedBy_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.usedBy_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.usedBy_TableLayoutPanel.TabIndex = 0;
            // 
            // usedBy_ListView
            // 
            this.usedBy_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.usedBy_Attribute_ColumnHeader,
            this.usedBy_Class_ColumnHeader});
            this.usedBy_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usedBy_ListView.FullRowSelect = true;
            this.usedBy_ListView.HideSelection = false;
            this.usedBy_ListView.MultiSelect = false;
            this.usedBy_ListView.Name = "usedBy_ListView";
            this.usedBy_ListView.TabIndex = 0;
            this.usedBy_ListView.UseCompatibleStateImageBehavior = false;
            this.usedBy_ListView.View = System.Windows.Forms.View.Details;
            this.usedBy_ListView.SelectedIndexChanged += new System.EventHandler(this.usedBy_ListView_SelectedIndexChanged);
            this.usedBy_ListView.DoubleClick += new System.EventHandler(this.usedBy_Show_Button_Click);
            // 
            // usedBy_Attribute_ColumnHeader
            // 
            resources.ApplyResources(this.usedBy_Attribute_ColumnHeader, "usedBy_Attribute_ColumnHeader");
            this.usedBy_Attribute_ColumnHeader.Width = 180;
            // 
            // usedBy_Class_ColumnHeader
            // 
            resources.ApplyResources(this.usedBy_Class_ColumnHeader, "usedBy_Class_ColumnHeader");
            this.usedBy_Class_ColumnHeader.Width = 180;
            // 
            // usedBy_Show_Button
            // 
            resources.ApplyResources(this.usedBy_Show_Button, "usedBy_Show_Button");
            this.usedBy_Show_Button.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.usedBy_Show_Button.AutoSize = true;
            this.usedBy_Show_Button.Name = "usedBy_Show_Button";
            this.usedBy_Show_Button.TabIndex = 1;
            this.standardToolTip.SetToolTip(this.usedBy_Show_Button, resources.GetString("usedBy_Show_Button.ToolTip"));
            this.usedBy_Show_Button.UseVisualStyleBackColor = true;
            this.usedBy_Show_Button.Click += new System.EventHandler(this.usedBy_Show_Button_Click);
            // 
            // ok_Button
            // 
            resources.ApplyResources(this.ok_Button, "ok_Button");
            this.ok_Button.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.TabIndex = 1;
            this.ok_Button.UseVisualStyleBackColor = true;
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.TabIndex = 2;
            this.cancel_Button.UseVisualStyleBackColor = true;
            this.cancel_Button.Click += new System.EventHandler(this.cancel_Button_Click);
            // 
            // standardToolTip
            // 
            this.standardToolTip.AutoPopDelay = 8000;
            this.standardToolTip.InitialDelay = 500;
            this.standardToolTip.ReshowDelay = 100;
            // 
            // EditReference
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userControl_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "EditReference";
            this.userControl_TableLayoutPanel.ResumeLayout(false);
            this.userControl_TableLayoutPanel.PerformLayout();
            this.reference_GroupBox.ResumeLayout(false);
            this.reference_GroupBox.PerformLayout();
            this.reference_TableLayoutPanel.ResumeLayout(false);
            this.reference_TableLayoutPanel.PerformLayout();
            this.usedBy_GroupBox.ResumeLayout(false);
            this.usedBy_TableLayoutPanel.ResumeLayout(false);
            this.usedBy_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel userControl_TableLayoutPanel;
        private System.Windows.Forms.GroupBox reference_GroupBox;
        private System.Windows.Forms.TableLayoutPanel reference_TableLayoutPanel;
        internal System.Windows.Forms.Label reference_ProgId_Label;
        internal System.Windows.Forms.TextBox reference_ProgId_TextBox;
        private System.Windows.Forms.GroupBox usedBy_GroupBox;
        private System.Windows.Forms.TableLayoutPanel usedBy_TableLayoutPanel;
        internal System.Windows.Forms.ListView usedBy_ListView;
        private System.Windows.Forms.ColumnHeader usedBy_Attribute_ColumnHeader;
        private System.Windows.Forms.ColumnHeader usedBy_Class_ColumnHeader;
        internal System.Windows.Forms.Button usedBy_Show_Button;
        internal System.Windows.Forms.Button ok_Button;
        internal System.Windows.Forms.Button cancel_Button;
        private System.Windows.Forms.ToolTip standardToolTip;
    }
}
