/*
 * Converts a file named on the command line, either from an XPS document into one bitmap file per
 * page, or from an image into another image format. Main reads three-character flags from the
 * arguments, fills in an output path when none is given, and picks ConvertXps or ConvertImage by
 * the format name. The flag, format and page-file strings come from StringTable. Each converter
 * catches its own failures and reports them only through the process exit code.
 */
using System;
using System.IO;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Markup;
using System.Drawing.Drawing2D;
using System.Drawing;
using Strings;

namespace FileConverter
{
  class ImageConverter
  {
    /// <summary>
    /// The WPF types used by ConvertXps need a single-threaded apartment thread.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      string inputPath = null;
      string format = null;
      string outputPath = null;
      foreach (string arg in args)
      {
        // The first three characters pick the field and the rest is its value, so a 10-character
        // argument gives a 7-character value; unknown flags are ignored and a repeated flag keeps
        // its last value.
        if (arg.Length > 3)
        {
          string flag = arg.Substring(0, 3);
          string value = arg.Substring(3, arg.Length - 3);
          if (StringTable.InputFlag() == flag)
          {
            inputPath = value;
          }
          else if (StringTable.FormatFlag() == flag)
          {
            format = value.ToLower();
          }
          else if (StringTable.OutputFlag() == flag)
          {
            outputPath = value;
          }
        }
      }
      // Without an input path or a format the program returns with the exit code still zero.
      if (null == inputPath || null == format)
      {
        return;
      }
      if (null == outputPath)
      {
        // The default output sits beside the input, named after it without its extension, so
        // C:\in\pic.png gives C:\in\pic.
        outputPath = Path.GetDirectoryName(inputPath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(inputPath);
      }
      else
      {
        string directory = Path.GetDirectoryName(outputPath);
        // Only the parent directory of a given output path is created, and only when the path has
        // one.
        if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory)) Directory.CreateDirectory(directory);
      }
      // Any other format name goes to ConvertImage.
      if (null != format && StringTable.XpsName() == format)
      {
        ConvertXps(inputPath, outputPath);
      }
      else
      {
        ConvertImage(inputPath, outputPath, format);
      }
    }

    static void ConvertXps(string inputPath, string outputPath)
    {
      try
      {
        // The document and each page's file are closed by their using blocks, also on a failure
        using (XpsDocument document = new XpsDocument(inputPath, FileAccess.Read)) { FixedDocumentSequence sequence = document.GetFixedDocumentSequence(); for (int pageIndex = 0; pageIndex < sequence.DocumentPaginator.PageCount; pageIndex++)
        {
          DocumentPage page = sequence.DocumentPaginator.GetPage(pageIndex);
          // Page sizes are truncated to whole units and rendered at 96 DPI, one unit per pixel, so
          // a page 816.5 by 1056 gives an 816 by 1056 bitmap.
          RenderTargetBitmap bitmap = new RenderTargetBitmap((int)page.Size.Width,
          (int)page.Size.Height,
          96d, 96d, PixelFormats.Default);
          bitmap.Render(page.Visual);
          BmpBitmapEncoder encoder = new BmpBitmapEncoder();
          encoder.Frames.Add(BitmapFrame.Create(bitmap));
          // Each page gets its own file: output path, separator, page number counting from one,
          // then extension; FileMode.Create overwrites an existing file.
          using (FileStream stream = new FileStream(outputPath + StringTable.PageSeparator() + (pageIndex + 1).ToString() + StringTable.PageExtension(),
          FileMode.Create, FileAccess.Write))
          {
            encoder.Save(stream);
            stream.Close();
          }
        }
        document.Close(); }
      }
      // A failure is told by the exit code
      catch { Environment.ExitCode = 1; }
    }

    static void ConvertImage(string inputPath, string outputPath, string format)
    { 
      System.Drawing.Imaging.ImageFormat imageFormat = null;
      
      // Both the JPG and the JPEG names map to JPEG.
      if (null != format)
      {
        if (StringTable.PngName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Png;
        }
        else if (StringTable.EmfName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Emf;
        }
        else if (StringTable.GifName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Gif;
        }
        else if (StringTable.JpgName() == format ||
        StringTable.JpegName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
        }
        else if (StringTable.TiffName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
        }
        else if (StringTable.BmpName() == format)
        {
          imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
        }
      }
      // A missing or unknown format name falls back to BMP instead of failing.
      if (null == imageFormat)
      {
        imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
      }
      try
      {
        // The using blocks release both images, also on a failure
        using (System.Drawing.Image source =
        System.Drawing.Image.FromFile(inputPath))
        using (System.Drawing.Image target =
        new System.Drawing.Bitmap(source.Width, source.Height))
        {
          // Drawing the source onto a white bitmap of the same size leaves transparent areas white
          // in the saved image.
          Graphics graphics = System.Drawing.Graphics.FromImage(target);
          graphics.Clear(System.Drawing.Color.White);
          graphics.DrawImage(source, 0, 0, target.Width, target.Height);
          graphics.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
          graphics.Dispose();
          source.Dispose();
          target.Save(outputPath, imageFormat);
        }
      }
      // A failure is told by the exit code
      catch { Environment.ExitCode = 1; }
    }
  }
}
