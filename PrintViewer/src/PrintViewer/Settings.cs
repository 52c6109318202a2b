/*
 * Persists window sizes, splitter positions, view modes, sort choices and job column widths as
 * DWORD values under a per-user registry key, and reads them back with defaults. All reads and
 * writes go through GetRegistryValue and SetRegistryValue, which open the key on first use and
 * share it through a static field. The two window sizes are also cached in static fields, so the
 * registry is read for them only until a nonzero width and height have been found or set. Sort
 * defaults come from ToolbarWrapper's constants, so those integers and the stored values must stay
 * in step.
 */
using System.Drawing;
using Microsoft.Win32;

namespace PrintViewer
{
    public class Settings
    {
        /// <summary>
        /// Cached display window size; Size.Empty means not loaded yet, which sends GetDisplaySize
        /// to the registry.
        /// </summary>
        private static Size displaySize = Size.Empty;
        /// <summary>
        /// Only meaningful once displaySize is nonzero, since both are filled together.
        /// </summary>
        private static bool displayMaximized = false;
        /// <summary>
        /// Cached main window size, with the same Size.Empty meaning as displaySize.
        /// </summary>
        private static Size mainSize = Size.Empty;
        /// <summary>
        /// Filled together with mainSize and read only when mainSize is nonzero.
        /// </summary>
        private static bool mainMaximized = false;

        //
        // Registry Key fixed for various items that we store
        //
        private const string    KEY_DISPLAY_WIDTH       = "DisplayWidth";
        private const string    KEY_DISPLAY_HEIGHT      = "DisplayHeight";
        private const string    KEY_DISPLAY_MAXIMIZED   = "DisplayMaximized";

        private const string    KEY_MAIN_WIDTH          = "MainWidth";
        private const string    KEY_MAIN_HEIGHT         = "MainHeight";
        private const string    KEY_MAIN_MAXIMIZED      = "MainMaximized";

        /// <summary>
        /// These strings are the registry value names; changing one makes reads fall back to their
        /// defaults because the earlier value is no longer found under the new name.
        /// </summary>
        private const string    KEY_JOB_ICONS           = "JobIcons";
        private const string    KEY_JOBS_SORT_ITEM      = "SortItem";
        private const string    KEY_JOBS_SORT_ORDER     = "SortOrder";
        
        private const string    KEY_PRINTER_ICONS       = "PrinterIcons";
        private const string    KEY_PRINTER_SORT_ITEM   = "PrinterSortItem";
        private const string    KEY_PRINTER_SORT_ORDER  = "PrinterSortOrder";

        private const string    KEY_HORZ_SPLITTER       = "HorzSplitter";
        private const string    KEY_VERT_SPLITTER       = "VertSplitter";

        // Registry application key, and general interface methods
        private static RegistryKey appRegKey = null;

        /// <summary>
        /// Reads a named integer from the settings key and returns def when that value does not
        /// exist.
        /// </summary>
        private static int GetRegistryValue(string item, int def)
        {
            if (Settings.appRegKey == null)
            {
                // CreateSubKey opens each level if present and creates it otherwise, so the read
                // never faces a missing key path.
                Settings.appRegKey = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("EldaRa").CreateSubKey("PrintViewer").CreateSubKey("Settings");
            }

            // GetValue returns an object, and the cast to int expects the DWORD written by
            // SetRegistryValue; e.g. a missing SortItem yields the boxed default 1, which casts to
            // 1.
            int value = (int)Settings.appRegKey.GetValue(item, def);

            return value;
        }

        /// <summary>
        /// Writes item as a DWORD, creating the key chain on first use exactly as GetRegistryValue
        /// does, so either method may be called first.
        /// </summary>
        private static void SetRegistryValue(string item, int value)
        {
            if (Settings.appRegKey == null)
            {
                Settings.appRegKey = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("EldaRa").CreateSubKey("PrintViewer").CreateSubKey("Settings");
            }

            // DWord kind matches the int cast used when reading the value back.
            Settings.appRegKey.SetValue(item, value, RegistryValueKind.DWord);
        }

