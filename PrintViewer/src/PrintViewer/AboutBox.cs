/*
 * A fixed-size dialog that names the program and shows its assembly version with a trial notice.
 * The OK button is both the accept and the cancel button, so Enter and Escape both close the
 * dialog with DialogResult.OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace PrintViewer
{
    public class AboutBox : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Button okButton;

        protected override void Dispose (bool disposing) {
            if ( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		   this.productLabel = new System.Windows.Forms.Label();
		   this.versionLabel = new System.Windows.Forms.Label();
		   this.okButton = new System.Windows.Forms.Button();
		   this.SuspendLayout();
		   // 
		   // productLabel
		   // 
		   this.productLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
		   this.productLabel.Location = new System.Drawing.Point(12, 12);
		   this.productLabel.Name = "productLabel";
		   this.productLabel.Size = new System.Drawing.Size(260, 24);
		   this.productLabel.TabIndex = 0;
		   this.productLabel.Text = "Print Viewer";
		   // 
		   // versionLabel
		   // 
		   this.versionLabel.Location = new System.Drawing.Point(12, 44);
		   this.versionLabel.Name = "versionLabel";
		   this.versionLabel.Size = new System.Drawing.Size(260, 40);
		   this.versionLabel.TabIndex = 1;
		   // 
		   // okButton
		   // 
		   this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		   this.okButton.Location = new System.Drawing.Point(197, 92);
		   this.okButton.Name = "okButton";
		   this.okButton.Size = new System.Drawing.Size(75, 23);
		   this.okButton.TabIndex = 2;
		   this.okButton.Text = "OK";
		   this.okButton.UseVisualStyleBackColor = true;
		   // 
		   // AboutBox
		   // 
		   this.AcceptButton = this.okButton;
		   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		   this.CancelButton = this.okButton;
		   this.ClientSize = new System.Drawing.Size(284, 127);
		   this.Controls.Add(this.okButton);
		   this.Controls.Add(this.versionLabel);
		   this.Controls.Add(this.productLabel);
		   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		   this.MaximizeBox = false;
		   this.MinimizeBox = false;
		   this.Name = "AboutBox";
		   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		   this.Text = "About Print Viewer";
		   this.ResumeLayout(false);
	    }

        public AboutBox() {
            InitializeComponent();
            // This line must come after InitializeComponent, which creates versionLabel. The "\n"
            // puts the trial notice on a second line of the 40-pixel-high label.
            versionLabel.Text = "Version " + GetVersion() + "\nTrial version";
        }

        /// <summary>
        /// The version of this program, e.g. "1.0.0.0".
        /// </summary>
        public static string GetVersion() {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
