/*
 * Runs the converter as a separate process against a 4 by 4 PNG in a fresh temporary folder. It
 * then opens whatever was written with System.Drawing to check the format and pixels. xUnit builds
 * a new instance for each test, so every test gets its own folder, and Dispose deletes it with all
 * its outputs. Flags and format names come from StringTable, so the tests use the same text the
 * program expects.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Strings;
using Xunit;

namespace PrintViewer.Tests
{
    public class FileConverterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string input;

        public FileConverterTests()
        {
            Directory.CreateDirectory(folder);
            // Transparent but for one red pixel
            input = Path.Combine(folder, "page.png");
            using (Bitmap image = new Bitmap(4, 4))
            {
                image.SetPixel(1, 1, Color.Red);
                image.Save(input, ImageFormat.Png);
            }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Runs FileConverter.exe as a process, each argument a flag and its value.
        /// </summary>
        private static void Run(params string[] args)
        {
            // The converter is the program whose assembly holds StringTable. Each argument is
            // wrapped in double quotes so paths with spaces stay whole. A flag and its value are
            // joined with no space between them.
            ProcessStartInfo start = new ProcessStartInfo(typeof(StringTable).Assembly.Location, "\"" + string.Join("\" \"", args) + "\"");
            start.UseShellExecute = false;
            // This only waits for the process to exit. The exit code is not read, so the file
            // checks decide each test.
            using (Process converter = Process.Start(start)) converter.WaitForExit();
        }

        [Fact]
        public void ConvertsAnImageToTheNamedFormatOnWhiteInANewFolder()
        {
            string output = Path.Combine(folder, "new", "page.out");
            // The upper-cased PNG name checks that the format name is accepted regardless of case.
            // The "new" folder does not exist before the run.
            Run(StringTable.InputFlag() + input, StringTable.FormatFlag() + StringTable.PngName().ToUpper(), StringTable.OutputFlag() + output);

            using (Bitmap result = new Bitmap(output))
            {
                Assert.Equal(ImageFormat.Png, result.RawFormat);
                // Pixel (0,0) was transparent in the input, so white here shows the page was drawn
                // onto a white background. Pixel (1,1) keeps its red.
                Assert.Equal(Color.White.ToArgb(), result.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), result.GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void AnUnknownFormatGivesABitmap()
        {
            string output = Path.Combine(folder, "page.out");
            Run(StringTable.InputFlag() + input, StringTable.FormatFlag() + "unknown", StringTable.OutputFlag() + output);

            using (Bitmap result = new Bitmap(output)) Assert.Equal(ImageFormat.Bmp, result.RawFormat);
        }

        [Fact]
        public void WithoutAnOutputTheImageGoesBesideTheInputUnderItsBaseName()
        {
            Run(StringTable.InputFlag() + input, StringTable.FormatFlag() + StringTable.GifName());

            // The output is the input's folder plus its file name without the extension, "page",
            // with no extension added.
            using (Bitmap result = new Bitmap(Path.Combine(folder, "page"))) Assert.Equal(ImageFormat.Gif, result.RawFormat);
        }

        [Fact]
        public void WithoutAnInputOrAFormatNothingIsWritten()
        {
            string output = Path.Combine(folder, "page.out");
            Run(StringTable.FormatFlag() + StringTable.PngName(), StringTable.OutputFlag() + output);
            Run(StringTable.InputFlag() + input, StringTable.OutputFlag() + output);

            // Each run lacks a required flag. A folder holding only the input shows that neither
            // run wrote an output or any other file.
            Assert.Equal(new[] { input }, Directory.GetFiles(folder));
        }
    }
}