        //--------------------------------------------------------
        // Returns option for DisplayWidth size. 
        //--------------------------------------------------------
        public static bool GetDisplaySize(ref Size size, ref bool isMaximized)
        {
            // Only a call that finds the cache empty reads the registry; once filled, later calls
            // return the cached copy.
            if (Settings.displaySize == Size.Empty)
            {
                int width     = Settings.GetRegistryValue(Settings.KEY_DISPLAY_WIDTH, 0);
                int height    = Settings.GetRegistryValue(Settings.KEY_DISPLAY_HEIGHT, 0);
                int maximized = Settings.GetRegistryValue(Settings.KEY_DISPLAY_MAXIMIZED, 0);

                // A missing or zero width or height means nothing usable was stored: the method
                // returns false, leaves the caller's size and isMaximized untouched, and keeps the
                // cache empty so the next call tries again. E.g. width 800 with height 0 gives
                // false.
                if ((width == 0) || (height == 0)) return false;
             
                Settings.displaySize.Width  = width;
                Settings.displaySize.Height = height;
                // Stored as 1 for maximized and 0 otherwise; any value other than 1 reads as not
                // maximized.
                Settings.displayMaximized   = (maximized == 1);
             }

            // Both ref arguments are written only on this success path.
            size                = Settings.displaySize;
            isMaximized         = Settings.displayMaximized;

            return true;
        }

        //----------------------------------------------------------------
        // Set the DisplayWidth size. 
        //----------------------------------------------------------------
        public static void SetDisplaySize(Size size, bool isMaximized)
        {
            // The cache is updated first, so a following GetDisplaySize returns these values
            // without a registry read; an empty size written here leaves the cache empty, and the
            // fresh load then returns false.
            Settings.displaySize    = size;
            Settings.displayMaximized = isMaximized;
         
            Settings.SetRegistryValue(Settings.KEY_DISPLAY_WIDTH,  size.Width);
            Settings.SetRegistryValue(Settings.KEY_DISPLAY_HEIGHT, size.Height);
            // The flag is stored as 1 or 0, matching the test on reading.
            Settings.SetRegistryValue(Settings.KEY_DISPLAY_MAXIMIZED, (isMaximized == true ? 1 : 0));
       }

        //--------------------------------------------------------
        // Returns option for Main size. 
        //--------------------------------------------------------
        public static bool GetMainSize(ref Size size, ref bool isMaximized)
        {
            // Same lazy-load and cache rules as GetDisplaySize, using the main window's own value
            // names.
            if (Settings.mainSize == Size.Empty)
            {
                int width     = Settings.GetRegistryValue(Settings.KEY_MAIN_WIDTH, 0);
                int height    = Settings.GetRegistryValue(Settings.KEY_MAIN_HEIGHT, 0);
                int maximized = Settings.GetRegistryValue(Settings.KEY_MAIN_MAXIMIZED, 0);

                // Returns false without touching the ref arguments when either dimension is
                // missing or zero.
                if ((width == 0) || (height == 0)) return false;
             
                Settings.mainSize.Width  = width;
                Settings.mainSize.Height = height;
                Settings.mainMaximized   = (maximized == 1);
             }

            size                = Settings.mainSize;
            isMaximized         = Settings.mainMaximized;

            return true;
        }

        //----------------------------------------------------------------
        // Set the Main size. 
        //----------------------------------------------------------------
        public static void SetMainSize(Size size, bool isMaximized)
        {
            // Cache first, then registry, in the same order as SetDisplaySize.
            Settings.mainSize    = size;
            Settings.mainMaximized = isMaximized;
         
            Settings.SetRegistryValue(Settings.KEY_MAIN_WIDTH,  size.Width);
            Settings.SetRegistryValue(Settings.KEY_MAIN_HEIGHT, size.Height);
            Settings.SetRegistryValue(Settings.KEY_MAIN_MAXIMIZED, (isMaximized == true ? 1 : 0));
       }

        //-------------------------------------------------------
        // Return position of splitter
        //-------------------------------------------------------
        public static int GetHorzSplitter()
        {
            // Returns 0 when nothing was saved, so a missing value cannot be told apart from a
            // stored 0.
            return Settings.GetRegistryValue(Settings.KEY_HORZ_SPLITTER, 0);
        }

        public static void SetHorzSplitter(int horzSplitter)
        {
            Settings.SetRegistryValue(Settings.KEY_HORZ_SPLITTER, horzSplitter);
        }

        /// <summary>
        /// Same default of 0 as the horizontal splitter.
        /// </summary>
        public static int GetVertSplitter()
        {
            return Settings.GetRegistryValue(Settings.KEY_VERT_SPLITTER, 0);
        }

        public static void SetVertSplitter(int vertSplitter)
        {
            Settings.SetRegistryValue(Settings.KEY_VERT_SPLITTER, vertSplitter);
        }

