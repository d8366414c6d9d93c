using System;
using System.Drawing;
using System.Windows.Forms;

namespace AxaptaObjectWrapper
{
    public partial class Form2 : Form
    {
        private Panel panel1;
        private PictureBox pictureBox1;
        private Label label2;
        private Label label1;
        private Label label3;
        private ListBox listBoxAvailableMethods;
        private ListBox listBoxSelectedMethods;
        private Label label4;
        private Button buttonAddMethod;
        private Button buttonRemoveMethod;
        private Button buttonAddAllMethods;
        private Button buttonRemoveAllMethods;
        private GroupBox groupBox1;
        private Button buttoncancel;
        private Button buttonfinish;
        private TextBox textBoxMethodSignature;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel ( );
            this.pictureBox1 = new System.Windows.Forms.PictureBox ( );
            this.label2 = new System.Windows.Forms.Label ( );
            this.label1 = new System.Windows.Forms.Label ( );
            this.label3 = new System.Windows.Forms.Label ( );
            this.listBoxAvailableMethods = new System.Windows.Forms.ListBox ( );
            this.listBoxSelectedMethods = new System.Windows.Forms.ListBox ( );
            this.label4 = new System.Windows.Forms.Label ( );
            this.buttonAddMethod = new System.Windows.Forms.Button ( );
            this.buttonRemoveMethod = new System.Windows.Forms.Button ( );
            this.buttonAddAllMethods = new System.Windows.Forms.Button ( );
            this.buttonRemoveAllMethods = new System.Windows.Forms.Button ( );
            this.groupBox1 = new System.Windows.Forms.GroupBox ( );
            this.buttoncancel = new System.Windows.Forms.Button ( );
            this.buttonfinish = new System.Windows.Forms.Button ( );
            this.textBoxMethodSignature = new System.Windows.Forms.TextBox ( );
            this.panel1.SuspendLayout ( );
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit ( );
            this.groupBox1.SuspendLayout ( );
            this.SuspendLayout ( );
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add ( this.pictureBox1 );
            this.panel1.Controls.Add ( this.label2 );
            this.panel1.Controls.Add ( this.label1 );
            this.panel1.Location = new System.Drawing.Point ( -3, 1 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size ( 617, 76 );
            this.panel1.TabIndex = 15;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::AxaptaObjectWrapper.Resources.Wizard_Image;
            this.pictureBox1.Location = new System.Drawing.Point ( 552, 13 );
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size ( 63, 63 );
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point ( 27, 34 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size ( 469, 33 );
            this.label2.TabIndex = 1;
            this.label2.Text = "This wizard will guide you through the creation of wrapper classes for existing D" +
                "ynamics AX AOT objects.  Select the methods you would like to wrap - all or just" +
                " some.";
            this.label2.UseMnemonic = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle) ((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte) (0)) );
            this.label1.Location = new System.Drawing.Point ( 15, 8 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size ( 185, 15 );
            this.label1.TabIndex = 1;
            this.label1.Text = "Select Class/Table Methods";
            //
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point ( 9, 91 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size ( 97, 13 );
            this.label3.TabIndex = 16;
            this.label3.Text = "Available Methods:";
            // 
            // listBoxAvailableMethods
            // 
            this.listBoxAvailableMethods.DisplayMember = "Name";
            this.listBoxAvailableMethods.Location = new System.Drawing.Point ( 12, 108 );
            this.listBoxAvailableMethods.Name = "listBoxAvailableMethods";
            this.listBoxAvailableMethods.Size = new System.Drawing.Size ( 242, 173 );
            this.listBoxAvailableMethods.TabIndex = 17;
            this.listBoxAvailableMethods.ValueMember = "Name";
            this.listBoxAvailableMethods.DoubleClick += new System.EventHandler ( this.listBoxAvailableMethods_DoubleClick );
            this.listBoxAvailableMethods.Enter += new System.EventHandler ( this.listBoxAvailableMethods_Enter );
            this.listBoxAvailableMethods.SelectedIndexChanged += new System.EventHandler ( this.listBoxAvailableMethods_SelectedIndexChanged );
            // 
            // listBoxSelectedMethods
            // 
            this.listBoxSelectedMethods.DisplayMember = "Name";
            this.listBoxSelectedMethods.Location = new System.Drawing.Point ( 362, 108 );
            this.listBoxSelectedMethods.Name = "listBoxSelectedMethods";
            this.listBoxSelectedMethods.Size = new System.Drawing.Size ( 242, 173 );
            this.listBoxSelectedMethods.TabIndex = 18;
            this.listBoxSelectedMethods.ValueMember = "Name";
            this.listBoxSelectedMethods.DoubleClick += new System.EventHandler ( this.listBoxSelectedMethods_DoubleClick );
            this.listBoxSelectedMethods.Enter += new System.EventHandler ( this.listBoxSelectedMethods_Enter );
            this.listBoxSelectedMethods.SelectedIndexChanged += new System.EventHandler ( this.listBoxSelectedMethods_SelectedIndexChanged );
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point ( 359, 91 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size ( 96, 13 );
            this.label4.TabIndex = 19;
            this.label4.Text = "Selected Methods:";
            // 
            // buttonAddMethod
            // 
            this.buttonAddMethod.Location = new System.Drawing.Point ( 260, 119 );
            this.buttonAddMethod.Name = "buttonAddMethod";
            this.buttonAddMethod.Size = new System.Drawing.Size ( 96, 28 );
            this.buttonAddMethod.TabIndex = 20;
            this.buttonAddMethod.Text = "Add Method";
            this.buttonAddMethod.UseVisualStyleBackColor = true;
            this.buttonAddMethod.Click += new System.EventHandler ( this.buttonAddMethod_Click );
            // 
            // buttonRemoveMethod
            // 
            this.buttonRemoveMethod.Location = new System.Drawing.Point ( 260, 159 );
            this.buttonRemoveMethod.Name = "buttonRemoveMethod";
            this.buttonRemoveMethod.Size = new System.Drawing.Size ( 96, 28 );
            this.buttonRemoveMethod.TabIndex = 21;
            this.buttonRemoveMethod.Text = "Remove Method";
            this.buttonRemoveMethod.UseVisualStyleBackColor = true;
            this.buttonRemoveMethod.Click += new System.EventHandler ( this.buttonRemoveMethod_Click );
            // 
            // buttonAddAllMethods
            // 
            this.buttonAddAllMethods.Location = new System.Drawing.Point ( 260, 199 );
            this.buttonAddAllMethods.Name = "buttonAddAllMethods";
            this.buttonAddAllMethods.Size = new System.Drawing.Size ( 96, 28 );
            this.buttonAddAllMethods.TabIndex = 22;
            this.buttonAddAllMethods.Text = "Add All";
            this.buttonAddAllMethods.UseVisualStyleBackColor = true;
            this.buttonAddAllMethods.Click += new System.EventHandler ( this.buttonAddAllMethods_Click );
            // 
            // buttonRemoveAllMethods
            // 
            this.buttonRemoveAllMethods.Location = new System.Drawing.Point ( 260, 239 );
            this.buttonRemoveAllMethods.Name = "buttonRemoveAllMethods";
            this.buttonRemoveAllMethods.Size = new System.Drawing.Size ( 96, 28 );
            this.buttonRemoveAllMethods.TabIndex = 23;
            this.buttonRemoveAllMethods.Text = "Remove All";
            this.buttonRemoveAllMethods.UseVisualStyleBackColor = true;
            this.buttonRemoveAllMethods.Click += new System.EventHandler ( this.buttonRemoveAllMethods_Click );
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add ( this.buttoncancel );
            this.groupBox1.Controls.Add ( this.buttonfinish );
            this.groupBox1.Location = new System.Drawing.Point ( -11, 337 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size ( 643, 303 );
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            // 
            // buttoncancel
            // 
            this.buttoncancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttoncancel.Location = new System.Drawing.Point ( 398, 17 );
            this.buttoncancel.Name = "buttoncancel";
            this.buttoncancel.Size = new System.Drawing.Size ( 106, 25 );
            this.buttoncancel.TabIndex = 8;
            this.buttoncancel.Text = "Cancel";
            this.buttoncancel.UseVisualStyleBackColor = true;
            this.buttoncancel.Click += new System.EventHandler ( this.buttoncancel_Click );
            // 
            // buttonfinish
            // 
            this.buttonfinish.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonfinish.Location = new System.Drawing.Point ( 286, 17 );
            this.buttonfinish.Name = "buttonfinish";
            this.buttonfinish.Size = new System.Drawing.Size ( 106, 25 );
            this.buttonfinish.TabIndex = 0;
            this.buttonfinish.Text = "Finish";
            this.buttonfinish.UseVisualStyleBackColor = true;
            this.buttonfinish.Click += new System.EventHandler ( this.buttonfinish_Click );
            // 
            // textBoxMethodSignature
            // 
            this.textBoxMethodSignature.Font = new System.Drawing.Font ( "Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)) );
            this.textBoxMethodSignature.Location = new System.Drawing.Point ( 12, 290 );
            this.textBoxMethodSignature.Multiline = true;
            this.textBoxMethodSignature.Name = "textBoxMethodSignature";
            this.textBoxMethodSignature.ReadOnly = true;
            this.textBoxMethodSignature.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMethodSignature.Size = new System.Drawing.Size ( 591, 43 );
            this.textBoxMethodSignature.TabIndex = 25;
            this.textBoxMethodSignature.TabStop = false;
            // 
            // Form2
            // 
            this.AcceptButton = this.buttonfinish;
            this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttoncancel;
            this.ClientSize = new System.Drawing.Size ( 613, 384 );
            this.Controls.Add ( this.textBoxMethodSignature );
            this.Controls.Add ( this.groupBox1 );
            this.Controls.Add ( this.buttonRemoveAllMethods );
            this.Controls.Add ( this.buttonAddAllMethods );
            this.Controls.Add ( this.buttonRemoveMethod );
            this.Controls.Add ( this.buttonAddMethod );
            this.Controls.Add ( this.label4 );
            this.Controls.Add ( this.listBoxSelectedMethods );
            this.Controls.Add ( this.listBoxAvailableMethods );
            this.Controls.Add ( this.label3 );
            this.Controls.Add ( this.panel1 );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.ShowInTaskbar = false;
            this.Text = "Microsoft Dynamics AX Object Wrapper Wizard";
            this.Load += new System.EventHandler ( this.Form2_Load );
            this.panel1.ResumeLayout ( false );
            this.panel1.PerformLayout ( );
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit ( );
            this.groupBox1.ResumeLayout ( false );
            this.ResumeLayout ( false );
            this.PerformLayout ( );

        }

        #endregion
    }
}
