namespace SchematicDatasetEditor.CustomControls
{
    partial class EditDataSource
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDataSource));
            this.userControl_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.dataSource_GroupBox = new System.Windows.Forms.GroupBox();
            this.dataSource_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.dataSource_Name_Label = new System.Windows.Forms.Label();
            this.dataSource_Name_TextBox = new System.Windows.Forms.TextBox();
            this.connection_Description_Label = new System.Windows.Forms.Label();
            this.connection_Description_TextBox = new System.Windows.Forms.TextBox();
            this.connection_GroupBox = new System.Windows.Forms.GroupBox();
            this.connection_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.connection_Database_Label = new System.Windows.Forms.Label();
            this.connection_Database_TextBox = new System.Windows.Forms.TextBox();
            this.connection_Browse_Button = new System.Windows.Forms.Button();
            this.connection_Server_Label = new System.Windows.Forms.Label();
            this.connection_Server_TextBox = new System.Windows.Forms.TextBox();
            this.connection_Instance_Label = new System.Windows.Forms.Label();
            this.connection_Instance_TextBox = new System.Windows.Forms.TextBox();
            this.connection_User_Label = new System.Windows.Forms.Label();
            this.connection_User_TextBox = new System.Windows.Forms.TextBox();
            this.connection_Version_Label = new System.Windows.Forms.Label();
            this.connection_Version_TextBox = new System.Windows.Forms.TextBox();
            this.ok_Button = new System.Windows.Forms.Button();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.userControl_TableLayoutPanel.SuspendLayout();
            this.dataSource_GroupBox.SuspendLayout();
            this.dataSource_TableLayoutPanel.SuspendLayout();
            this.connection_GroupBox.SuspendLayout();
            this.connection_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // userControl_TableLayoutPanel
            // 
            this.userControl_TableLayoutPanel.ColumnCount = 2;
            this.userControl_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.userControl_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.userControl_TableLayoutPanel.Controls.Add(this.dataSource_GroupBox, 0, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.connection_GroupBox, 0, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.ok_Button, 0, 2);
            this.userControl_TableLayoutPanel.Controls.Add(this.cancel_Button, 1, 2);
            this.userControl_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_TableLayoutPanel.Name = "userControl_TableLayoutPanel";
            this.userControl_TableLayoutPanel.RowCount = 4;
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.userControl_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.userControl_TableLayoutPanel.TabIndex = 0;
            // 
            // dataSource_GroupBox
            // 
            resources.ApplyResources(this.dataSource_GroupBox, "dataSource_GroupBox");
            this.dataSource_GroupBox.AutoSize = true;
            this.userControl_TableLayoutPanel.SetColumnSpan(this.dataSource_GroupBox, 2);
            this.dataSource_GroupBox.Controls.Add(this.dataSource_TableLayoutPanel);
            this.dataSource_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSource_GroupBox.Name = "dataSource_GroupBox";
            this.dataSource_GroupBox.TabIndex = 0;
            this.dataSource_GroupBox.TabStop = false;
            // 
            // dataSource_TableLayoutPanel
            // 
            this.dataSource_TableLayoutPanel.AutoSize = true;
            this.dataSource_TableLayoutPanel.ColumnCount = 2;
            this.dataSource_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.dataSource_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.dataSource_TableLayoutPanel.Controls.Add(this.dataSource_Name_Label, 0, 0);
            this.dataSource_TableLayoutPanel.Controls.Add(this.dataSource_Name_TextBox, 1, 0);
            this.dataSource_TableLayoutPanel.Controls.Add(this.connection_Description_Label, 0, 1);
            this.dataSource_TableLayoutPanel.Controls.Add(this.connection_Description_TextBox, 1, 1);
            this.dataSource_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.dataSource_TableLayoutPanel.Name = "dataSource_TableLayoutPanel";
            this.dataSource_TableLayoutPanel.RowCount = 2;
            this.dataSource_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dataSource_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.dataSource_TableLayoutPanel.TabIndex = 0;
            // 
            // dataSource_Name_Label
            // 
            resources.ApplyResources(this.dataSource_Name_Label, "dataSource_Name_Label");
            this.dataSource_Name_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.dataSource_Name_Label.AutoSize = true;
            this.dataSource_Name_Label.Name = "dataSource_Name_Label";
            // 
            // dataSource_Name_TextBox
            // 
            this.dataSource_Name_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSource_Name_TextBox.Name = "dataSource_Name_TextBox";
            this.dataSource_Name_TextBox.TabIndex = 0;
            this.standardToolTip.SetToolTip(this.dataSource_Name_TextBox, resources.GetString("dataSource_Name_TextBox.ToolTip"));
            this.dataSource_Name_TextBox.TextChanged += new System.EventHandler(this.dataSource_Name_TextBox_TextChanged);
            // 
            // connection_Description_Label
            // 
            resources.ApplyResources(this.connection_Description_Label, "connection_Description_Label");
            this.connection_Description_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_Description_Label.AutoSize = true;
            this.connection_Description_Label.Name = "connection_Description_Label";
            // 
            // connection_Description_TextBox
            // 
            this.connection_Description_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_Description_TextBox.Name = "connection_Description_TextBox";
            this.connection_Description_TextBox.ReadOnly = true;
            this.connection_Description_TextBox.TabStop = false;
            // 
            // connection_GroupBox
            // 
            resources.ApplyResources(this.connection_GroupBox, "connection_GroupBox");
            this.connection_GroupBox.AutoSize = true;
            this.userControl_TableLayoutPanel.SetColumnSpan(this.connection_GroupBox, 2);
            this.connection_GroupBox.Controls.Add(this.connection_TableLayoutPanel);
            this.connection_GroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_GroupBox.Name = "connection_GroupBox";
            this.connection_GroupBox.TabIndex = 1;
            this.connection_GroupBox.TabStop = false;
            // 
            // connection_TableLayoutPanel
            // 
            this.connection_TableLayoutPanel.AutoSize = true;
            this.connection_TableLayoutPanel.ColumnCount = 3;
            this.connection_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.connection_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.connection_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Database_Label, 0, 0);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Database_TextBox, 1, 0);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Browse_Button, 2, 0);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Server_Label, 0, 1);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Server_TextBox, 1, 1);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Instance_Label, 0, 2);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Instance_TextBox, 1, 2);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_User_Label, 0, 3);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_User_TextBox, 1, 3);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Version_Label, 0, 4);
            this.connection_TableLayoutPanel.Controls.Add(this.connection_Version_TextBox, 1, 4);
            this.connection_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.connection_TableLayoutPanel.Name = "connection_TableLayoutPanel";
            this.connection_TableLayoutPanel.RowCount = 5;
            this.connection_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connection_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connection_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connection_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connection_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.connection_TableLayoutPanel.TabIndex = 0;
            // 
            // connection_Database_Label
            // 
            resources.ApplyResources(this.connection_Database_Label, "connection_Database_Label");
            this.connection_Database_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_Database_Label.AutoSize = true;
            this.connection_Database_Label.Name = "connection_Database_Label";
            // 
            // connection_Database_TextBox
            // 
            this.connection_Database_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_Database_TextBox.Name = "connection_Database_TextBox";
            this.connection_Database_TextBox.TabIndex = 0;
            this.standardToolTip.SetToolTip(this.connection_Database_TextBox, resources.GetString("connection_Database_TextBox.ToolTip"));
            this.connection_Database_TextBox.TextChanged += new System.EventHandler(this.connection_TextBox_TextChanged);
            // 
            // connection_Browse_Button
            // 
            resources.ApplyResources(this.connection_Browse_Button, "connection_Browse_Button");
            this.connection_Browse_Button.AutoSize = true;
            this.connection_Browse_Button.Name = "connection_Browse_Button";
            this.connection_Browse_Button.TabIndex = 1;
            this.standardToolTip.SetToolTip(this.connection_Browse_Button, resources.GetString("connection_Browse_Button.ToolTip"));
            this.connection_Browse_Button.UseVisualStyleBackColor = true;
            this.connection_Browse_Button.Click += new System.EventHandler(this.connection_Browse_Button_Click);
            // 
            // connection_Server_Label
            // 
            resources.ApplyResources(this.connection_Server_Label, "connection_Server_Label");
            this.connection_Server_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_Server_Label.AutoSize = true;
            this.connection_Server_Label.Name = "connection_Server_Label";
            // 
            // connection_Server_TextBox
            // 
            this.connection_Server_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_Server_TextBox.Name = "connection_Server_TextBox";
            this.connection_Server_TextBox.TabIndex = 2;
            this.connection_Server_TextBox.TextChanged += new System.EventHandler(this.connection_TextBox_TextChanged);
            // 
            // connection_Instance_Label
            // 
            resources.ApplyResources(this.connection_Instance_Label, "connection_Instance_Label");
            this.connection_Instance_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_Instance_Label.AutoSize = true;
            this.connection_Instance_Label.Name = "connection_Instance_Label";
            // 
            // connection_Instance_TextBox
            // 
            this.connection_Instance_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_Instance_TextBox.Name = "connection_Instance_TextBox";
            this.connection_Instance_TextBox.TabIndex = 3;
            this.connection_Instance_TextBox.TextChanged += new System.EventHandler(this.connection_TextBox_TextChanged);
            // 
            // connection_User_Label
            // 
            resources.ApplyResources(this.connection_User_Label, "connection_User_Label");
            this.connection_User_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_User_Label.AutoSize = true;
            this.connection_User_Label.Name = "connection_User_Label";
            // 
            // connection_User_TextBox
            // 
            this.connection_User_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_User_TextBox.Name = "connection_User_TextBox";
            this.connection_User_TextBox.TabIndex = 4;
            this.connection_User_TextBox.TextChanged += new System.EventHandler(this.connection_TextBox_TextChanged);
            // 
            // connection_Version_Label
            // 
            resources.ApplyResources(this.connection_Version_Label, "connection_Version_Label");
            this.connection_Version_Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.connection_Version_Label.AutoSize = true;
            this.connection_Version_Label.Name = "connection_Version_Label";
            // 
            // connection_Version_TextBox
            // 
            this.connection_Version_TextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connection_Version_TextBox.Name = "connection_Version_TextBox";
            this.connection_Version_TextBox.TabIndex = 5;
            this.standardToolTip.SetToolTip(this.connection_Version_TextBox, resources.GetString("connection_Version_TextBox.ToolTip"));
            this.connection_Version_TextBox.TextChanged += new System.EventHandler(this.connection_TextBox_TextChanged);
            // 
            // ok_Button
            // 
            resources.ApplyResources(this.ok_Button, "ok_Button");
            this.ok_Button.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.TabIndex = 2;
            this.ok_Button.UseVisualStyleBackColor = true;
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.TabIndex = 3;
            this.cancel_Button.UseVisualStyleBackColor = true;
            this.cancel_Button.Click += new System.EventHandler(this.cancel_Button_Click);
            // 
            // standardToolTip
            // 
            this.standardToolTip.AutoPopDelay = 8000;
            this.standardToolTip.InitialDelay = 500;
            this.standardToolTip.ReshowDelay = 100;
            // 
            // EditDataSource
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userControl_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "EditDataSource";
            this.userControl_TableLayoutPanel.ResumeLayout(false);
            this.userControl_TableLayoutPanel.PerformLayout();
            this.dataSource_GroupBox.ResumeLayout(false);
            this.dataSource_GroupBox.PerformLayout();
            this.dataSource_TableLayoutPanel.ResumeLayout(false);
            this.dataSource_TableLayoutPanel.PerformLayout();
            this.connection_GroupBox.ResumeLayout(false);
            this.connection_GroupBox.PerformLayout();
            this.connection_TableLayoutPanel.ResumeLayout(false);
            this.connection_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel userControl_TableLayoutPanel;
        private System.Windows.Forms.GroupBox dataSource_GroupBox;
        private System.Windows.Forms.TableLayoutPanel dataSource_TableLayoutPanel;
        internal System.Windows.Forms.Label dataSource_Name_Label;
        internal System.Windows.Forms.TextBox dataSource_Name_TextBox;
        internal System.Windows.Forms.Label connection_Description_Label;
        internal System.Windows.Forms.TextBox connection_Description_TextBox;
        private System.Windows.Forms.GroupBox connection_GroupBox;
        private System.Windows.Forms.TableLayoutPanel connection_TableLayoutPanel;
        internal System.Windows.Forms.Label connection_Database_Label;
        internal System.Windows.Forms.TextBox connection_Database_TextBox;
        private System.Windows.Forms.Button connection_Browse_Button;
        internal System.Windows.Forms.Label connection_Server_Label;
        internal System.Windows.Forms.TextBox connection_Server_TextBox;
        internal System.Windows.Forms.Label connection_Instance_Label;
        internal System.Windows.Forms.TextBox connection_Instance_TextBox;
        internal System.Windows.Forms.Label connection_User_Label;
        internal System.Windows.Forms.TextBox connection_User_TextBox;
        internal System.Windows.Forms.Label connection_Version_Label;
        internal System.Windows.Forms.TextBox connection_Version_TextBox;
        internal System.Windows.Forms.Button ok_Button;
        internal System.Windows.Forms.Button cancel_Button;
        private System.Windows.Forms.ToolTip standardToolTip;
    }
}