        /// <summary>
        /// Integers persisted for the jobs view mode; ToolbarWrapper.Load compares the stored
        /// number against these, so renumbering changes which view a saved setting restores.
        /// </summary>
        public enum JOB_ICONS
        {
            JOBS_LARGE_ICONS    = 0,
            JOBS_SMALL_ICONS    = 1,
            JOBS_LIST           = 2,
            JOBS_DETAILS        = 3,
        }
        
        public static JOB_ICONS GetJobIcons()
        {
            // Defaults to large icons when nothing was stored; a stored number outside 0 to 3 is
            // cast through unchanged.
            return (JOB_ICONS)Settings.GetRegistryValue(Settings.KEY_JOB_ICONS, (int)JOB_ICONS.JOBS_LARGE_ICONS);
        }

        public static void SetJobIcons(JOB_ICONS jobIcons)
        {
            Settings.SetRegistryValue(Settings.KEY_JOB_ICONS, (int)jobIcons);
        }

        /// <summary>
        /// Printer view modes persisted as 0 or 1.
        /// </summary>
        public enum PRINTER_ICONS
        {
            PRINTER_LARGE_ICONS = 0,
            PRINTER_SMALL_ICONS = 1,
        }
     
        public static PRINTER_ICONS GetPrinterIcons()
        {
            // Defaults to large icons; other numbers are cast through unchanged.
            return (PRINTER_ICONS)Settings.GetRegistryValue(Settings.KEY_PRINTER_ICONS, (int)PRINTER_ICONS.PRINTER_LARGE_ICONS);
        }

        public static void SetPrinterIcons(PRINTER_ICONS printerIcons)
        {
            Settings.SetRegistryValue(Settings.KEY_PRINTER_ICONS, (int)printerIcons);
        }

        public static int GetJobsSortItem()
        {
            // Defaults to ToolbarWrapper.JOBS_SORT_BY_QUEUE, so the default matches an entry Load
            // adds to the job sort combobox.
            return Settings.GetRegistryValue(Settings.KEY_JOBS_SORT_ITEM, ToolbarWrapper.JOBS_SORT_BY_QUEUE);
        }

        public static void SetJobsSortItem(int item)
        {
            Settings.SetRegistryValue(Settings.KEY_JOBS_SORT_ITEM, item);
        }

        public static int GetJobsSortOrder()
        {
            // Defaults to ascending, the shared SORT_ASCENDING constant.
            return Settings.GetRegistryValue(Settings.KEY_JOBS_SORT_ORDER, ToolbarWrapper.SORT_ASCENDING);
        }

        public static void SetJobsSortOrder(int item)
        {
            Settings.SetRegistryValue(Settings.KEY_JOBS_SORT_ORDER, item);
        }

        public static int GetPrinterSortItem()
        {
            // Defaults to sorting printers by name.
            return Settings.GetRegistryValue(Settings.KEY_PRINTER_SORT_ITEM, ToolbarWrapper.PRINTER_SORT_BY_NAME);
        }

        public static void SetPrinterSortItem(int item)
        {
            Settings.SetRegistryValue(Settings.KEY_PRINTER_SORT_ITEM, item);
        }

        public static int GetPrinterSortOrder()
        {
            return Settings.GetRegistryValue(Settings.KEY_PRINTER_SORT_ORDER, ToolbarWrapper.SORT_ASCENDING);
        }

        public static void SetPrinterSortOrder(int item)
        {
            Settings.SetRegistryValue(Settings.KEY_PRINTER_SORT_ORDER, item);
        }

        /// <summary>
        /// Column identifiers; their member names, not their numbers, become the registry value
        /// names in GetJobCol and SetJobCol.
        /// </summary>
        public enum JOB_COLS
        {
            JOB_DOCUMENT_COL    = 0,
            JOB_POSITION_COL    = 1,
            JOB_STATUS_COL      = 2,
            JOB_OWNER_COL       = 3,
            JOB_PAGES_COL       = 4,
            JOB_SIZE_COL        = 5,
            JOB_SUBMITTED_COL   = 6
        }
       
        public static int GetJobCol(JOB_COLS col, int def)
        {
            // col.ToString() gives the member name, e.g. JOB_SIZE_COL, used directly as the value
            // name; def comes back when that column width was never saved.
            return Settings.GetRegistryValue(col.ToString(), def);
        }

        public static void SetJobCol(JOB_COLS col, int width)
        {
            // Stores the width under the same member-name key that GetJobCol reads.
            Settings.SetRegistryValue(col.ToString(), width);
        }

    }
}
