/*
 * Wraps one spooler print job of a printer item. The constructor reads the job's native record and
 * ticket through OpenPrinter and GetJob, and the getters turn those fields into display text.
 * EnsurePreviews renders the pages through the shared ghost_script renderer into files under
 * Program.LogDirectory, named from a key made of job id and submission time, and writes a scaled
 * thumbnail; later calls reuse the files while that thumbnail exists. Page accessors return data
 * only after MarkLoaded has set the cached flag. Pause, Resume, Restart, Rename, SetPriority and
 * Cancel open the printer with the full access mask, and all but SetPriority and Cancel then
 * refresh the stored record; PurgeStaleJobFiles deletes cache files whose key matches no job still
 * in any queue.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Printing;

namespace App.Printing
{
    /// <summary>
    /// Snapshot of the managed job status, copied once in the constructor; PrintJob replaces the
    /// whole holder to refresh it.
    /// </summary>
    internal class JobStatusHolder
    {
        public JobStatusHolder(PrintSystemJobInfo job_info)
        {
            this.Status = job_info.JobStatus;
        }

        public PrintJobStatus Status;
    }

    /// <summary>
    /// Keeps the native record, the ticket and the managed status side by side; the getters read
    /// whatever was last fetched, so values stay as they are until an action refreshes them.
    /// </summary>
    public class PrintJob
    {
        /// <summary>
        /// Access mask passed to OpenPrinter by the methods that change a job; the constructor and
        /// UpdatePrintJobInformation open the printer without it.
        /// </summary>
        const int PrinterAllAccess = 0xF000C;

        /// <summary>
        /// Command codes sent through SetJob: Pause, Resume and Restart use their own codes, and
        /// Cancel sends JobControlDelete.
        /// </summary>
        const uint JobControlPause = 1;
        const uint JobControlResume = 2;
        const uint JobControlRestart = 4;
        const uint JobControlDelete = 5;

        /// <summary>
        /// Bits of the native status word tested by IsPaused, IsError and IsQueued.
        /// </summary>
        const uint JobStatusPaused = 0x1;
        const uint JobStatusError = 0x2;

        /// <summary>
        /// Ticket orientation values; LoadImage also checks for landscape to decide whether to
        /// rotate a page image.
        /// </summary>
        const short OrientationPortrait = 1;
        const short OrientationLandscape = 2;

        const short ColorMono = 1;
        const short ColorColor = 2;

        /// <summary>
        /// Duplex values; GetDuplexText shows Vertical as long edge and Horizontal as short edge.
        /// </summary>
        const short DuplexSimplex = 1;
        const short DuplexVertical = 2;
        const short DuplexHorizontal = 3;

        /// <summary>
        /// Negative quality values are named levels; GetQualityText shows a positive value as a dpi
        /// number and zero as unsupported.
        /// </summary>
        const short QualityDraft = -1;
        const short QualityLow = -2;
        const short QualityMedium = -3;
        const short QualityHigh = -4;

        /// <summary>
        /// Paper codes that GetPaperSizeText names itself only when the printer item returns no
        /// name for the code.
        /// </summary>
        const short PaperLetter = 1;
        const short PaperLetterSmall = 2;
        const short PaperTabloid = 3;

        /// <summary>
        /// Native job record, filled in place by GetJob; it holds the job id, status word, page
        /// count, elapsed time and submission time.
        /// </summary>
        private NativeMethods.NativeJobInfo job_info;
        private JobStatusHolder job_status;
        /// <summary>
        /// Ticket settings; EnsurePreviews passes this field by ref to the renderer, so the
        /// renderer may change it.
        /// </summary>
        private NativeMethods.NativeJobDetails job_ticket;
        private readonly FileItem printer;
        /// <summary>
        /// Paths of the rendered page images in page order, filled by EnsurePreviews.
        /// </summary>
        private readonly StringCollection files;
        /// <summary>
        /// Set by EnsurePreviews once page files exist, before the thumbnail is written, so it
        /// stays set even if writing the thumbnail fails.
        /// </summary>
        private string thumbnail_path;
        /// <summary>
        /// Set only by MarkLoaded and never cleared here; it gates GetLoadedPageCount, GetPageFile
        /// and LoadPageImage.
        /// </summary>
        private bool image_cached;

        /// <summary>
        /// Read failures are logged and swallowed, so the caller gets an object either way; after a
        /// failure the getters return whatever the freshly created record and ticket hold.
        /// </summary>
        public PrintJob(FileItem printer, PrintSystemJobInfo job_info)
        {
            this.printer = printer;
            this.files = new StringCollection();
            this.job_info = new NativeMethods.NativeJobInfo();
            this.job_ticket = new NativeMethods.NativeJobDetails();
            // Status comes from the managed job info and does not depend on the native read below
            // succeeding.
            this.job_status = new JobStatusHolder(job_info);
            try
            {
                // The handle is closed in the inner finally, so it is released even when GetJob
                // throws; if OpenPrinter itself throws there is nothing to close.
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName());
                // The job record and its ticket are both filled from one GetJob call. If it
                // throws, the log message uses a job id that is still zero.
                try
                {
                    NativeMethods.GetJob(printer_handle, (uint)job_info.JobIdentifier, ref this.job_info, ref this.job_ticket);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrinterApiFailed() + this.printer.GetPrinterName() + AppStrings.Of() + this.job_info.JobId.ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrinterApiFailed() + this.printer.GetPrinterName() + AppStrings.Of() + this.job_info.JobId.ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        public NativeMethods.NativeJobDetails GetDetails() { return job_ticket; }

        // ジョブ情報メソッド

        public string GetDocumentName() { return job_info.Document; }

        public string GetOwner() { return job_info.Owner; }

        public uint GetJobId() { return job_info.JobId; }

        /// <summary>
        /// Reads the managed snapshot, not the native status word, so it can disagree with IsPaused
        /// and IsError until a refresh; PrintJobStatus is a flags enum, so several names may appear
        /// comma-separated.
        /// </summary>
        public string GetStatusText() { return job_status.Status.ToString(); }

        public bool IsPaused() { return (job_info.Status & JobStatusPaused) != 0; }

        /// <summary>
        /// Tests the error bit of the native status word.
        /// </summary>
        public bool IsError() { return (job_info.Status & JobStatusError) != 0; }

        public string GetMachineName() { return job_info.MachineName; }

        /// <summary>
        /// Shows the physical dimensions from the ticket through GetPaperSizeString, not the named
        /// size that GetPaperSizeText returns.
        /// </summary>
        public string GetPageSizeText() { return GetPaperSizeString(); }

        public string GetDataType() { return job_info.DataType; }

        public uint GetSize() { return job_info.Size; }

        /// <summary>
        /// The native Time field is a count of elapsed seconds, turned into text by
        /// DurationFormatter.
        /// </summary>
        public string GetDurationText() { return DurationFormatter.Format(job_info.Time); }

        public uint GetElapsedSeconds() { return job_info.Time; }

        public NativeMethods.NativeTimestamp GetSubmittedTime() { return job_info.TimeSubmitted; }

        public string GetSubmittedLocalText()
        {
            // The DateTime is built with Kind Unspecified, which ToLocalTime treats as UTC; a
            // 12:00 stamp on a UTC+9 machine shows as 21:00.
            DateTime d = new DateTime(job_info.TimeSubmitted.Year, job_info.TimeSubmitted.Month, job_info.TimeSubmitted.Day, job_info.TimeSubmitted.Hour, job_info.TimeSubmitted.Minute, job_info.TimeSubmitted.Second);
            d = d.ToLocalTime();
            return d.ToString(AppStrings.DateTimeFormat());
        }

        /// <summary>
        /// Stays zero until MarkLoaded is called, even when EnsurePreviews has already filled the
        /// page list.
        /// </summary>
        public int GetLoadedPageCount()
        {
            if (IsLoaded())
            {
                return files.Count;
            }

            return 0;
        }

        /// <summary>
        /// EnsurePreviews uses this total as the upper bound when scanning the cache for page
        /// files.
        /// </summary>
        public uint GetPageCount() { return job_info.TotalPages; }

        // ジョブチケット情報メソッド

        public string GetOrientationText()
        {
            string result;
            // Any other value, including zero from a failed read, is shown as Unsupported.
            switch (job_ticket.PageOrientation)
            {
                case OrientationPortrait:
                    result = AppStrings.Portrait();
                    break;
                case OrientationLandscape:
                    result = AppStrings.Landscape();
                    break;
                default:
                    result = AppStrings.Unsupported();
                    break;
            }

            return result;
        }

        public string GetCopiesText()
        {
            // A zero copy count is shown as the unsupported-operation text instead of "0".
            if (job_ticket.Copies != 0)
            {
                return job_ticket.Copies.ToString();
            }

            return AppStrings.OperationUnsupported();
        }

        public string GetColorText()
        {
            string result;
            switch (job_ticket.OutputColor)
            {
                case ColorColor:
                    result = AppStrings.Color();
                    break;
                case ColorMono:
                    result = AppStrings.Mono();
                    break;
                default:
                    result = AppStrings.Unsupported();
                    break;
            }

            return result;
        }

        public string GetQualityText()
        {
            string result;
            // For example, -3 gives Medium, 600 gives "600" followed by the Dpi text, and 0 gives
            // Unsupported.
            switch (job_ticket.Quality)
            {
                case QualityDraft:
                    result = AppStrings.Draft();
                    break;
                case QualityHigh:
                    result = AppStrings.High();
                    break;
                case QualityLow:
                    result = AppStrings.Low();
                    break;
                case QualityMedium:
                    result = AppStrings.Medium();
                    break;
                default:
                    if (job_ticket.Quality == 0)
                    {
                        result = AppStrings.Unsupported();
                    }
                    else
                    {
                        result = job_ticket.Quality.ToString() + AppStrings.Dpi();
                    }
                    break;
            }

            return result;
        }

        public string GetPaperSizeText()
        {
            // The printer item's own name for the code wins; if it returns null, three built-in
            // names are tried and any other code gives UnknownValue.
            string result = printer.GetPaperSize(job_ticket.PaperSize);
            if (result == null)
            {
                switch (job_ticket.PaperSize)
                {
                    case PaperLetter:
                        result = AppStrings.PaperLetter();
                        break;
                    case PaperLetterSmall:
                        result = AppStrings.PaperLetterSmall();
                        break;
                    case PaperTabloid:
                        result = AppStrings.PaperTabloid();
                        break;
                    default:
                        result = AppStrings.UnknownValue();
                        break;
                }
            }

            return result;
        }

        string GetPaperSizeString()
        {
            // Width and height are divided by 10 with integer division before the millimetre
            // suffix is added; 2100 by 2970 gives "210" Cross "297", 2159 becomes 215, and a zero
            // or negative side gives UnknownValue.
            if (job_ticket.PaperHeight > 0 && job_ticket.PaperWidth > 0)
            {
                return (job_ticket.PaperWidth / 10).ToString() + AppStrings.Cross() + (job_ticket.PaperHeight / 10).ToString() + AppStrings.MilliMeter();
            }

            return AppStrings.UnknownValue();
        }

        public string GetDuplexText()
        {
            string result;
            switch (job_ticket.Duplex)
            {
                case DuplexSimplex:
                    result = AppStrings.Simplex();
                    break;
                case DuplexHorizontal:
                    result = AppStrings.ShortEdge();
                    break;
                case DuplexVertical:
                    result = AppStrings.LongEdge();
                    break;
                default:
                    result = AppStrings.UnknownValue();
                    break;
            }

            return result;
        }

        // ジョブ情報明細メソッド

        public bool IsQueued()
        {
            // True only when the status word is zero or exactly the paused bit; 0x3, paused plus
            // error, gives false.
            return (job_info.Status == 0 || job_info.Status == JobStatusPaused);
        }

        /// <summary>
        /// When the ticket says landscape and the image is taller than it is wide, it is turned 90
        /// degrees clockwise to match; other images are left as loaded. The caller owns the image,
        /// and Image.FromFile keeps the file open until it is disposed.
        /// </summary>
        void LoadImage(string path, ref Image image)
        {
            image = Image.FromFile(path);
            if (job_ticket.PageOrientation == OrientationLandscape && image.Width < image.Height)
            {
                image.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
        }

        void SaveImage(ref Image image, string path)
        {
            image.Save(path);
        }

        /// <summary>
        /// The key is a path prefix: LogDirectory, the cache prefix, the job id, then the
        /// submission year through second, each in its AppStrings format. The same id and time
        /// always give the same key, so EnsurePreviews and PurgeStaleJobFiles agree on file names.
        /// </summary>
        public static string BuildJobKey(uint job_id, NativeMethods.NativeTimestamp submitted)
        {
            string file_path = Program.LogDirectory + AppStrings.CacheFilePrefix();
            file_path = file_path + job_id.ToString(AppStrings.JobIdFormat()) + submitted.Year.ToString(AppStrings.YearFormat()) + submitted.Month.ToString(AppStrings.TwoDigitFormat()) + submitted.Day.ToString(AppStrings.TwoDigitFormat()) + submitted.Hour.ToString(AppStrings.TwoDigitFormat()) + submitted.Minute.ToString(AppStrings.TwoDigitFormat()) + submitted.Second.ToString(AppStrings.TwoDigitFormat());
            return file_path;
        }

        // 指定したサイズで画像を生成し、ファイルに出力
        // キャッシュがないなら作る
        public bool EnsurePreviews(int width, int height, bool deleteExceptFirstPage)
        {
            // The thumbnail is the key plus ThumbnailPostfix; page files are the key plus
            // PageFileMiddleName, the 1-based page number and FilePostfix.
            string file_path = BuildJobKey(GetJobId(), GetSubmittedTime());
            string thumbnail_file_path = file_path + AppStrings.ThumbnailPostfix();

            // キャッシュがあるならそれを使う
            if (File.Exists(thumbnail_file_path))
            {
                // The thumbnail alone counts as a valid cache: pages 1 to GetPageCount are probed
                // and any missing page is skipped, so the list may be shorter than the page count,
                // and the method returns true without rendering.
                files.Clear();
                for (int i = 1; i <= GetPageCount(); i++)
                {
                    string path = file_path + AppStrings.PageFileMiddleName() + i.ToString() + AppStrings.FilePostfix();
                    if (File.Exists(path))
                    {
                        files.Add(path);
                    }
                }
                thumbnail_path = thumbnail_file_path;
                return true;
            }

            // キャッシュがないなら作る

            string[] file_names = null;

            // The renderer gets the key, the page count and the ticket by ref, and fills
            // file_names with the page files it wrote, in no guaranteed order.
            FileItem.ghost_script.Render(file_path, printer.GetPrinterName(), GetJobId(), GetDocumentName(), GetElapsedSeconds(), ref job_ticket, (int)GetPageCount(), ref file_names, deleteExceptFirstPage);

            // No pages were produced: the method returns false and leaves files and thumbnail_path
            // as they were.
            if (file_names == null || file_names.Length == 0)
            {
                return false;
            }

            // Names are ordered by the integer between the last '_' and the last '.', so
            // "key_2.png" sorts before "key_10.png", unlike ordinal string order. A non-numeric
            // part makes int.Parse throw, and since the sort sits outside the try below, that
            // exception leaves EnsurePreviews.
            Array.Sort(file_names, (a, b) =>
            {
                int index_a = a.LastIndexOf('_');
                int index_b = a.LastIndexOf('.');
                int index_c = b.LastIndexOf('.');
                string str_a = a.Substring(index_a + 1, index_b - index_a - 1);
                string str_b = b.Substring(index_a + 1, index_c - index_a - 1);
                return int.Parse(str_a) - int.Parse(str_b);
            }
            );

            // The page list is replaced before the thumbnail work, so it is in place even if the
            // steps below fail.
            files.Clear();
            files.AddRange(file_names);

            thumbnail_path = thumbnail_file_path;

            Image image = null;
            Image thumbnail_image = null;

            try
            {
                // まずは縮小版
                LoadImage(files[0], ref image);

                if (image == null)
                {
                    return false;
                }

                int thumbnail_width;
                int thumbnail_height;

                // The longer side is fitted to the requested box and the shorter side is scaled
                // from it to keep the aspect ratio. For example, a 1000x1414 page in a 200x200 box
                // gives about 141x200.
                if (image.Height > image.Width)
                {
                    thumbnail_width = (int)(((float)image.Width / (float)image.Height) * height);
                    thumbnail_height = height;
                }
                else
                {
                    // A square page takes this branch, so its height equals the requested width; a
                    // 1414x1000 page in a 200x200 box gives 200x141.
                    thumbnail_height = (int)(((float)image.Height / (float)image.Width) * width);
                    thumbnail_width = width;
                }

                // GetThumbnailImage requires an abort callback and IntPtr.Zero as callback data;
                // the callback is never used to stop the work.
                thumbnail_image = image.GetThumbnailImage(thumbnail_width, thumbnail_height, () => false, IntPtr.Zero);

                // The source is disposed right away, which also releases the page file that
                // Image.FromFile kept open.
                image.Dispose();
                image = null;

                SaveImage(ref thumbnail_image, thumbnail_path);

                thumbnail_image.Dispose();
                thumbnail_image = null;
            }
            catch (Exception e)
            {
                // Failures are logged and the images disposed, but the method still returns true
                // because the page list is already filled.
                ErrorLogger.Save(AppStrings.FailedOpenImage() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);

                if (image != null)
                {
                    image.Dispose();
                }

                if (thumbnail_image != null)
                {
                    thumbnail_image.Dispose();
                }
            }

            // True means page files exist, not that the thumbnail was written.
            return true;
        }

        /// <summary>
        /// The index is not range-checked here; an out-of-range index makes StringCollection throw.
        /// Before MarkLoaded this returns null.
        /// </summary>
        public string GetPageFile(int index)
        {
            if (IsLoaded())
            {
                return files[index];
            }

            return null;
        }

        public void LoadPageImage(int index, ref Image o_image)
        {
            // Cleared first so the caller sees null when the job is not marked loaded; otherwise
            // the caller owns and must dispose the image.
            o_image = null;

            if (IsLoaded())
            {
                LoadImage(files[index], ref o_image);
            }
        }

        // サムネイルイメージ取得
        public Image GetPreview()
        {
            // Null until EnsurePreviews has set the path; otherwise a new image is loaded from
            // disk on each call, with the same landscape rotation, and the caller must dispose it.
            if (thumbnail_path == null)
            {
                return null;
            }

            Image o_image = null;
            LoadImage(thumbnail_path, ref o_image);

            return o_image;
        }

        // キャッシュを持つことをマーク
        public void MarkLoaded()
        {
            image_cached = true;
        }

        // サムネイルイメージをキャッシュ済みか
        public bool IsLoaded()
        {
            return image_cached;
        }

        /// <summary>
        /// Two independent refreshes: the managed status through LocalPrintServer, then the native
        /// record and ticket. Only PrintJobException is caught in the first part; any other
        /// exception leaves this method, and every caller wraps the call in its own catch.
        /// </summary>
        void UpdatePrintJobInformation()
        {
            IntPtr printer_handle = IntPtr.Zero;
            try
            {
                // The using blocks dispose the server, queue and job info once the status value
                // has been copied into a new holder.
                using (LocalPrintServer server = new LocalPrintServer())
                using (PrintQueue queue = server.GetPrintQueue(this.printer.GetPrinterName()))
                using (PrintSystemJobInfo info = queue.GetJob((int)GetJobId()))
                {
                    this.job_status = new JobStatusHolder(info);
                }
            }
            catch (PrintJobException e)
            {
                ErrorLogger.Save(AppStrings.FailedGetPrintJobStatus() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }

            try
            {
                printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName());
                // The record and ticket are refilled in place using the stored job id, replacing
                // the values read by the constructor.
                NativeMethods.GetJob(printer_handle, this.job_info.JobId, ref this.job_info, ref this.job_ticket);
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.FailedGetJobInformation() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.FailedGetJobInformation() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            finally
            {
                NativeMethods.ClosePrinter(printer_handle);
            }
        }

        /// <summary>
        /// Opens the printer with the full access mask, sends the pause code and closes the handle
        /// before refreshing, since the refresh opens its own handles. Failures are only logged and
        /// nothing is returned, so callers cannot tell whether the pause happened.
        /// </summary>
        public void Pause()
        {
            try
            {
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);
                try
                {
                    NativeMethods.SetJob(printer_handle, GetJobId(), JobControlPause);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }

                // After the refresh, IsPaused and GetStatusText read the spooler's state after the
                // command.
                UpdatePrintJobInformation();
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobPauseFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobPauseFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        /// <summary>
        /// Same pattern as Pause, sending the resume code.
        /// </summary>
        public void Resume()
        {
            try
            {
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);
                try
                {
                    NativeMethods.SetJob(printer_handle, GetJobId(), JobControlResume);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }

                UpdatePrintJobInformation();
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobResumeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobResumeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        /// <summary>
        /// No refresh follows the delete, so the getters keep the values they held before the
        /// cancel.
        /// </summary>
        public void Cancel()
        {
            try
            {
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);
                try
                {
                    NativeMethods.SetJob(printer_handle, GetJobId(), JobControlDelete);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobDeleteFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobDeleteFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        /// <summary>
        /// Same pattern as Pause with the restart code; the general catch logs a different message
        /// string from the Win32 catch.
        /// </summary>
        public void Restart()
        {
            try
            {
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);
                try
                {
                    NativeMethods.SetJob(printer_handle, GetJobId(), JobControlRestart);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }

                UpdatePrintJobInformation();
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobRestartFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobRestartError() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        /// <summary>
        /// The job's current properties are read into a new struct, only Name is changed and the
        /// struct is written back, so the other fields keep the spooler's values; the stored record
        /// is then refreshed.
        /// </summary>
        public void Rename(string name)
        {
            try
            {
                IntPtr printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);

                try
                {
                    NativeMethods.NativeJobProperties job_properties = default(NativeMethods.NativeJobProperties);
                    NativeMethods.GetJob(printer_handle, GetJobId(), ref job_properties);

                    job_properties.Name = name;
                    NativeMethods.SetJob(printer_handle, GetJobId(), ref job_properties);
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }
                UpdatePrintJobInformation();
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobNameChangeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobNameChangeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
        }

        /// <summary>
        /// Returns true only when the priority differed and SetJob did not throw; an equal priority
        /// gives false with no write, and any failure gives false after logging. The stored record
        /// is not refreshed.
        /// </summary>
        public bool SetPriority(int priority)
        {
            IntPtr printer_handle;
            bool result = false;
            try
            {
                printer_handle = NativeMethods.OpenPrinter(this.printer.GetPrinterName(), PrinterAllAccess);

                try
                {
                    NativeMethods.NativeJobProperties job_properties = default(NativeMethods.NativeJobProperties);
                    NativeMethods.GetJob(printer_handle, GetJobId(), ref job_properties);

                    if ((int)job_properties.Priority != priority)
                    {
                        // The int is reinterpreted as uint, so -1 would be written as 4294967295.
                        job_properties.Priority = (uint)priority;
                        NativeMethods.SetJob(printer_handle, GetJobId(), ref job_properties);
                        result = true;
                    }
                }
                finally
                {
                    NativeMethods.ClosePrinter(printer_handle);
                }
            }
            catch (Win32Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobPriorityChangeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.PrintJobPriorityChangeFailed() + printer.GetPrinterName() + AppStrings.Of() + GetJobId().ToString() + AppStrings.GetJobInformation(), e);
            }

            return result;
        }

        /// <summary>
        /// Keeps every cache file in LogDirectory whose name starts with the key of a job still in
        /// some printer's queue, found through a WMI printer query, and deletes the rest. Deletion
        /// only starts after all printers are scanned, so an exception during the scan deletes
        /// nothing; an exception while deleting stops the pass with the remaining files left in
        /// place.
        /// </summary>
        public static void PurgeStaleJobFiles()
        {
            try
            {
                string[] files = Directory.GetFiles(Program.LogDirectory, AppStrings.FileFilter());
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(AppStrings.PrinterQuery());
                foreach (ManagementObject printer in searcher.Get())
                {
                    string printer_name = (string)printer[AppStrings.NameProperty()];
                    LocalPrintServer server = new LocalPrintServer();
                    foreach (PrintSystemJobInfo job in server.GetPrintQueue(printer_name).GetPrintJobInfoCollection())
                    {
                        NativeMethods.NativeTimestamp submitted = new NativeMethods.NativeTimestamp();
                        // The fields are copied one by one so BuildJobKey formats them the same
                        // way it does for the native timestamp.
                        submitted.Year = (ushort)job.TimeJobSubmitted.Year;
                        submitted.Month = (ushort)job.TimeJobSubmitted.Month;
                        submitted.Day = (ushort)job.TimeJobSubmitted.Day;
                        submitted.Hour = (ushort)job.TimeJobSubmitted.Hour;
                        submitted.Minute = (ushort)job.TimeJobSubmitted.Minute;
                        submitted.Second = (ushort)job.TimeJobSubmitted.Second;
                        // Both the key and each candidate's prefix are lowercased, so the match
                        // ignores case.
                        string file_path = BuildJobKey((uint)job.JobIdentifier, submitted).ToLower();

                        for (int i = 0; i < files.Length; i++)
                        {
                            if (files[i] != null)
                            {
                                // Nulling the slot marks the file as kept; the thumbnail and every
                                // page file share the key prefix, so all of a job's files survive
                                // together.
                                if (files[i].Substring(0, file_path.Length).ToLower() == file_path)
                                {
                                    files[i] = null;
                                }
                            }
                        }
                    }
                }

                // Every slot still non-null belongs to no queued job and is deleted.
                foreach (string file_name in files)
                {
                    if (file_name != null)
                    {
                        File.Delete(file_name);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLogger.Save(AppStrings.FailedCachedFilesCleanUp(), e);
            }
        }
    }
}
