using System;

namespace PrintViewer {
	class Conversions {
		/// <summary>
		/// Convert to a string. N/A if not initialized officially.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ToString(object obj) {
			// A null value becomes "N/A", not an empty string.
			string str = "N/A";
			if (obj != null) { str = Convert.ToString(obj); }
			return str;
		}

		/// <summary>
		/// Convert to a unsigned 16 bit integer. 0 if not initialized officially
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static ushort ToUInt16(object obj) {
			ushort num = 0;
			if (obj != null) { num = Convert.ToUInt16(obj); }
			return num;
		}

		/// <summary>
		/// Convert to an unsigned 32 bit integer. 0 if not initialized officially
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static uint ToUInt32(object obj) {
			uint num = 0;
			if (obj != null) num = Convert.ToUInt32(obj);
			return num;
		}

		/// <summary>
		/// Check if true. false if not initialized officially
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool ToBool(object obj) {
			bool result = false;
			if (obj != null) result = Convert.ToBoolean(obj);
			return result;
		}

		/// <summary>
		/// Check if DateTime. MaxValue if not initialized officially
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static DateTime ToDateTime(object obj) {
			DateTime DT = DateTime.MaxValue;
			if (obj != null) {
				// Only the first 14 characters, yyyyMMddHHmmss, are parsed. The fraction and UTC
				// offset are dropped, so the time is taken as given without any zone conversion.
				DT = DateTime.ParseExact(ToString(obj).Substring(0, 14), "yyyyMMddHHmmss",
					System.Globalization.CultureInfo.InvariantCulture);
			}
			return DT;
		}

		/// <summary>
		/// Convert a size into bytes, Kbytes or MBytes
		/// </summary>
		/// <param name="Bytes"></param>
		/// <returns></returns>
		public static string ToSizeBytes(UInt32 Bytes) {
			string s;
			// Sizes use binary units to two decimals. For example 1536 bytes gives "1.50 KB" and
			// 3145728 gives "3.00 MB".
			if (Bytes < 1024) {
				s = Bytes + " bytes";
			} else if (Bytes < 1024 * 1024) {
				float KB = (float)Bytes / (float)1024.0;
				s = KB.ToString("F") + " KB";
			} else {
				float MB = (float)Bytes / (float)(1024.0 * 1024.0);
				s = MB.ToString("F") + " MB";
			}
			return s;
		}
	}
}
