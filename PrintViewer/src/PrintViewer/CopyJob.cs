/*
 * A dialog that copies the jobs selected in the main form onto another printer, chosen from a
 * combo box. The constructor fills the combo box from the main form's PrintersList items in their
 * displayed order. The click handler relies on that shared order to map the chosen index back to a
 * ListViewItem, whose Tag indexes form.printers. The copy count (1 to 99) and the paused flag go
 * to RequeueJob, and the dialog closes after the attempt whether or not it succeeded.
 */
using System;
using System.Windows.Forms;

namespace PrintViewer
{
    public class CopyJob : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label printerLabel;
        private System.Windows.Forms.ComboBox printerComboBox;
        private System.Windows.Forms.Label copiesLabel;
        private System.Windows.Forms.NumericUpDown copiesUpDown;
        private System.Windows.Forms.CheckBox pausedCheckBox;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button copyCancelButton;
        private Main form;
        private ListView printersList;

        protected override void Dispose (bool disposing) {
            if ( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		   this.printerLabel = new System.Windows.Forms.Label();
		   this.printerComboBox = new System.Windows.Forms.ComboBox();
		   this.copiesLabel = new System.Windows.Forms.Label();
		   this.copiesUpDown = new System.Windows.Forms.NumericUpDown();
		   this.pausedCheckBox = new System.Windows.Forms.CheckBox();
		   this.copyButton = new System.Windows.Forms.Button();
		   this.copyCancelButton = new System.Windows.Forms.Button();
		   ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).BeginInit();
		   this.SuspendLayout();
		   // 
		   // printerLabel
		   // 
		   this.printerLabel.AutoSize = true;
		   this.printerLabel.Location = new System.Drawing.Point(12, 15);
		   this.printerLabel.Name = "printerLabel";
		   this.printerLabel.Size = new System.Drawing.Size(60, 13);
		   this.printerLabel.TabIndex = 0;
		   this.printerLabel.Text = "To printer:";
		   // 
		   // printerComboBox
		   // 
		   this.printerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		   this.printerComboBox.Location = new System.Drawing.Point(90, 12);
		   this.printerComboBox.Name = "printerComboBox";
		   this.printerComboBox.Size = new System.Drawing.Size(200, 21);
		   this.printerComboBox.TabIndex = 1;
		   // 
		   // copiesLabel
		   // 
		   this.copiesLabel.AutoSize = true;
		   this.copiesLabel.Location = new System.Drawing.Point(12, 45);
		   this.copiesLabel.Name = "copiesLabel";
		   this.copiesLabel.Size = new System.Drawing.Size(42, 13);
		   this.copiesLabel.TabIndex = 2;
		   this.copiesLabel.Text = "Copies:";
		   // 
		   // copiesUpDown
		   // 
		   this.copiesUpDown.Location = new System.Drawing.Point(90, 43);
		   this.copiesUpDown.Minimum = new decimal(1);
		   this.copiesUpDown.Maximum = new decimal(99);
		   this.copiesUpDown.Name = "copiesUpDown";
		   this.copiesUpDown.Size = new System.Drawing.Size(60, 20);
		   this.copiesUpDown.TabIndex = 3;
		   this.copiesUpDown.Value = new decimal(1);
		   // 
		   // pausedCheckBox
		   // 
		   this.pausedCheckBox.AutoSize = true;
		   this.pausedCheckBox.Checked = true;
		   this.pausedCheckBox.Location = new System.Drawing.Point(90, 73);
		   this.pausedCheckBox.Name = "pausedCheckBox";
		   this.pausedCheckBox.Size = new System.Drawing.Size(100, 17);
		   this.pausedCheckBox.TabIndex = 4;
		   this.pausedCheckBox.Text = "Queue paused";
		   this.pausedCheckBox.UseVisualStyleBackColor = true;
		   // 
		   // copyButton
		   // 
		   this.copyButton.Location = new System.Drawing.Point(134, 105);
		   this.copyButton.Name = "copyButton";
		   this.copyButton.Size = new System.Drawing.Size(75, 23);
		   this.copyButton.TabIndex = 5;
		   this.copyButton.Text = "Copy";
		   this.copyButton.UseVisualStyleBackColor = true;
		   this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
		   // 
		   // copyCancelButton
		   // 
		   this.copyCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		   this.copyCancelButton.Location = new System.Drawing.Point(215, 105);
		   this.copyCancelButton.Name = "copyCancelButton";
		   this.copyCancelButton.Size = new System.Drawing.Size(75, 23);
		   this.copyCancelButton.TabIndex = 6;
		   this.copyCancelButton.Text = "Cancel";
		   this.copyCancelButton.UseVisualStyleBackColor = true;
		   // 
		   // CopyJob
		   // 
		   this.AcceptButton = this.copyButton;
		   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		   this.CancelButton = this.copyCancelButton;
		   this.ClientSize = new System.Drawing.Size(302, 140);
		   this.Controls.Add(this.copyCancelButton);
		   this.Controls.Add(this.copyButton);
		   this.Controls.Add(this.pausedCheckBox);
		   this.Controls.Add(this.copiesUpDown);
		   this.Controls.Add(this.copiesLabel);
		   this.Controls.Add(this.printerComboBox);
		   this.Controls.Add(this.printerLabel);
		   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		   this.MaximizeBox = false;
		   this.MinimizeBox = false;
		   this.Name = "CopyJob";
		   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		   this.Text = "Copy Print Job";
		   ((System.ComponentModel.ISupportInitialize)(this.copiesUpDown)).EndInit();
		   this.ResumeLayout(false);
		   this.PerformLayout();
	    }

        /// <summary>
        /// Offers the printers in the order the printers list shows them.
        /// </summary>
        public CopyJob(Main theForm) {
            InitializeComponent();

            form = theForm;
            // Requires a control named PrintersList somewhere in the main form; the true argument
            // makes Find search nested controls as well.
            printersList = (ListView)form.Controls.Find("PrintersList", true)[0];
            foreach ( ListViewItem item in printersList.Items ) {
                // Tag holds the printer's index in form.printers, converted because Tag is typed
                // as object.
                printerComboBox.Items.Add(form.printers.Get(Convert.ToInt32(item.Tag)).GetName());
            }
            // With no printers nothing is selected, so copyButton_Click returns at once.
            if ( printerComboBox.Items.Count > 0 ) printerComboBox.SelectedIndex = 0;
        }

        // Queue the selected jobs on the chosen printer
        private void copyButton_Click (object sender,EventArgs e) {
            if ( printerComboBox.SelectedIndex < 0 ) return;

            // This is the same index as the combo box because both were filled in the same order.
            ListViewItem item = printersList.Items[printerComboBox.SelectedIndex];
            Printer fromPrinter = form.printers.GetSelectedPrinter();
            Printer toPrinter = form.printers.Get(Convert.ToInt32(item.Tag));
            PrintJob[] jobs = form.jobs.GetSelectedJobs();

            this.Cursor = Cursors.WaitCursor;
            // A false result means at least one job was not fully copied, which is reported before
            // the dialog closes.
            bool Status = form.printers.RequeueJob(ref fromPrinter,ref toPrinter,item.Index,ref jobs,(int)copiesUpDown.Value,pausedCheckBox.Checked);
            this.Cursor = Cursors.Default;
            if ( Status == false ) MessageBox.Show("One or more jobs could not be fully copied","Print Viewer - Copy Job",MessageBoxButtons.OK);

            Close();
        }
    }
}
