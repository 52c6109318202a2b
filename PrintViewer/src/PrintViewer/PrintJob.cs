using System;
using System.Drawing;
using System.Printing;
using System.Drawing.Imaging;
using System.Collections.Specialized;
using System.IO;
using System.ComponentModel;
using System.Management;

namespace PrintViewer {
	/// <summary>
	/// PrintJob contains information about one print job
	/// </summary>
	public class PrintJob {

		/// <summary>
		/// The printer is used for its name on every spooler call, and for media names the DEVMODE
		/// codes don't cover.
		/// </summary>
		private Printer printer;

		/// <summary>
		/// Page image paths in page order, so index 0 is page 1. It is filled by LoadImages and
		/// read only while IsDisplayable is set.
		/// </summary>
		private StringCollection imageFiles;

		private string thumbnailImageFile;

		/// <summary>
		/// Set when the images of this PrintJob may be displayed.
		/// </summary>
		private bool IsDisplayable;

		/// <summary>
		/// All job details live here. If the constructor fails partway, the fields not yet set keep
		/// their defaults and the job is still listed.
		/// </summary>
		private JobAttributes job = new JobAttributes();

		/// <summary>
		/// A PrintJob constructor collects all the useful information about the job 
		/// from the printer spooler. You may already have a thumbnail and images 
		/// inside the Jobs folder from a previous run but don't scan for them now 
		/// because that would slow down loading the jobs.
		/// </summary>
		/// <param name="thePrinter">The printer that offers jobs</param>
		/// <param name="JobInfo">Job information from a printer</param>
		public PrintJob(Printer thePrinter, PrintSystemJobInfo JobInfo) {
			this.printer = thePrinter;
			this.imageFiles = new System.Collections.Specialized.StringCollection();
			Win32.JOB_INFO_2 j;
			j = new Win32.JOB_INFO_2();
			IntPtr hPrinter;
			try {
				hPrinter = Win32.OpenPrinter(printer.GetName());
				try {
					// The DEVMODE is read into job.devMode by reference. The paper, orientation,
					// copies, colour, quality and media fields below all come from it.
					Win32.GetJob(hPrinter, (uint)JobInfo.JobIdentifier, ref j, ref job.devMode);
				} finally {
					Win32.ClosePrinter(hPrinter);
				}
				job.dataType = j.pDatatype;
				job.shortDocument = j.pDocument;
				job.jobId = j.JobId;
				job.jobStatus = JobInfo.JobStatus.ToString();
				job.owner = j.pUserName;
				job.paperWidth = job.devMode.dmPaperWidth;
				job.paperLength = job.devMode.dmPaperLength;
				// PaperSize reads paperWidth and paperLength, so it has to run after they are
				// assigned.
				job.paperSize = PaperSize();
				job.printProcessor = j.pPrintProcessor;
				job.sizeInBytes = j.Size;
				job.size = Conversions.ToSizeBytes(job.sizeInBytes);
				job.statusMask = j.Status;
				job.timeSubmitted = JobInfo.TimeJobSubmitted.ToLocalTime();
				job.totalPages = j.TotalPages;
				job.position = (uint)JobInfo.PositionInPrintQueue;
				if (job.devMode.dmOrientation == Win32.DM_ORIENTATION.DMORIENT_PORTRAIT) {
					job.orientation = "Portrait";
				} else if (job.devMode.dmOrientation == Win32.DM_ORIENTATION.DMORIENT_LANDSCAPE) {
					job.orientation = "Landscape";
				} else {
					job.orientation = "Unknown";
				}
				job.copies = job.devMode.dmCopies;
				if (job.devMode.dmColor == Win32.DM_COLOR.DMCOLOR_COLOR) {
					job.color = "Color";
				} else if (job.devMode.dmColor == Win32.DM_COLOR.DMCOLOR_MONOCHROME) {
					job.color = "Monochrome";
				} else {
					job.color = "Unknown";
				}
				// Positive values are named DMRES codes. Any other nonzero value is a resolution
				// in dots per inch, and zero means the driver doesn't report a quality.
				switch ((Win32.DMRES)job.devMode.dmPrintQuality) {
					case Win32.DMRES.DRAFT:
						job.quality = "Draft";
						break;

					case Win32.DMRES.HIGH:
						job.quality = "High";
						break;

					case Win32.DMRES.LOW:
						job.quality = "Low";
						break;

					case Win32.DMRES.MEDIUM:
						job.quality = "Medium";
						break;

					default:
						if (job.devMode.dmPrintQuality == 0) {
							job.quality = "Unknown";  // quality property not supported
						} else {
							job.quality = job.devMode.dmPrintQuality.ToString() + " dpi";
						}
						break;
				}
				switch ((Win32.DM_MEDIATYPE)job.devMode.dmMediaType) {
					case Win32.DM_MEDIATYPE.DMMEDIA_STANDARD:
						job.mediaType = "Plain Paper";
						break;

					case Win32.DM_MEDIATYPE.DMMEDIA_TRANSPARENCY:
						job.mediaType = "Transparent Film";
						break;

					case Win32.DM_MEDIATYPE.DMMEDIA_GLOSSY:
						job.mediaType = "Glossy Paper";
						break;

					default:
						// Media types outside the three standard codes are driver-defined, so the
						// printer is asked for their names.
						job.mediaType = thePrinter.GetMedia(job.devMode.dmMediaType);
						break;
				}
			} catch (Win32Exception ex) {
				// Win32Exception is caught first so that its native error code goes into the log.
				// If the failure came before the job id was read, the id logged is 0.
				string method = "PrintJob(constructor): '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob(constructor): '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		#region Accessors

		public Win32.DEVMODE GetDevMode() {
			return job.devMode;
		}
		/// <summary>
		/// Returns Datatype
		/// </summary>
		/// <returns></returns>
		public string GetDataType() {
			return this.job.dataType;
		}

		/// <summary>
		/// Returns document name
		/// </summary>
		/// <returns></returns>
		public string GetDocument() {
			return this.job.shortDocument;
		}

		/// <summary>
		/// Returns Job id
		/// </summary>
		/// <returns></returns>
		public uint GetJobId() {
			return this.job.jobId;
		}

		/// <summary>
		/// Returns Job Status
		/// </summary>
		/// <returns></returns>
		public string GetJobStatus() {
			return this.job.jobStatus;
		}

		public bool IsPaused() {
			return ((this.job.statusMask & (uint)Win32.PrintJobStatus.JOB_STATUS_PAUSED) > 0);
		}

		public bool IsError() {
			return ((this.job.statusMask & (uint)Win32.PrintJobStatus.JOB_STATUS_ERROR) > 0);
		}

		/// <summary>
		/// Returns the Owner
		/// </summary>
		/// <returns></returns>
		public string GetOwner() {
			return this.job.owner;
		}

		/// <summary>
		/// Returns paper size
		/// </summary>
		/// <returns></returns>
		public string GetPaperSize() {
			return this.job.paperSize;
		}

		/// <summary>
		/// Returns print processor
		/// </summary>
		/// <returns></returns>
		public string GetPrintProcessor() {
			return this.job.printProcessor;
		}

		public uint GetPosition() {
			return this.job.position;
		}

		/// <summary>
		/// Get size in bytes of job as a string
		/// </summary>
		/// <returns></returns>
		public string GetSize() {
			return this.job.size;
		}

		/// <summary>
		/// Get size in bytes of job
		/// </summary>
		/// <returns></returns>
		public uint GetSizeBytes() {
			return this.job.sizeInBytes;
		}

		public DateTime GetDateTimeSubmitted() {
			return job.timeSubmitted;
		}

		/// <summary>
		/// Returns time the job was submitted
		/// </summary>
		/// <returns></returns>
		public string GetTimeSubmitted() {
			return this.job.timeSubmitted.ToString("g");
		}

		/// <summary>
		/// Get number of pages
		/// </summary>
		/// <returns></returns>
		public uint GetTotalPages() {
			// Once images are displayable, the page count comes from the extracted files rather
			// than from the spooler's TotalPages.
			if(ImagesAvailable()) return (uint)this.imageFiles.Count;
			else return this.job.totalPages;
		}

		public string GetOrientation() {
			return job.orientation;
		}

		public short GetCopies() {
			return job.copies;
		}

		public string GetColor() {
			return job.color;
		}

		public string GetQuality() {
			return job.quality;
		}

		public string GetMediaType() {
			return job.mediaType;
		}

		#endregion

		/// <summary>
		/// Converts the DEVMODE dimensions of the paper used for printing into millimetres.
		/// </summary>
		/// <returns>Dimensions in mm (e.g., 210 x 297 mm)</returns>
		private string PaperSize() {
			if (job.paperWidth > 0 && job.paperLength > 0) {
				// DEVMODE gives paper sizes in tenths of a millimetre, and integer division
				// truncates them. For example 2100 x 2970 gives "210 x 297 mm".
				int w = job.paperWidth / 10;  // DEVMODE uses 1/10 mm for paper dimensions
				return w.ToString() + " x " + (job.paperLength / 10).ToString() + " mm";
			} else {
				return "Not available";
			}
		}

		/// <summary>
		/// Callback required by GetThumbnailImage
		/// </summary>
		/// <returns></returns>
		private bool ThumbnailCallback() {
			// Returning false means thumbnail creation is never aborted.
			return false;
		}

		/// <summary>
		/// Get an image from a file, which is not held open.
		/// </summary>
		/// <param name="file"></param>
		/// <returns></returns>
		private Image ImageFromFile(string file) {
			MemoryStream stream;
			Image image = null;
			// Image.FromStream needs its stream for the life of the image, so the file is read into
			// memory and closed at once.
			stream = new MemoryStream(File.ReadAllBytes(file));
			if(stream == null) return null;
			image = Image.FromStream(stream);
			return image;
		}

		/// <summary>
		/// Save an Image to a file
		/// </summary>
		/// <param name="image"></param>
		/// <param name="file"></param>
		private void ImageToFile(ref Image image, string file) {
			image.Save(file);
		}

		/// <summary>
		/// Format path and filename for a job
		/// </summary>
		/// <param name="JobId"></param>
		/// <param name="TimeSubmitted"></param>
		/// <returns></returns>
		public static string FormatJobFile(uint JobId, DateTime TimeSubmitted) {
			string file = Program.jobsFolderPath + Path.DirectorySeparatorChar;
			file += JobId.ToString("D6") +
				TimeSubmitted.Year.ToString("D4") +
				TimeSubmitted.Month.ToString("D2") +
				TimeSubmitted.Day.ToString("D2") +
				TimeSubmitted.Hour.ToString("D2") +
				TimeSubmitted.Minute.ToString("D2") +
				TimeSubmitted.Second.ToString("D2");
			return file;
		}

		/// <summary>
		/// Load images for a job (ie. unpack MetaFile from spooler) and 
		/// create the thumbnail image
		/// </summary>
		/// <param name="thumbnailWidth"></param>
		/// <param name="thumbnailHeight"></param>
		/// <returns></returns>
		public bool LoadImages(int thumbnailWidth, int thumbnailHeight) {
			// The name must be built from the same time as in ReconcileJobFiles, or the files will
			// be deleted as orphans.
			string file = FormatJobFile(job.jobId, job.timeSubmitted.ToLocalTime());
			string thumbnailFile = file + "T.emf";
			string imagePath;
			int page;
			// A thumbnail on disk is taken to mean the page files are there too. Pages are counted
			// from _1 up to the first missing number, so a gap cuts the list short.
			if (File.Exists(thumbnailFile)) {
				// already created from a previous run of PrintViewer
				imageFiles.Clear();
				page = 1;
				while (true) {
					imagePath = file + "_" + page.ToString() + ".emf";
					if (!File.Exists(imagePath)) break;
					imageFiles.Add(imagePath);
					page++;
				}
				thumbnailImageFile = thumbnailFile;
				return true;
			} else {
				Printer.spooler.GetJobFiles(file, printer.GetName(), job.jobId, job.dataType, job.sizeInBytes,
					ref imageFiles);
				// If the spooler gives no pages, there is nothing to show and no thumbnail is
				// made.
				if (imageFiles.Count == 0) return false;
				thumbnailImageFile = thumbnailFile;
			}
			Image image = ImageFromFile(imageFiles[0]);
			if(image == null) return false;
			int width, height;
			float ratio;
			// The longer side is scaled to the requested size and the other side keeps the aspect
			// ratio. For example, a 2100x2970 page at 100x100 gives a thumbnail of 70x100.
			if (image.Height > image.Width) {
				ratio = (float)image.Width / (float)image.Height;
				width = (int)(ratio * thumbnailWidth);
				height = thumbnailHeight;
			} else {
				ratio = (float)image.Height / (float)image.Width;
				height = (int)(ratio * thumbnailHeight);
				width = thumbnailWidth;
			}
			Image new_image = image.GetThumbnailImage(width, height, new Image.GetThumbnailImageAbort(ThumbnailCallback),
				IntPtr.Zero);
			image.Dispose();
			ImageToFile(ref new_image, thumbnailImageFile);
			new_image.Dispose();
			return true;
		}

		/// <summary>
		/// Get one image for display
		/// </summary>
		/// <param name="pageNum">Zero-offset index of page in job.</param>
		/// <returns></returns>
		public Image GetImage(int pageNum) {
			if (ImagesAvailable()) {
				return ImageFromFile(imageFiles[pageNum]);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Get image filename
		/// </summary>
		/// <param name="pageNum">Zero-offset index of page in job.</param>
		/// <returns></returns>
		public string GetImageFile(int pageNum) {
			if (ImagesAvailable()) {
				return imageFiles[pageNum];
			} else {
				return null;
			}
		}

		/// <summary>
		/// Get a thumbnail, which must be disposed by the caller.
		/// </summary>
		/// <returns>A new thumbnail</returns>
		public Image GetThumbnail() {
			if (thumbnailImageFile == null) return null;
			return ImageFromFile(this.thumbnailImageFile);
		}

		/// <summary>
		/// Copies the thumbnail and pages under another job id's file names, overwriting any there,
		/// so that job can use them. Nothing happens unless this job is displayable.
		/// </summary>
		public void CopyImageFiles(uint toJobId, DateTime submitted) {
			if (ImagesAvailable()) {
				string toImageFileRoot = FormatJobFile(toJobId, submitted);
				string thumb = toImageFileRoot + "T.emf";
				File.Copy(thumbnailImageFile, thumb, true);
				int page = 1;
				string imageFile;
				foreach (string image in imageFiles) {
					imageFile = toImageFileRoot + "_" + page.ToString() + ".emf";
					File.Copy(image, imageFile, true);
					page++;
				}
			}
		}

		public void SetDisplayable() {
			IsDisplayable = true;
		}

		public bool ImagesAvailable() {
			return IsDisplayable;
		}

		/// <summary>
		/// Refresh the document name and status of the job from the spooler.
		/// This function assumes the printer is still valid i.e. not removed from the system.
		/// </summary>
		private void RequeryPrinter() {
			PrintSystemJobInfo p;
			Win32.JOB_INFO_2 j;
			try {
				// The job is looked up again by id through System.Printing. If the job is gone,
				// the exception is logged and the old values are kept.
				using (PrintServer ps = new LocalPrintServer())
				using (PrintQueue q = ps.GetPrintQueue(printer.GetName()))
				using (p = q.GetJob((int)job.jobId)) {
					j = new Win32.JOB_INFO_2();
					IntPtr h = Win32.OpenPrinter(printer.GetName());
					try {
						Win32.GetJob(h, (uint)p.JobIdentifier, ref j, ref job.devMode);
					} finally {
						Win32.ClosePrinter(h);
					}
					job.shortDocument = j.pDocument;
					job.jobStatus = p.JobStatus.ToString();
					job.statusMask = j.Status;
				}
			} catch (Win32Exception ex) {
				string method = "PrintJob->RequeryPrinter: '" + printer.ToString() + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->RequeryPrinter: '" + printer.ToString() + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		public void Pause() {
			IntPtr h;
			try {
				// Pause, Resume, Cancel, Rename and ChangePosition need full access to the printer
				// for SetJob. A failure is logged, not thrown.
				h = Win32.OpenPrinter(printer.GetName(), Win32.PRINTER_ALL_ACCESS);
				try {
					Win32.SetJob(h, job.jobId, (uint)Win32.JOBCONTROL.JOB_CONTROL_PAUSE);
				} finally {
					Win32.ClosePrinter(h);
				}
				RequeryPrinter();
			} catch (Win32Exception ex) {
				string method = "PrintJob->Pause: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->Pause: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		public void Resume() {
			IntPtr h;
			try {
				h = Win32.OpenPrinter(printer.GetName(), Win32.PRINTER_ALL_ACCESS);
				try {
					Win32.SetJob(h, job.jobId, (uint)Win32.JOBCONTROL.JOB_CONTROL_RESUME);
				} finally {
					Win32.ClosePrinter(h);
				}
				RequeryPrinter();
			} catch (Win32Exception ex) {
				string method = "PrintJob->Resume: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->Resume: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		public void Cancel() {
			IntPtr h;
			try {
				h = Win32.OpenPrinter(printer.GetName(), Win32.PRINTER_ALL_ACCESS);
				try {
					Win32.SetJob(h, job.jobId, (uint)Win32.JOBCONTROL.JOB_CONTROL_DELETE);
				} finally {
					Win32.ClosePrinter(h);
				}
				// After a delete the requery usually fails because the job no longer exists. That
				// failure is only logged.
				RequeryPrinter();
			} catch (Win32Exception ex) {
				string method = "PrintJob->Cancel: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->Cancel: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		public void Rename(string newName) {
			IntPtr h;
			Win32.JOB_INFO_1 j;
			try {
				h = Win32.OpenPrinter(printer.GetName(), Win32.PRINTER_ALL_ACCESS);
				try {
					j = new Win32.JOB_INFO_1();
					Win32.GetJob(h, job.jobId, ref j);
					j.pDocument = newName;
					Win32.SetJob(h, job.jobId, ref j);
				} finally {
					Win32.ClosePrinter(h);
				}
				RequeryPrinter();
			} catch (Win32Exception ex) {
				string method = "PrintJob->Rename: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->Rename: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
		}

		/// <summary>
		/// Returns true only when the spooler's position differed from newPosition and SetJob was
		/// called. The cached position is not refreshed here.
		/// </summary>
		public bool ChangePosition(int newPosition) {
			IntPtr h;
			bool moved = false;
			Win32.JOB_INFO_1 j;
			try {
				h = Win32.OpenPrinter(printer.GetName(), Win32.PRINTER_ALL_ACCESS);
				try {
					j = new Win32.JOB_INFO_1();
					Win32.GetJob(h, job.jobId, ref j);
					if ((int)j.Position != newPosition) {
						j.Position = (uint)newPosition;
						Win32.SetJob(h, job.jobId, ref j);
						moved = true;
					}
				} finally {
					Win32.ClosePrinter(h);
				}
			} catch (Win32Exception ex) {
				string method = "PrintJob->ChangePosition: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			} catch (Exception ex) {
				string method = "PrintJob->ChangePosition: '" + printer + "', '" + job.jobId.ToString() + "'";
				Logging.Put(method, ex);
			}
			return moved;
		}

		/// <summary>
		/// PrintViewer stores the page images of the jobs in the Jobs folder. Old files 
		/// that don't match any job in the spooler any more should be removed.
		/// </summary>
		public static void ReconcileJobFiles() {
			string[] fileNames;
			try {
				// Every page image and thumbnail in the jobs folder starts out as a candidate for
				// deletion. A file is set to null when a live spooler job matches its name prefix.
				fileNames = Directory.GetFiles(Program.jobsFolderPath, "*.emf");
				string strQuery = "SELECT JobId,TimeSubmitted FROM Win32_PrintJob";
				ManagementObjectSearcher query = new ManagementObjectSearcher(strQuery);
				ManagementObjectCollection queryCollection = query.Get();
				uint jobId;
				DateTime timeSubmitted;
				ManagementObject jobObject;
				string match;
				int n;
				string file;
				foreach (ManagementObject obj in queryCollection) {
					jobId = 0;
					timeSubmitted = DateTime.Now;
					jobObject = obj;
					try {
						// A value that can't be read leaves jobId 0 or timeSubmitted MinValue.
						// That job then matches no file, so its images would be deleted.
						WMITags.Get(ref jobId, ref jobObject, "JobId");
						WMITags.Get(ref timeSubmitted, ref jobObject, "TimeSubmitted");
						match = FormatJobFile(jobId, timeSubmitted).ToLower();
						for (n = 0; n < fileNames.Length; n++) {
							// A file name shorter than the match is not one of this job's files
							if (fileNames[n] != null && fileNames[n].Length >= match.Length) {
								file = fileNames[n].Substring(0, match.Length).ToLower();
								if (file == match) fileNames[n] = null;
							}
						}
					} catch(Exception ex) {
						Logging.Put("Printers->ReconcileJobFiles(1)", ex);
					}
				}
				// Deletion happens only after every job has been checked, so a file matched by any
				// job is kept.
				foreach (string fileName in fileNames) {
					if (fileName != null) File.Delete(fileName);
				}
			} catch(Exception ex) {
				Logging.Put("Printers->ReconcileJobFiles(1)", ex);
			}
		}
	}
}
