namespace UlsGump
{
    partial class FormattingControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.sampleLabel = new System.Windows.Forms.Label();
            this.columnCombo = new System.Windows.Forms.ComboBox();
            this.backColorCombo = new System.Windows.Forms.ComboBox();
            this.foreColorCombo = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.filterGrid = new UlsGump.FilterGridControl();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "1. Define the filter that will determine if an entry will be colored";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.sampleLabel);
            this.panel1.Controls.Add(this.columnCombo);
            this.panel1.Controls.Add(this.backColorCombo);
            this.panel1.Controls.Add(this.foreColorCombo);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 163);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(513, 152);
            this.panel1.TabIndex = 2;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // sampleLabel
            // 
            this.sampleLabel.AutoSize = true;
            this.sampleLabel.Location = new System.Drawing.Point(244, 43);
            this.sampleLabel.Name = "sampleLabel";
            this.sampleLabel.Size = new System.Drawing.Size(66, 13);
            this.sampleLabel.TabIndex = 3;
            this.sampleLabel.Text = "Sample Text";
            // 
            // columnCombo
            // 
            this.columnCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.columnCombo.FormattingEnabled = true;
            this.columnCombo.Location = new System.Drawing.Point(99, 116);
            this.columnCombo.Name = "columnCombo";
            this.columnCombo.Size = new System.Drawing.Size(121, 21);
            this.columnCombo.TabIndex = 8;
            this.columnCombo.SelectedIndexChanged += new System.EventHandler(this.columnCombo_SelectedIndexChanged);
            // 
            // backColorCombo
            // 
            this.backColorCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.backColorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backColorCombo.FormattingEnabled = true;
            this.backColorCombo.Location = new System.Drawing.Point(99, 40);
            this.backColorCombo.Name = "backColorCombo";
            this.backColorCombo.Size = new System.Drawing.Size(121, 21);
            this.backColorCombo.TabIndex = 2;
            this.backColorCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColorCombo_DrawItem);
            this.backColorCombo.SelectedIndexChanged += new System.EventHandler(this.ColorCombo_SelectedIndexChanged);
            // 
            // foreColorCombo
            // 
            this.foreColorCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.foreColorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.foreColorCombo.FormattingEnabled = true;
            this.foreColorCombo.Location = new System.Drawing.Point(99, 65);
            this.foreColorCombo.Name = "foreColorCombo";
            this.foreColorCombo.Size = new System.Drawing.Size(121, 21);
            this.foreColorCombo.TabIndex = 5;
            this.foreColorCombo.Visible = false;
            this.foreColorCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ColorCombo_DrawItem);
            this.foreColorCombo.SelectedIndexChanged += new System.EventHandler(this.ColorCombo_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(35, 119);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "Column:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(35, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(62, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Back Color:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(35, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Fore Color:";
            this.label3.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 89);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(412, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "3. Choose if you want the formatting to occur on a specific column or on the whole list.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(291, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "2. Choose what colors will be used when this filter is satisfied";
            // 
            // filterGrid
            // 
            this.filterGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.filterGrid.FilterGroup = null;
            this.filterGrid.Location = new System.Drawing.Point(7, 20);
            this.filterGrid.Name = "filterGrid";
            this.filterGrid.Size = new System.Drawing.Size(503, 134);
            this.filterGrid.TabIndex = 1;
            // 
            // FormattingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.filterGrid);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(513, 315);
            this.Name = "FormattingControl";
            this.Size = new System.Drawing.Size(513, 315);
            this.Load += new System.EventHandler(this.FormattingControl_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private FilterGridControl filterGrid;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox columnCombo;
        private System.Windows.Forms.ComboBox backColorCombo;
        private System.Windows.Forms.ComboBox foreColorCombo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label sampleLabel;
    }
}
