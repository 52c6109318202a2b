/*
 * A dialog that saves one page of a print job as an image file, at one of three sizes: the job's
 * full page image, the picture as currently displayed, or the job's thumbnail. The constructor
 * keeps the job, page, rotation and the displayed image, and the Load handler checks full size and
 * adds each source's pixel size to its option label. Save hides the dialog and asks for a file
 * name and type. The chosen image is then drawn onto a white bitmap, rotated unless it is the
 * displayed one, and written out. EMF output is written by SaveEmf.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PrintViewer
{
    public class SaveImage : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button saveCancelButton;
        private System.Windows.Forms.RadioButton saveFullSize;
        private System.Windows.Forms.RadioButton saveReducedSize;
        private System.Windows.Forms.RadioButton saveSmallSize;
        private System.Windows.Forms.SaveFileDialog saveImageDialog;
        private PrintJob printJob;
        private int currentPage;
        private Image pictureImage;
        private RotateFlipType currentRotation;

        protected override void Dispose (bool disposing) {
            if ( disposing && components != null ) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
		   this.saveButton = new System.Windows.Forms.Button();
		   this.saveCancelButton = new System.Windows.Forms.Button();
		   this.saveFullSize = new System.Windows.Forms.RadioButton();
		   this.saveReducedSize = new System.Windows.Forms.RadioButton();
		   this.saveSmallSize = new System.Windows.Forms.RadioButton();
		   this.saveImageDialog = new System.Windows.Forms.SaveFileDialog();
		   this.SuspendLayout();
		   // 
		   // saveButton
		   // 
		   this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		   this.saveButton.Location = new System.Drawing.Point(12, 135);
		   this.saveButton.Name = "saveButton";
		   this.saveButton.Size = new System.Drawing.Size(75, 23);
		   this.saveButton.TabIndex = 0;
		   this.saveButton.Text = "Save";
		   this.saveButton.UseVisualStyleBackColor = true;
		   this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
		   // 
		   // saveCancelButton
		   // 
		   this.saveCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		   this.saveCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		   this.saveCancelButton.Location = new System.Drawing.Point(122, 135);
		   this.saveCancelButton.Name = "saveCancelButton";
		   this.saveCancelButton.Size = new System.Drawing.Size(75, 23);
		   this.saveCancelButton.TabIndex = 1;
		   this.saveCancelButton.Text = "Cancel";
		   this.saveCancelButton.UseVisualStyleBackColor = true;
		   // 
		   // saveFullSize
		   // 
		   this.saveFullSize.AutoSize = true;
		   this.saveFullSize.Location = new System.Drawing.Point(12, 29);
		   this.saveFullSize.Name = "saveFullSize";
		   this.saveFullSize.Size = new System.Drawing.Size(62, 17);
		   this.saveFullSize.TabIndex = 2;
		   this.saveFullSize.TabStop = true;
		   this.saveFullSize.Text = "Full size";
		   this.saveFullSize.UseVisualStyleBackColor = true;
		   // 
		   // saveReducedSize
		   // 
		   this.saveReducedSize.AutoSize = true;
		   this.saveReducedSize.Location = new System.Drawing.Point(12, 62);
		   this.saveReducedSize.Name = "saveReducedSize";
		   this.saveReducedSize.Size = new System.Drawing.Size(90, 17);
		   this.saveReducedSize.TabIndex = 3;
		   this.saveReducedSize.TabStop = true;
		   this.saveReducedSize.Text = "Reduced size";
		   this.saveReducedSize.UseVisualStyleBackColor = true;
		   // 
		   // saveSmallSize
		   // 
		   this.saveSmallSize.AutoSize = true;
		   this.saveSmallSize.Location = new System.Drawing.Point(12, 95);
		   this.saveSmallSize.Name = "saveSmallSize";
		   this.saveSmallSize.Size = new System.Drawing.Size(71, 17);
		   this.saveSmallSize.TabIndex = 4;
		   this.saveSmallSize.TabStop = true;
		   this.saveSmallSize.Text = "Small size";
		   this.saveSmallSize.UseVisualStyleBackColor = true;
		   // 
		   // SaveImage
		   // 
		   this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		   this.CancelButton = this.saveCancelButton;
		   this.ClientSize = new System.Drawing.Size(209, 175);
		   this.Controls.Add(this.saveSmallSize);
		   this.Controls.Add(this.saveReducedSize);
		   this.Controls.Add(this.saveFullSize);
		   this.Controls.Add(this.saveCancelButton);
		   this.Controls.Add(this.saveButton);
		   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		   this.MaximizeBox = false;
		   this.MinimizeBox = false;
		   this.Name = "SaveImage";
		   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		   this.Text = "Save Image Size";
		   this.TopMost = true;
		   this.Load += new System.EventHandler(this.SaveImage_Load);
		   this.ResumeLayout(false);
		   this.PerformLayout();

	    }

        /// <summary>
        /// Only the PictureBox's current Image reference is stored, so the reduced option saves
        /// whatever image the box held when this dialog was built.
        /// </summary>
        public SaveImage(PrintJob PrintJob,int CurrentPage,RotateFlipType CurrentRotation,ref PictureBox Picture) {
            // Setup the form
            InitializeComponent();

            // Setup our local variables
            printJob = PrintJob;
            currentPage = CurrentPage;
            currentRotation = CurrentRotation;
            pictureImage = Picture.Image;
        }   
        
        // Format the image size for use annotating buttons
        private string FormatSize (Image image) {
            return(": "+image.Size.Width.ToString()+" x "+image.Size.Height.ToString());
        }

        // Called on load to select full size and annotate the size options
        private void SaveImage_Load (object sender,EventArgs e) {
            // Setup the size descriptions
            saveFullSize.Checked = true;
            // Each label gains the size of the image that option would save. For example, "Full
            // size" becomes "Full size: 2480 x 3508" for a page of that size.
            saveFullSize.Text += FormatSize(printJob.GetImage(currentPage));
            saveReducedSize.Text += FormatSize(pictureImage);
            saveSmallSize.Text += FormatSize(printJob.GetThumbnail());

            // Setup ToolTips
            ToolTip toolTip = new ToolTip();
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.ShowAlways = true;
            toolTip.SetToolTip(this.saveFullSize,"Save using full size of queued print job");
            toolTip.SetToolTip(this.saveReducedSize,"Save using size of image as displayed");
            toolTip.SetToolTip(this.saveSmallSize,"Save using thumbnail image size");
            toolTip.SetToolTip(this.saveButton,"Save image to file");
            toolTip.SetToolTip(this.saveCancelButton,"Cancel without saving");
        }
        
        // The Save button was pushed, figure out which way the user wants to save it
        private void saveButton_Click (object sender,EventArgs e) {
            // The size dialog is hidden first so it does not sit over the file dialog, since the
            // form is TopMost.
            this.Hide();

            // Setup a reasonable filter
            saveImageDialog.Filter = "Bitmap Image|*.bmp|EMF Image|*.emf|GIF Image|*.gif|JPEG,JPG Image|*.jpg|PNG Image|*.png|TIFF Image|*.tiff";
            saveImageDialog.OverwritePrompt = true;
            saveImageDialog.FileName = printJob.GetDocument();

            // Start the save process
            if ( saveImageDialog.ShowDialog() == DialogResult.OK ) {
                ImageFormat saveImageFormat;

                // FilterIndex counts from 1 in the order of the filter string. For example,
                // picking "PNG Image", the fifth entry, gives 5 and so Png.
                switch ( saveImageDialog.FilterIndex ) {
                    case 1: saveImageFormat = ImageFormat.Bmp; break;
                    case 2: saveImageFormat = ImageFormat.Emf; break;
                    case 3: saveImageFormat = ImageFormat.Gif; break;
                    case 4: saveImageFormat = ImageFormat.Jpeg; break;
                    case 5: saveImageFormat = ImageFormat.Png; break;
                    case 6: saveImageFormat = ImageFormat.Tiff; break;
                    default:
                        return;
                }

                this.Cursor = Cursors.WaitCursor;

                try {
                    // Setup the image to save based upon the user's requested size
                    Image saveImage;
                    // Reduced is tested first. Full size is checked on load, so the thumbnail is
                    // used only when the small option was chosen.
                    if ( saveReducedSize.Checked ) saveImage = pictureImage;
                    else if ( saveFullSize.Checked ) saveImage = printJob.GetImage(currentPage);
                    else saveImage = printJob.GetThumbnail();

                    // Create and configure a graphics context forthe resulting image; both are
                    // disposed whether or not the save succeeds
                    using ( Image newImage = new Bitmap(saveImage.Width,saveImage.Height) )
                    using ( Graphics converter = Graphics.FromImage(newImage) ) {
                        // The new bitmap starts transparent. Filling it with white makes any
                        // transparent parts of the source come out white in formats without
                        // transparency, such as BMP or JPEG.
                        converter.Clear(Color.White);

                        // Save the image as presented in the viewer with the
                        // correct transformation (ish)
                        converter.DrawImage(saveImage,0,0,saveImage.Width,saveImage.Height);

                        // Rotate the image if not saving the displayed image
                        if ( !saveReducedSize.Checked ) newImage.RotateFlip(currentRotation);

                        // Save the final image to the filename provided with the reqeusted format;
                        // GDI+ has no EMF encoder, so an EMF is written here
                        if ( saveImageFormat.Equals(ImageFormat.Emf) ) SaveEmf((Bitmap)newImage,saveImageDialog.FileName);
                        else newImage.Save(saveImageDialog.FileName,saveImageFormat);
                    }
                } catch ( Exception exp ) {
                   // Any failure while building or writing the image is logged and reported, and
                   // the dialog still closes below.
                   Logging.Put("SaveImage",exp);
                   MessageBox.Show("Failed to save image to file","Cobra Print Viewer");
                }
                this.Cursor = Cursors.Default;
            }

            Close();
        }

        // Writes the image as an EMF of one record that copies its pixels, as a bottom-up 32-bit
        // DIB, over the whole frame at 96 dpi
        private static void SaveEmf (Bitmap image,string file) {
            // bits is the size of the pixel data at 4 bytes per pixel. For a 100 x 50 image it is
            // 20000, so the header's file size is 108+120+20000+20 = 20248. The frame's right edge
            // is 100*2540/96-1 = 2644 in integer arithmetic.
            int width = image.Width, height = image.Height, bits = width*height*4;
            // Locking as Format32bppRgb gives 4 bytes per pixel whatever the bitmap's own format.
            // This matches the 32-bit DIB described in the record.
            BitmapData data = image.LockBits(new Rectangle(0,0,width,height),ImageLockMode.ReadOnly,PixelFormat.Format32bppRgb);
            byte[] row = new byte[width*4];
            try {
                // File.Create replaces any existing file. The overwrite question was already asked
                // by the save dialog.
                using ( BinaryWriter emf = new BinaryWriter(File.Create(file)) ) {
                    // EMR_HEADER: bounds in pixels and frame in hundredths of a millimetre, " EMF",
                    // version, file size, 3 records, 1 handle, no description or palette, and a
                    // reference device of 9600 pixels to 2540 mm
                    foreach ( int value in new int[] { 1,108, 0,0,width-1,height-1, 0,0,width*2540/96-1,height*2540/96-1,
                            0x464D4520,0x10000,108+120+bits+20,3,1, 0,0,0, 9600,9600,2540,2540, 0,0,0, 2540000,2540000 } )
                        emf.Write(value);
                    // EMR_STRETCHDIBITS with SRCCOPY, then its BITMAPINFOHEADER and rows
                    foreach ( int value in new int[] { 81,120+bits, 0,0,width-1,height-1, 0,0,0,0,width,height, 80,40,120,bits,
                            0,0x00CC0020,width,height, 40,width,height,0x200001,0,bits,0,0,0,0 } )
                        emf.Write(value);
                    // A bottom-up DIB stores its last scan line first, so rows are written from y
                    // = height-1 down to 0. Only width*4 bytes of each row are copied, leaving out
                    // any stride padding.
                    for ( int y = height-1; y >= 0; y-- ) {
                        Marshal.Copy(data.Scan0+y*data.Stride,row,0,row.Length);
                        emf.Write(row);
                    }
                    // EMR_EOF
                    foreach ( int value in new int[] { 14,20,0,16,20 } ) emf.Write(value);
                }
            } finally {
                // Unlocking in finally releases the bitmap's pixels even when creating or writing
                // the file throws.
                image.UnlockBits(data);
            }
        }
    }
}
