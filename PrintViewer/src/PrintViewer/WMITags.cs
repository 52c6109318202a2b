/*
 * Reads one named property of a WMI object into a typed ref variable, setting a default first and
 * swallowing exceptions, so a failed read leaves 0, false, an empty string or DateTime.MinValue.
 */
using System;
using System.Management;

namespace PrintViewer {
	class WMITags {

		public static void Get(ref string value, ref ManagementObject obj, string tag) {
			value = "";
			try {
				value = Conversions.ToString(obj[tag]);
			} catch { }
		}

		public static void Get(ref ushort value, ref ManagementObject obj, string tag) {
			value = 0;
			try {
				value = Conversions.ToUInt16(obj[tag]);
			} catch { }
		}

		public static void Get(ref uint value, ref ManagementObject obj, string tag) {
			value = 0;
			try {
				value = Conversions.ToUInt32(obj[tag]);
			} catch { }
		}

		public static void Get(ref bool value, ref ManagementObject obj, string tag) {
			value = false;
			try {
				value = Conversions.ToBool(obj[tag]);
			} catch { }
		}

		/// <summary>
		/// Convert a WMI encoded DateTime e.g., 
		/// 20081206205310.553625-240
		/// </summary>
		/// <param name="value"></param>
		/// <param name="obj"></param>
		/// <param name="tag"></param>
		public static void Get(ref DateTime value, ref ManagementObject obj, string tag) {
			value = DateTime.MinValue;
			try {
				// A null property yields DateTime.MaxValue instead; only the first 14 characters
				// are parsed as yyyyMMddHHmmss, dropping fractional seconds and offset.
				value = Conversions.ToDateTime(obj[tag]);
			} catch { }
		}
	}
}
