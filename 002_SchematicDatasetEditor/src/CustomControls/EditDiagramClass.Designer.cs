namespace SchematicDatasetEditor.CustomControls
{
    partial class EditDiagramClass
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDiagramClass));
            this.builder_GroupBox = new System.Windows.Forms.GroupBox();
            this.builder_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.builder_Properties_Button = new System.Windows.Forms.Button();
            this.builder_Other_ImageComboBox = new ImageComboBox();
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.builder_RadioButton_Other = new System.Windows.Forms.RadioButton();
            this.builder_RadioButton_Standard = new System.Windows.Forms.RadioButton();
            this.builder_RadioButton_XML = new System.Windows.Forms.RadioButton();
            this.builder_RadioButton_NetworkDataset = new System.Windows.Forms.RadioButton();
            this.diagramClass_GroupBox = new System.Windows.Forms.GroupBox();
            this.diagramClass_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.diagramClass_Name_Label = new System.Windows.Forms.Label();
            this.diagramClass_Name_TextBox = new System.Windows.Forms.TextBox();
            this.diagramClass_Layout_ImageComboBox = new ImageComboBox();
            this.diagramClass_Layout_Label = new System.Windows.Forms.Label();
            this.diagramClass_Layout_Button = new System.Windows.Forms.Button();
            this.diagramClass_DefaultNodeClass_ImageComboBox = new ImageComboBox();
            this.diagramClass_DefaultNodeClass_Label = new System.Windows.Forms.Label();
            this.diagramClass_AlwaysLoadDiagrams_CheckBox = new System.Windows.Forms.CheckBox();
            this.cancel_Button = new System.Windows.Forms.Button();
            this.ok_Button = new System.Windows.Forms.Button();
            this.userControl_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.query_GroupBox = new System.Windows.Forms.GroupBox();
            this.query_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.query_TextBox = new System.Windows.Forms.TextBox();
            this.editQuery_Button = new System.Windows.Forms.Button();
            this.titleToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.standardToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.builder_GroupBox.SuspendLayout();
            this.builder_TableLayoutPanel.SuspendLayout();
            this.diagramClass_GroupBox.SuspendLayout();
            this.diagramClass_TableLayoutPanel.SuspendLayout();
            this.userControl_TableLayoutPanel.SuspendLayout();
            this.query_GroupBox.SuspendLayout();
            this.query_TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // builder_GroupBox
            // 
            resources.ApplyResources(this.builder_GroupBox, "builder_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.builder_GroupBox, 2);
            this.builder_GroupBox.Controls.Add(this.builder_TableLayoutPanel);
            this.builder_GroupBox.Name = "builder_GroupBox";
            this.builder_GroupBox.TabStop = false;
            // 
            // builder_TableLayoutPanel
            // 
            resources.ApplyResources(this.builder_TableLayoutPanel, "builder_TableLayoutPanel");
            this.builder_TableLayoutPanel.Controls.Add(this.builder_Properties_Button, 1, 0);
            this.builder_TableLayoutPanel.Controls.Add(this.builder_Other_ImageComboBox, 0, 4);
            this.builder_TableLayoutPanel.Controls.Add(this.builder_RadioButton_Other, 0, 3);
            this.builder_TableLayoutPanel.Controls.Add(this.builder_RadioButton_Standard, 0, 0);
            this.builder_TableLayoutPanel.Controls.Add(this.builder_RadioButton_XML, 0, 2);
            this.builder_TableLayoutPanel.Controls.Add(this.builder_RadioButton_NetworkDataset, 0, 1);
            this.builder_TableLayoutPanel.Name = "builder_TableLayoutPanel";
            // 
            // builder_Properties_Button
            // 
            resources.ApplyResources(this.builder_Properties_Button, "builder_Properties_Button");
            this.builder_Properties_Button.Name = "builder_Properties_Button";
            this.builder_TableLayoutPanel.SetRowSpan(this.builder_Properties_Button, 3);
            this.standardToolTip.SetToolTip(this.builder_Properties_Button, resources.GetString("builder_Properties_Button.ToolTip"));
            this.builder_Properties_Button.UseVisualStyleBackColor = true;
            this.builder_Properties_Button.Click += new System.EventHandler(this.editProperties_Button_Click);
            // 
            // builder_Other_ImageComboBox
            // 
            resources.ApplyResources(this.builder_Other_ImageComboBox, "builder_Other_ImageComboBox");
            this.builder_TableLayoutPanel.SetColumnSpan(this.builder_Other_ImageComboBox, 2);
            this.builder_Other_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.builder_Other_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.builder_Other_ImageComboBox.FormattingEnabled = true;
            this.builder_Other_ImageComboBox.ImageList = this.smallImageList;
            this.builder_Other_ImageComboBox.Name = "builder_Other_ImageComboBox";
            this.builder_Other_ImageComboBox.Sorted = true;
            this.builder_Other_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.builder_Other_ImageComboBox_SelectedIndexChanged);
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "ElementClassDrawing");
            this.smallImageList.Images.SetKeyName(1, "ElementClassLink");
            this.smallImageList.Images.SetKeyName(2, "ElementClassNode");
            this.smallImageList.Images.SetKeyName(3, "ElementClassNodeOnLink");
            this.smallImageList.Images.SetKeyName(4, "ElementClassSubLink");
            this.smallImageList.Images.SetKeyName(5, "GeodatabaseFeatureClassAnnotation");
            this.smallImageList.Images.SetKeyName(6, "GeodatabaseFeatureClassDimension");
            this.smallImageList.Images.SetKeyName(7, "GeodatabaseFeatureClassEmpty");
            this.smallImageList.Images.SetKeyName(8, "GeodatabaseFeatureClassLine");
            this.smallImageList.Images.SetKeyName(9, "GeodatabaseFeatureClassMultipatch");
            this.smallImageList.Images.SetKeyName(10, "GeodatabaseFeatureClassMultipoint");
            this.smallImageList.Images.SetKeyName(11, "GeodatabaseFeatureClassPoint");
            this.smallImageList.Images.SetKeyName(12, "GeodatabaseFeatureClassPolygon");
            this.smallImageList.Images.SetKeyName(13, "GeodatabaseRaster");
            this.smallImageList.Images.SetKeyName(14, "GeodatabaseTable");
            this.smallImageList.Images.SetKeyName(15, "SchematicBuilder");
            this.smallImageList.Images.SetKeyName(16, "Question");
            // 
            // builder_RadioButton_Other
            // 
            resources.ApplyResources(this.builder_RadioButton_Other, "builder_RadioButton_Other");
            this.builder_RadioButton_Other.Name = "builder_RadioButton_Other";
            this.titleToolTip.SetToolTip(this.builder_RadioButton_Other, resources.GetString("builder_RadioButton_Other.ToolTip"));
            this.builder_RadioButton_Other.UseVisualStyleBackColor = true;
            this.builder_RadioButton_Other.CheckedChanged += new System.EventHandler(this.builder_RadioButton_Other_CheckedChanged);
            // 
            // builder_RadioButton_Standard
            // 
            resources.ApplyResources(this.builder_RadioButton_Standard, "builder_RadioButton_Standard");
            this.builder_RadioButton_Standard.Name = "builder_RadioButton_Standard";
            this.titleToolTip.SetToolTip(this.builder_RadioButton_Standard, resources.GetString("builder_RadioButton_Standard.ToolTip"));
            this.builder_RadioButton_Standard.UseVisualStyleBackColor = true;
            // 
            // builder_RadioButton_XML
            // 
            resources.ApplyResources(this.builder_RadioButton_XML, "builder_RadioButton_XML");
            this.builder_RadioButton_XML.Name = "builder_RadioButton_XML";
            this.titleToolTip.SetToolTip(this.builder_RadioButton_XML, resources.GetString("builder_RadioButton_XML.ToolTip"));
            this.builder_RadioButton_XML.UseVisualStyleBackColor = true;
            // 
            // builder_RadioButton_NetworkDataset
            // 
            resources.ApplyResources(this.builder_RadioButton_NetworkDataset, "builder_RadioButton_NetworkDataset");
            this.builder_RadioButton_NetworkDataset.Name = "builder_RadioButton_NetworkDataset";
            this.titleToolTip.SetToolTip(this.builder_RadioButton_NetworkDataset, resources.GetString("builder_RadioButton_NetworkDataset.ToolTip"));
            this.builder_RadioButton_NetworkDataset.UseVisualStyleBackColor = true;
            // 
            // diagramClass_GroupBox
            // 
            resources.ApplyResources(this.diagramClass_GroupBox, "diagramClass_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.diagramClass_GroupBox, 2);
            this.diagramClass_GroupBox.Controls.Add(this.diagramClass_TableLayoutPanel);
            this.diagramClass_GroupBox.Name = "diagramClass_GroupBox";
            this.diagramClass_GroupBox.TabStop = false;
            // 
            // diagramClass_TableLayoutPanel
            // 
            resources.ApplyResources(this.diagramClass_TableLayoutPanel, "diagramClass_TableLayoutPanel");
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_Name_Label, 0, 0);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_Name_TextBox, 1, 0);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_Layout_ImageComboBox, 1, 1);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_Layout_Label, 0, 1);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_Layout_Button, 2, 1);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_DefaultNodeClass_ImageComboBox, 1, 2);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_DefaultNodeClass_Label, 0, 2);
            this.diagramClass_TableLayoutPanel.Controls.Add(this.diagramClass_AlwaysLoadDiagrams_CheckBox, 1, 3);
            this.diagramClass_TableLayoutPanel.Name = "diagramClass_TableLayoutPanel";
            // 
            // diagramClass_Name_Label
            // 
            resources.ApplyResources(this.diagramClass_Name_Label, "diagramClass_Name_Label");
            this.diagramClass_Name_Label.Name = "diagramClass_Name_Label";
            // 
            // diagramClass_Name_TextBox
            // 
            resources.ApplyResources(this.diagramClass_Name_TextBox, "diagramClass_Name_TextBox");
            this.diagramClass_TableLayoutPanel.SetColumnSpan(this.diagramClass_Name_TextBox, 2);
            this.diagramClass_Name_TextBox.Name = "diagramClass_Name_TextBox";
            this.diagramClass_Name_TextBox.TextChanged += new System.EventHandler(this.diagramClass_Name_TextBox_TextChanged);
            // 
            // diagramClass_Layout_ImageComboBox
            // 
            resources.ApplyResources(this.diagramClass_Layout_ImageComboBox, "diagramClass_Layout_ImageComboBox");
            this.diagramClass_Layout_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.diagramClass_Layout_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.diagramClass_Layout_ImageComboBox.FormattingEnabled = true;
            this.diagramClass_Layout_ImageComboBox.ImageList = null;
            this.diagramClass_Layout_ImageComboBox.Name = "diagramClass_Layout_ImageComboBox";
            this.diagramClass_Layout_ImageComboBox.Sorted = true;
            this.diagramClass_Layout_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.diagramClass_Algorithm_ImageComboBox_SelectedIndexChanged);
            // 
            // diagramClass_Layout_Label
            // 
            resources.ApplyResources(this.diagramClass_Layout_Label, "diagramClass_Layout_Label");
            this.diagramClass_Layout_Label.Name = "diagramClass_Layout_Label";
            // 
            // diagramClass_Layout_Button
            // 
            resources.ApplyResources(this.diagramClass_Layout_Button, "diagramClass_Layout_Button");
            this.diagramClass_Layout_Button.Name = "diagramClass_Layout_Button";
            this.standardToolTip.SetToolTip(this.diagramClass_Layout_Button, resources.GetString("diagramClass_Layout_Button.ToolTip"));
            this.diagramClass_Layout_Button.UseVisualStyleBackColor = true;
            this.diagramClass_Layout_Button.Click += new System.EventHandler(this.diagramClass_Layout_Button_Click);
            // 
            // diagramClass_DefaultNodeClass_ImageComboBox
            // 
            resources.ApplyResources(this.diagramClass_DefaultNodeClass_ImageComboBox, "diagramClass_DefaultNodeClass_ImageComboBox");
            this.diagramClass_TableLayoutPanel.SetColumnSpan(this.diagramClass_DefaultNodeClass_ImageComboBox, 2);
            this.diagramClass_DefaultNodeClass_ImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.diagramClass_DefaultNodeClass_ImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.diagramClass_DefaultNodeClass_ImageComboBox.FormattingEnabled = true;
            this.diagramClass_DefaultNodeClass_ImageComboBox.ImageList = this.smallImageList;
            this.diagramClass_DefaultNodeClass_ImageComboBox.Name = "diagramClass_DefaultNodeClass_ImageComboBox";
            this.diagramClass_DefaultNodeClass_ImageComboBox.Sorted = true;
            this.diagramClass_DefaultNodeClass_ImageComboBox.SelectedIndexChanged += new System.EventHandler(this.diagramClass_DefaultNode_ImageComboBox_SelectedIndexChanged);
            // 
            // diagramClass_DefaultNodeClass_Label
            // 
            resources.ApplyResources(this.diagramClass_DefaultNodeClass_Label, "diagramClass_DefaultNodeClass_Label");
            this.diagramClass_DefaultNodeClass_Label.Name = "diagramClass_DefaultNodeClass_Label";
            // 
            // diagramClass_AlwaysLoadDiagrams_CheckBox
            // 
            resources.ApplyResources(this.diagramClass_AlwaysLoadDiagrams_CheckBox, "diagramClass_AlwaysLoadDiagrams_CheckBox");
            this.diagramClass_TableLayoutPanel.SetColumnSpan(this.diagramClass_AlwaysLoadDiagrams_CheckBox, 2);
            this.diagramClass_AlwaysLoadDiagrams_CheckBox.Name = "diagramClass_AlwaysLoadDiagrams_CheckBox";
            this.diagramClass_AlwaysLoadDiagrams_CheckBox.UseVisualStyleBackColor = true;
            this.diagramClass_AlwaysLoadDiagrams_CheckBox.CheckedChanged += new System.EventHandler(this.diagramClass_AlwaysLoadDiagrams_CheckBox_CheckedChanged);
            // 
            // cancel_Button
            // 
            resources.ApplyResources(this.cancel_Button, "cancel_Button");
            this.cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.Click += new System.EventHandler(this.cancel_Button_Click);
            // 
            // ok_Button
            // 
            resources.ApplyResources(this.ok_Button, "ok_Button");
            this.ok_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_Button.Name = "ok_Button";
            this.ok_Button.Click += new System.EventHandler(this.ok_Button_Click);
            // 
            // userControl_TableLayoutPanel
            // 
            resources.ApplyResources(this.userControl_TableLayoutPanel, "userControl_TableLayoutPanel");
            this.userControl_TableLayoutPanel.Controls.Add(this.query_GroupBox, 0, 2);
            this.userControl_TableLayoutPanel.Controls.Add(this.diagramClass_GroupBox, 0, 0);
            this.userControl_TableLayoutPanel.Controls.Add(this.builder_GroupBox, 0, 1);
            this.userControl_TableLayoutPanel.Controls.Add(this.cancel_Button, 1, 3);
            this.userControl_TableLayoutPanel.Controls.Add(this.ok_Button, 0, 3);
            this.userControl_TableLayoutPanel.Name = "userControl_TableLayoutPanel";
            // 
            // query_GroupBox
            // 
            resources.ApplyResources(this.query_GroupBox, "query_GroupBox");
            this.userControl_TableLayoutPanel.SetColumnSpan(this.query_GroupBox, 2);
            this.query_GroupBox.Controls.Add(this.query_TableLayoutPanel);
            this.query_GroupBox.Name = "query_GroupBox";
            this.query_GroupBox.TabStop = false;
            // 
            // query_TableLayoutPanel
            // 
            resources.ApplyResources(this.query_TableLayoutPanel, "query_TableLayoutPanel");
            this.query_TableLayoutPanel.Controls.Add(this.query_TextBox, 1, 0);
            this.query_TableLayoutPanel.Controls.Add(this.editQuery_Button, 0, 0);
            this.query_TableLayoutPanel.Name = "query_TableLayoutPanel";
            // 
            // query_TextBox
            // 
            resources.ApplyResources(this.query_TextBox, "query_TextBox");
            this.query_TextBox.Name = "query_TextBox";
            this.query_TextBox.ReadOnly = true;
            this.query_TextBox.TabStop = false;
            // 
            // editQuery_Button
            // 
            resources.ApplyResources(this.editQuery_Button, "editQuery_Button");
            this.editQuery_Button.Name = "editQuery_Button";
            this.standardToolTip.SetToolTip(this.editQuery_Button, resources.GetString("editQuery_Button.ToolTip"));
            this.editQuery_Button.UseVisualStyleBackColor = true;
            this.editQuery_Button.Click += new System.EventHandler(this.editQuery_Button_Click);
            // 
            // titleToolTip
            // 
            this.titleToolTip.AutoPopDelay = 6000;
            this.titleToolTip.InitialDelay = 500;
            this.titleToolTip.ReshowDelay = 100;
            // 
            // standardToolTip
            // 
            this.standardToolTip.AutoPopDelay = 8000;
            this.standardToolTip.InitialDelay = 500;
            this.standardToolTip.ReshowDelay = 100;
            // 
            // EditDiagramClass
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.userControl_TableLayoutPanel);
            this.DoubleBuffered = true;
            this.Name = "EditDiagramClass";
            this.builder_GroupBox.ResumeLayout(false);
            this.builder_GroupBox.PerformLayout();
            this.builder_TableLayoutPanel.ResumeLayout(false);
            this.builder_TableLayoutPanel.PerformLayout();
            this.diagramClass_GroupBox.ResumeLayout(false);
            this.diagramClass_GroupBox.PerformLayout();
            this.diagramClass_TableLayoutPanel.ResumeLayout(false);
            this.diagramClass_TableLayoutPanel.PerformLayout();
            this.userControl_TableLayoutPanel.ResumeLayout(false);
            this.userControl_TableLayoutPanel.PerformLayout();
            this.query_GroupBox.ResumeLayout(false);
            this.query_GroupBox.PerformLayout();
            this.query_TableLayoutPanel.ResumeLayout(false);
            this.query_TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox builder_GroupBox;
        private System.Windows.Forms.Button builder_Properties_Button;
        private System.Windows.Forms.RadioButton builder_RadioButton_XML;
        private System.Windows.Forms.RadioButton builder_RadioButton_NetworkDataset;
        private System.Windows.Forms.RadioButton builder_RadioButton_Standard;
        private System.Windows.Forms.GroupBox diagramClass_GroupBox;
        internal System.Windows.Forms.TextBox diagramClass_Name_TextBox;
        internal System.Windows.Forms.Label diagramClass_Name_Label;
        private ImageComboBox diagramClass_Layout_ImageComboBox;
        internal System.Windows.Forms.Label diagramClass_Layout_Label;
        private System.Windows.Forms.TableLayoutPanel diagramClass_TableLayoutPanel;
        internal System.Windows.Forms.Button ok_Button;
        private System.Windows.Forms.TableLayoutPanel userControl_TableLayoutPanel;
        private System.Windows.Forms.ToolTip titleToolTip;
        internal System.Windows.Forms.Button cancel_Button;
        private System.Windows.Forms.GroupBox query_GroupBox;
        private System.Windows.Forms.TableLayoutPanel query_TableLayoutPanel;
        private System.Windows.Forms.TextBox query_TextBox;
        private System.Windows.Forms.Button editQuery_Button;
        private ImageComboBox builder_Other_ImageComboBox;
        private System.Windows.Forms.RadioButton builder_RadioButton_Other;
        private System.Windows.Forms.ToolTip standardToolTip;
        private System.Windows.Forms.Button diagramClass_Layout_Button;
        private ImageComboBox diagramClass_DefaultNodeClass_ImageComboBox;
        private System.Windows.Forms.Label diagramClass_DefaultNodeClass_Label;
        private System.Windows.Forms.CheckBox diagramClass_AlwaysLoadDiagrams_CheckBox;
        internal System.Windows.Forms.ImageList smallImageList;
        private System.Windows.Forms.TableLayoutPanel builder_TableLayoutPanel;
    }
}
