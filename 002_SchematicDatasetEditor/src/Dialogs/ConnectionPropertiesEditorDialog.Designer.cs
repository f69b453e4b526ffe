namespace SchematicDatasetEditor.Dialogs
{
    partial class ConnectionPropertiesEditorDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionPropertiesEditorDialog));
            this.container_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.server_Label = new System.Windows.Forms.Label();
            this.server_TextBox = new System.Windows.Forms.TextBox();
            this.instance_Label = new System.Windows.Forms.Label();
            this.instance_TextBox = new System.Windows.Forms.TextBox();
            this.database_Label = new System.Windows.Forms.Label();
            this.database_TextBox = new System.Windows.Forms.TextBox();
            this.dataSources_Label = new System.Windows.Forms.Label();
            this.dataSources_ListBox = new System.Windows.Forms.ListBox();
            this.buttons_FlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.ok_Button = new System.Windows.Forms.Button();
            this.container_TableLayoutPanel.SuspendLayout();
            this.buttons_FlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // container_TableLayoutPanel
            // 
            this.container_TableLayoutPanel.ColumnCount = 2;
            this.container_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.container_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.container_TableLayoutPanel.Controls.Add(this.server_Label, 0, 0);
            this.container_TableLayoutPanel.Controls.Add(this.server_TextBox, 1, 0);
            this.container_TableLayoutPanel.Controls.Add(this.instance_Label, 0, 1);
            this.container_TableLayoutPanel.Controls.Add(this.instance_TextBox, 1, 1);
            this.container_TableLayoutPanel.Controls.Add(this.database_Label, 0, 2);
            this.container_TableLayoutPanel.Controls.Add(this.database_TextBox, 1, 2);
            this.container_TableLayoutPanel.Controls.Add(this.dataSources_Label, 0, 3);
            this.container_TableLayoutPanel.Controls.Add(this.dataSources_ListBox, 0, 4);
            this.container_TableLayoutPanel.Controls.Add(this.buttons_FlowLayoutPanel, 0, 5);
            this.container_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.container_TableLayoutPanel.Name = "container_TableLayoutPanel";
            this.container_TableLayoutPanel.RowCount = 6;
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.container_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.container_TableLayoutPanel.TabIndex = 0;
            // 
            // server_Label
            // 
            resources.ApplyResources(this.server_Label, "server_Label");
            this.server_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.server_Label.AutoSize = true;
            this.server_Label.Name = "server_Label";
            // 
            // server_TextBox
            // 
            this.server_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.server_TextBox.Name = "server_TextBox";
            this.server_TextBox.TabIndex = 0;
            this.server_TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // instance_Label
            // 
            resources.ApplyResources(this.instance_Label, "instance_Label");
            this.instance_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.instance_Label.AutoSize = true;
            this.instance_Label.Name = "instance_Label";
            // 
            // instance_TextBox
            // 
            this.instance_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instance_TextBox.Name = "instance_TextBox";
            this.instance_TextBox.TabIndex = 1;
            this.instance_TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // database_Label
            // 
            resources.ApplyResources(this.database_Label, "database_Label");
            this.database_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.database_Label.AutoSize = true;
            this.database_Label.Name = "database_Label";
            // 
            // database_TextBox
            // 
            this.database_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.database_TextBox.Name = "database_TextBox";
            this.database_TextBox.TabIndex = 2;
            // 
            // dataSources_Label
            // 
            resources.ApplyResources(this.dataSources_Label, "dataSources_Label");
            this.dataSources_Label.AutoSize = true;
            this.container_TableLayoutPanel.SetColumnSpan(this.dataSources_Label, 2);
            this.dataSources_Label.Name = "dataSources_Label";
            // 
            // dataSources_ListBox
            // 
            this.container_TableLayoutPanel.SetColumnSpan(this.dataSources_ListBox, 2);
            this.dataSources_ListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSources_ListBox.Name = "dataSources_ListBox";
            this.dataSources_ListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.dataSources_ListBox.Sorted = true;
            this.dataSources_ListBox.TabIndex = 3;
            this.dataSources_ListBox.TabStop = false;
            // 
            // buttons_FlowLayoutPanel
            // 
            this.buttons_FlowLayoutPanel.AutoSize = true;
            this.container_TableLayoutPanel.SetColumnSpan(this.buttons_FlowLayoutPanel, 2);
            this.buttons_FlowLayoutPanel.Controls.Add(this.cancel_Button);
            this.buttons_FlowLayoutPanel.Controls.Add(this.ok_Button);
            this.buttons_FlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttons_FlowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttons_FlowLayoutPanel.Name = "buttons_FlowLayoutPanel";
            this.buttons_FlowLayoutPanel.TabIndex = 4;
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.TabIndex = 1;
            this.cancel_Button.UseVisualStyleBackColor = true;
            // 
            // ok_Button
            // 
            resources.ApplyResources(this.ok_Button, "ok_Button");
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.TabIndex = 0;
            this.ok_Button.UseVisualStyleBackColor = true;
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // ConnectionPropertiesEditorDialog
            // 
            this.AcceptButton = this.ok_Button;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel_Button;
            this.ClientSize = new System.Drawing.Size(400, 320);
            this.Controls.Add(this.container_TableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 280);
            this.Name = "ConnectionPropertiesEditorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.container_TableLayoutPanel.ResumeLayout(false);
            this.container_TableLayoutPanel.PerformLayout();
            this.buttons_FlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel container_TableLayoutPanel;
        internal System.Windows.Forms.Label server_Label;
        internal System.Windows.Forms.TextBox server_TextBox;
        internal System.Windows.Forms.Label instance_Label;
        internal System.Windows.Forms.TextBox instance_TextBox;
        internal System.Windows.Forms.Label database_Label;
        internal System.Windows.Forms.TextBox database_TextBox;
        private System.Windows.Forms.Label dataSources_Label;
        internal System.Windows.Forms.ListBox dataSources_ListBox;
        private System.Windows.Forms.FlowLayoutPanel buttons_FlowLayoutPanel;
        internal System.Windows.Forms.Button cancel_Button;
        internal System.Windows.Forms.Button ok_Button;
    }
}
