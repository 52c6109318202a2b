/*
 * Asks the user to pick one of three export choices and reports the pick through the public
 * SelectedChoice field. The constructor appends caller text to each radio caption, Load attaches
 * tooltips, and the OK button's Reply_Click maps the checked radio to an ExportChoice, sets
 * DialogResult.OK and closes. Cancel is the form's CancelButton, so Esc or that button returns
 * DialogResult.Cancel and leaves SelectedChoice untouched; callers should read it only after an OK
 * result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Printing
{
  internal class ExportOptionsForm : Form 
  {
    public enum ExportChoice
    {
      FirstOption = 0,
      SecondOption = 1,
      ThirdOption = 2
    }

    public ExportChoice SelectedChoice;
    private System.ComponentModel.IContainer components;
    private Button cmtContinue;
    private Button cmtCancel;
    private RadioButton cmsContinue;
    private RadioButton cmsSingle;
    private RadioButton cmsMulti;
    private SaveFileDialog savFilename;

    public ExportOptionsForm(string wrkFirst, string wrkSecond, string wrkThird)
    {
      InitializeComponent();
      // Checking the first option up front means one radio is always checked, so the final else in
      // Reply_Click only ever stands for the third option.
      this.cmsContinue.Checked = true;
      // The += appends to the caption InitializeComponent already set, so that call has to come
      // first.
      this.cmsContinue.Text += AppStrings.OptionPrefix() + wrkFirst + AppStrings.OptionSuffix();
      this.cmsSingle.Text += AppStrings.OptionPrefix() + wrkSecond + AppStrings.OptionSuffix();
      this.cmsMulti.Text += AppStrings.OptionPrefix() + wrkThird + AppStrings.OptionSuffix();
    }

    private void ExportOptionsForm_Load(object source, EventArgs e)
    {
      ToolTip wrkToolTip = new ToolTip()
      {
        AutoPopDelay = 5000,
        InitialDelay = 1000,
        ReshowDelay = 500,
        ShowAlways = true
      };
      wrkToolTip.SetToolTip(this.cmsContinue, AppStrings.FirstOptionTip());
      wrkToolTip.SetToolTip(this.cmsSingle, AppStrings.SecondOptionTip());
      wrkToolTip.SetToolTip(this.cmsMulti, AppStrings.ThirdOptionTip());
      wrkToolTip.SetToolTip(this.cmtContinue, AppStrings.OkButtonTip());
      wrkToolTip.SetToolTip(this.cmtCancel, AppStrings.CancelButtonTip());
    }

    private void Reply_Click(object source, EventArgs e)
    {
      if (this.cmsContinue.Checked == true)
      { this.SelectedChoice = ExportOptionsForm.ExportChoice.FirstOption; }
      else if (this.cmsSingle.Checked == true)
      { this.SelectedChoice = ExportOptionsForm.ExportChoice.SecondOption; }
      else
      { this.SelectedChoice = ExportOptionsForm.ExportChoice.ThirdOption; }
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.cmtContinue = new Button();
      this.cmtCancel = new Button();
      this.cmsContinue = new RadioButton();
      this.cmsSingle = new RadioButton();
      this.cmsMulti = new RadioButton();
      this.savFilename = new SaveFileDialog();
      this.SuspendLayout();
      // cmtContinue
      this.cmtContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.cmtContinue.Location = new Point(12, 135);
      this.cmtContinue.Name = AppStrings.OkButtonName();
      this.cmtContinue.Size = new Size(75, 23);
      this.cmtContinue.TabIndex = 0;
      this.cmtContinue.Text = AppStrings.OkButtonText();
      this.cmtContinue.UseVisualStyleBackColor = true;
      this.cmtContinue.Click += new EventHandler(this.Reply_Click);
      // cmtCancel
      this.cmtCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cmtCancel.DialogResult = DialogResult.Cancel;
      this.cmtCancel.Location = new Point(122, 135);
      this.cmtCancel.Name = AppStrings.CancelButtonName();
      this.cmtCancel.Size = new Size(75, 23);
      this.cmtCancel.TabIndex = 1;
      this.cmtCancel.Text = AppStrings.CancelButtonText();
      this.cmtCancel.UseVisualStyleBackColor = true;
      // cmsContinue
      this.cmsContinue.AutoSize = true;
      this.cmsContinue.Location = new Point(12, 23);
      this.cmsContinue.Name = AppStrings.FirstOptionName();
      this.cmsContinue.Size = new Size(61, 17);
      this.cmsContinue.TabIndex = 2;
      this.cmsContinue.TabStop = true;
      this.cmsContinue.Text = AppStrings.FirstOptionText();
      this.cmsContinue.UseVisualStyleBackColor = true;
      // cmsSingle
      this.cmsSingle.AutoSize = true;
      this.cmsSingle.Location = new Point(12, 59);
      this.cmsSingle.Name = AppStrings.SecondOptionName();
      this.cmsSingle.Size = new Size(85, 17);
      this.cmsSingle.TabIndex = 3;
      this.cmsSingle.TabStop = true;
      this.cmsSingle.Text = AppStrings.SecondOptionText();
      this.cmsSingle.UseVisualStyleBackColor = true;
      // cmsMulti
      this.cmsMulti.AutoSize = true;
      this.cmsMulti.Location = new Point(12, 95);
      this.cmsMulti.Name = AppStrings.ThirdOptionName();
      this.cmsMulti.Size = new Size(74, 17);
      this.cmsMulti.TabIndex = 4;
      this.cmsMulti.TabStop = true;
      this.cmsMulti.Text = AppStrings.ThirdOptionText();
      this.cmsMulti.UseVisualStyleBackColor = true;
      // ExportOptionsForm
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.cmtCancel;
      this.ClientSize = new Size(209, 175);
      this.Controls.Add(this.cmsMulti);
      this.Controls.Add(this.cmsSingle);
      this.Controls.Add(this.cmsContinue);
      this.Controls.Add(this.cmtCancel);
      this.Controls.Add(this.cmtContinue);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = AppStrings.ExportFormName();
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = AppStrings.ExportFormTitle();
      this.TopMost = true;
      this.Load += new EventHandler(this.ExportOptionsForm_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

  }
}
