/*
 * Shows a fixed-size trial dialog with a bold heading and the caller's message. OK is both the
 * accept and the cancel button, so Enter and Esc each close it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace PrintViewer
{
    public class TrialNagScreen : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label trialLabel;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button okButton;

        protected override void Dispose (bool disposing) {
            if ( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		   this.trialLabel = new System.Windows.Forms.Label();
		   this.messageLabel = new System.Windows.Forms.Label();
		   this.okButton = new System.Windows.Forms.Button();
		   this.SuspendLayout();
		   // 
		   // trialLabel
		   // 
		   this.trialLabel.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
		   this.trialLabel.Location = new System.Drawing.Point(12, 12);
		   this.trialLabel.Name = "trialLabel";
		   this.trialLabel.Size = new System.Drawing.Size(360, 20);
		   this.trialLabel.TabIndex = 0;
		   this.trialLabel.Text = "Print Viewer - Trial Version";
		   // 
		   // messageLabel
		   // 
		   this.messageLabel.Location = new System.Drawing.Point(12, 42);
		   this.messageLabel.Name = "messageLabel";
		   this.messageLabel.Size = new System.Drawing.Size(360, 60);
		   this.messageLabel.TabIndex = 1;
		   // 
		   // okButton
		   // 
		   this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		   this.okButton.Location = new System.Drawing.Point(297, 110);
		   this.okButton.Name = "okButton";
		   this.okButton.Size = new System.Drawing.Size(75, 23);
		   this.okButton.TabIndex = 2;
		   this.okButton.Text = "OK";
		   this.okButton.UseVisualStyleBackColor = true;
		   // 
		   // TrialNagScreen
		   // 
		   this.AcceptButton = this.okButton;
		   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		   this.CancelButton = this.okButton;
		   this.ClientSize = new System.Drawing.Size(384, 145);
		   this.Controls.Add(this.okButton);
		   this.Controls.Add(this.messageLabel);
		   this.Controls.Add(this.trialLabel);
		   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		   this.MaximizeBox = false;
		   this.MinimizeBox = false;
		   this.Name = "TrialNagScreen";
		   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		   this.Text = "Trial Version";
		   this.ResumeLayout(false);
	    }

        /// <summary>
        /// Tells what the trial version does not do.
        /// </summary>
        public TrialNagScreen(string message) {
            InitializeComponent();
            // This is set only after InitializeComponent, because that call creates messageLabel.
            messageLabel.Text = message;
        }
    }
}
