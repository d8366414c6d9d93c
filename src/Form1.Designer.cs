namespace AxaptaObjectWrapper
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxClassName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxClassFile = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttoncancel = new System.Windows.Forms.Button();
            this.buttonfinish = new System.Windows.Forms.Button();
            this.progressBarText = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.RefreshAOT = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxUnlimitedRecursion = new System.Windows.Forms.CheckBox();
            this.updownMaxRecursion = new System.Windows.Forms.NumericUpDown();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.buttonStopAotRefresh = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updownMaxRecursion)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(-3, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(619, 78);
            this.panel1.TabIndex = 14;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = Resources.Wizard_Image;
            this.pictureBox1.Location = new System.Drawing.Point(554, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(63, 63);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(469, 39);
            this.label2.TabIndex = 1;
            this.label2.Text = "Select a Microsoft Dynamics AX object to wrap.";
            this.label2.UseMnemonic = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Objects";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Class name:";
            // 
            // textBoxClassName
            // 
            this.textBoxClassName.Location = new System.Drawing.Point(15, 116);
            this.textBoxClassName.Name = "textBoxClassName";
            this.textBoxClassName.Size = new System.Drawing.Size(270, 20);
            this.textBoxClassName.TabIndex = 1;
            this.textBoxClassName.TextChanged += new System.EventHandler(this.textBoxClassName_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 148);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = ".cs file:";
            // 
            // textBoxClassFile
            // 
            this.textBoxClassFile.Location = new System.Drawing.Point(15, 164);
            this.textBoxClassFile.Name = "textBoxClassFile";
            this.textBoxClassFile.Size = new System.Drawing.Size(270, 20);
            this.textBoxClassFile.TabIndex = 3;
            this.textBoxClassFile.TextChanged += new System.EventHandler(this.textBoxClassFile_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(317, 100);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "AOT objects:";
            // 
            // treeView1
            // 
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(320, 116);
            this.treeView1.Name = "treeView1";
            this.treeView1.ShowLines = false;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(281, 202);
            this.treeView1.TabIndex = 12;
            this.treeView1.Enter += new System.EventHandler(this.treeView1_Enter);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.treeView1_KeyPress);
            this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.Click += new System.EventHandler(this.treeView1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttoncancel);
            this.groupBox1.Controls.Add(this.buttonfinish);
            this.groupBox1.Controls.Add(this.progressBarText);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Location = new System.Drawing.Point(-11, 333);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(643, 307);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            // 
            // buttoncancel
            // 
            this.buttoncancel.Location = new System.Drawing.Point(398, 17);
            this.buttoncancel.Name = "buttoncancel";
            this.buttoncancel.Size = new System.Drawing.Size(106, 25);
            this.buttoncancel.TabIndex = 8;
            this.buttoncancel.Text = "Cancel";
            this.buttoncancel.UseVisualStyleBackColor = true;
            this.buttoncancel.Click += new System.EventHandler(this.buttoncancel_Click);
            // 
            // buttonfinish
            // 
            this.buttonfinish.Location = new System.Drawing.Point(286, 17);
            this.buttonfinish.Name = "buttonfinish";
            this.buttonfinish.Size = new System.Drawing.Size(106, 25);
            this.buttonfinish.TabIndex = 0;
            this.buttonfinish.Text = "Next";
            this.buttonfinish.UseVisualStyleBackColor = true;
            this.buttonfinish.Click += new System.EventHandler(this.buttonfinish_Click);
            // 
            // progressBarText
            // 
            this.progressBarText.AutoSize = true;
            this.progressBarText.Location = new System.Drawing.Point(23, 10);
            this.progressBarText.Name = "progressBarText";
            this.progressBarText.Size = new System.Drawing.Size(84, 13);
            this.progressBarText.TabIndex = 9;
            this.progressBarText.Text = "progressBarText";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(23, 26);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(251, 16);
            this.progressBar1.TabIndex = 10;
            // 
            // RefreshAOT
            // 
            this.RefreshAOT.Location = new System.Drawing.Point(15, 269);
            this.RefreshAOT.Name = "RefreshAOT";
            this.RefreshAOT.Size = new System.Drawing.Size(129, 28);
            this.RefreshAOT.TabIndex = 8;
            this.RefreshAOT.Text = "Refresh AOT objects";
            this.RefreshAOT.UseVisualStyleBackColor = true;
            this.RefreshAOT.Click += new System.EventHandler(this.RefreshAOT_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 204);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(198, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Max recursion level for dependent types:";
            // 
            // checkBoxUnlimitedRecursion
            // 
            this.checkBoxUnlimitedRecursion.AutoSize = true;
            this.checkBoxUnlimitedRecursion.Location = new System.Drawing.Point(121, 223);
            this.checkBoxUnlimitedRecursion.Name = "checkBoxUnlimitedRecursion";
            this.checkBoxUnlimitedRecursion.Size = new System.Drawing.Size(115, 17);
            this.checkBoxUnlimitedRecursion.TabIndex = 6;
            this.checkBoxUnlimitedRecursion.Text = "Unlimited recursion";
            this.checkBoxUnlimitedRecursion.UseVisualStyleBackColor = true;
            this.checkBoxUnlimitedRecursion.CheckedChanged += new System.EventHandler(this.checkBoxUnlimited_CheckedChanged);
            // 
            // updownMaxRecursion
            // 
            this.updownMaxRecursion.Location = new System.Drawing.Point(15, 221);
            this.updownMaxRecursion.Name = "updownMaxRecursion";
            this.updownMaxRecursion.Size = new System.Drawing.Size(78, 20);
            this.updownMaxRecursion.TabIndex = 5;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // buttonStopAotRefresh
            // 
            this.buttonStopAotRefresh.Location = new System.Drawing.Point(156, 269);
            this.buttonStopAotRefresh.Name = "buttonStopAotRefresh";
            this.buttonStopAotRefresh.Size = new System.Drawing.Size(129, 28);
            this.buttonStopAotRefresh.TabIndex = 16;
            this.buttonStopAotRefresh.Text = "Stop AOT Refresh";
            this.buttonStopAotRefresh.UseVisualStyleBackColor = true;
            this.buttonStopAotRefresh.Click += new System.EventHandler(this.buttonStopAotRefresh_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(613, 384);
            this.Controls.Add(this.buttonStopAotRefresh);
            this.Controls.Add(this.updownMaxRecursion);
            this.Controls.Add(this.checkBoxUnlimitedRecursion);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.RefreshAOT);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxClassFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxClassName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.Text = "Microsoft Dynamics AX Object Wrapper Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.updownMaxRecursion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxClassName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxClassFile;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttoncancel;
        private System.Windows.Forms.Button buttonfinish;
        private System.Windows.Forms.Button RefreshAOT;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxUnlimitedRecursion;
        private System.Windows.Forms.Label progressBarText;
        private System.Windows.Forms.NumericUpDown updownMaxRecursion;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button buttonStopAotRefresh;
    }
}
