/*
 * A window that shows one page of a print job at a time, scaled to fit the picture box and turned
 * in quarter steps. currentPage and currentRotation are the shared state: the navigation, rotate
 * and resize handlers change them or react to size changes, then call ShowPage to redraw from the
 * job's image. On load the window size comes from Settings, and on closing it is saved back. The
 * Save button hands the current page and rotation to a SaveImage dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrintViewer
{
    public class Display : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox picture;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button rotateButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label pageLabel;
        private PrintJob printJob;
        /// <summary>
        /// Zero-based; the label shows it plus one.
        /// </summary>
        private int currentPage;
        /// <summary>
        /// Cycled through the four no-flip rotations by rotateButton_Click.
        /// </summary>
        private RotateFlipType currentRotation;

        protected override void Dispose (bool disposing) {
            if ( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		   this.picture = new System.Windows.Forms.PictureBox();
		   this.previousButton = new System.Windows.Forms.Button();
		   this.nextButton = new System.Windows.Forms.Button();
		   this.rotateButton = new System.Windows.Forms.Button();
		   this.saveButton = new System.Windows.Forms.Button();
		   this.pageLabel = new System.Windows.Forms.Label();
		   ((System.ComponentModel.ISupportInitialize)(this.picture)).BeginInit();
		   this.SuspendLayout();
		   // 
		   // picture
		   // 
		   this.picture.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		   this.picture.BackColor = System.Drawing.SystemColors.ControlDark;
		   this.picture.Location = new System.Drawing.Point(0, 0);
		   this.picture.Name = "picture";
		   this.picture.Size = new System.Drawing.Size(584, 520);
		   this.picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
		   this.picture.TabIndex = 0;
		   this.picture.TabStop = false;
		   // 
		   // previousButton
		   // 
		   this.previousButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		   this.previousButton.Location = new System.Drawing.Point(12, 530);
		   this.previousButton.Name = "previousButton";
		   this.previousButton.Size = new System.Drawing.Size(75, 23);
		   this.previousButton.TabIndex = 1;
		   this.previousButton.Text = "< Previous";
		   this.previousButton.UseVisualStyleBackColor = true;
		   this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
		   // 
		   // nextButton
		   // 
		   this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		   this.nextButton.Location = new System.Drawing.Point(93, 530);
		   this.nextButton.Name = "nextButton";
		   this.nextButton.Size = new System.Drawing.Size(75, 23);
		   this.nextButton.TabIndex = 2;
		   this.nextButton.Text = "Next >";
		   this.nextButton.UseVisualStyleBackColor = true;
		   this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
		   // 
		   // pageLabel
		   // 
		   this.pageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		   this.pageLabel.Location = new System.Drawing.Point(180, 535);
		   this.pageLabel.Name = "pageLabel";
		   this.pageLabel.Size = new System.Drawing.Size(150, 13);
		   this.pageLabel.TabIndex = 3;
		   // 
		   // rotateButton
		   // 
		   this.rotateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		   this.rotateButton.Location = new System.Drawing.Point(416, 530);
		   this.rotateButton.Name = "rotateButton";
		   this.rotateButton.Size = new System.Drawing.Size(75, 23);
		   this.rotateButton.TabIndex = 4;
		   this.rotateButton.Text = "Rotate";
		   this.rotateButton.UseVisualStyleBackColor = true;
		   this.rotateButton.Click += new System.EventHandler(this.rotateButton_Click);
		   // 
		   // saveButton
		   // 
		   this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		   this.saveButton.Location = new System.Drawing.Point(497, 530);
		   this.saveButton.Name = "saveButton";
		   this.saveButton.Size = new System.Drawing.Size(75, 23);
		   this.saveButton.TabIndex = 5;
		   this.saveButton.Text = "Save...";
		   this.saveButton.UseVisualStyleBackColor = true;
		   this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
		   // 
		   // Display
		   // 
		   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		   this.ClientSize = new System.Drawing.Size(584, 562);
		   this.Controls.Add(this.saveButton);
		   this.Controls.Add(this.rotateButton);
		   this.Controls.Add(this.pageLabel);
		   this.Controls.Add(this.nextButton);
		   this.Controls.Add(this.previousButton);
		   this.Controls.Add(this.picture);
		   this.MinimumSize = new System.Drawing.Size(400, 300);
		   this.Name = "Display";
		   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		   this.Load += new System.EventHandler(this.Display_Load);
		   this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Display_FormClosing);
		   this.Resize += new System.EventHandler(this.Display_Resize);
		   ((System.ComponentModel.ISupportInitialize)(this.picture)).EndInit();
		   this.ResumeLayout(false);
	    }

        /// <summary>
        /// Shows the pages of a job one at a time, fitted to the window.
        /// </summary>
        public Display(string Document,string PrinterName,ref PrintJob PrintJob) {
            InitializeComponent();

            printJob = PrintJob;
            currentPage = 0;
            currentRotation = RotateFlipType.RotateNoneFlipNone;
            this.Text = Document+" - "+PrinterName;
        }

        // Restore the window size of the last view
        private void Display_Load (object sender,EventArgs e) {
            Size size = Size.Empty;
            bool isMaximized = false;
            // When GetDisplaySize returns false, the designer's size is kept.
            if ( Settings.GetDisplaySize(ref size,ref isMaximized) ) {
                this.Size = size;
                if ( isMaximized ) this.WindowState = FormWindowState.Maximized;
            }
            // The first render happens after the size is set, so the page is fitted to the final
            // picture box.
            ShowPage();
        }

        // Remember the window size, as it was when last not maximized
        private void Display_FormClosing (object sender,FormClosingEventArgs e) {
            bool isMaximized = (this.WindowState == FormWindowState.Maximized);
            // RestoreBounds gives the normal-state size of a maximized window, so the stored size
            // is never the full-screen one.
            Settings.SetDisplaySize(isMaximized ? this.RestoreBounds.Size : this.Size,isMaximized);
        }

        private void Display_Resize (object sender,EventArgs e) {
            // The null check covers resizes before the constructor assigns printJob; minimized
            // windows are skipped.
            if ( printJob != null && this.WindowState != FormWindowState.Minimized ) ShowPage();
        }

        // Show the current page, rotated, as large as the picture box allows
        private void ShowPage () {
            // The returned image is disposed after drawing, so it is treated as owned here. A null
            // image leaves the picture, label and buttons unchanged.
            Image page = printJob.GetImage(currentPage);
            if ( page == null ) return;
            page.RotateFlip(currentRotation);

            // Taking the smaller ratio makes the whole page fit. For example, a 1168x2080 page in
            // a 584x520 box gives min(0.5, 0.25) = 0.25, which is 292x520.
            float scale = Math.Min((float)picture.ClientSize.Width/page.Width,(float)picture.ClientSize.Height/page.Height);
            // Math.Max keeps each side at least one pixel, because Bitmap rejects a zero width or
            // height.
            Image shown = new Bitmap(Math.Max(1,(int)(page.Width*scale)),Math.Max(1,(int)(page.Height*scale)));
            Graphics graphics = Graphics.FromImage(shown);
            graphics.Clear(Color.White);
            graphics.DrawImage(page,0,0,shown.Width,shown.Height);
            graphics.Dispose();
            page.Dispose();

            // Each call creates a new bitmap, so the previous one is disposed before it is
            // replaced.
            if ( picture.Image != null ) picture.Image.Dispose();
            picture.Image = shown;

            int pages = (int)printJob.GetTotalPages();
            pageLabel.Text = "Page "+(currentPage+1).ToString()+" of "+pages.ToString();
            previousButton.Enabled = (currentPage > 0);
            // These enabled states are what stop the previous and next handlers from moving past
            // page 0 or the last page.
            nextButton.Enabled = (currentPage+1 < pages);
        }

        private void previousButton_Click (object sender,EventArgs e) {
            currentPage--;
            ShowPage();
        }

        private void nextButton_Click (object sender,EventArgs e) {
            currentPage++;
            ShowPage();
        }

        // Turn the page a quarter to the right
        private void rotateButton_Click (object sender,EventArgs e) {
            // RotateFlipType values 0 to 3 are the no-flip rotations of 0, 90, 180 and 270
            // degrees, so adding one turns a further quarter clockwise, and from 3 it wraps to 0.
            currentRotation = (RotateFlipType)(((int)currentRotation+1)%4);
            ShowPage();
        }

        private void saveButton_Click (object sender,EventArgs e) {
            SaveImage save = new SaveImage(printJob,currentPage,currentRotation,ref picture);
            save.ShowDialog();
        }
    }
}
