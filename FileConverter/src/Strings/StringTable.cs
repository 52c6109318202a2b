/*
 * Supplies the program's flag, format and file-name strings from a byte table, decoding each on
 * first request and caching it.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Strings
{
  [StructLayout(LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
  class StringTable
  {
    /// <summary>
    /// Decoded in place by the static constructor before any accessor reads it.
    /// </summary>
    internal static byte[] EncodedBytes;
    /// <summary>
    /// One slot per accessor index, 0 to 13; a null slot means not yet decoded.
    /// </summary>
    internal static string[] CachedStrings = new string[14];
    private static string Decode(int index, int offset, int count)
    {
      // The accessors' offset and count ranges lie back to back and together cover all 41 bytes.
      string value = Encoding.UTF8.GetString(EncodedBytes, offset, count);
      CachedStrings[index] = value;
      return value;
    }

    public static string InputFlag() { return CachedStrings[0] ?? Decode(0, 0, 3); }
    public static string FormatFlag() { return CachedStrings[1] ?? Decode(1, 3, 3); }
    public static string OutputFlag() { return CachedStrings[2] ?? Decode(2, 6, 3); }
    public static string PathSeparator() { return CachedStrings[3] ?? Decode(3, 9, 1); }
    public static string XpsName() { return CachedStrings[4] ?? Decode(4, 10, 3); }
    public static string PageSeparator() { return CachedStrings[5] ?? Decode(5, 13, 1); }
    public static string PageExtension() { return CachedStrings[6] ?? Decode(6, 14, 4); }
    public static string EmfName() { return CachedStrings[7] ?? Decode(7, 18, 3); }
    public static string JpegName() { return CachedStrings[8] ?? Decode(8, 21, 4); }
    public static string JpgName() { return CachedStrings[9] ?? Decode(9, 25, 3); }
    public static string PngName() { return CachedStrings[10] ?? Decode(10, 28, 3); }
    public static string TiffName() { return CachedStrings[11] ?? Decode(11, 31, 4); }
    public static string GifName() { return CachedStrings[12] ?? Decode(12, 35, 3); }
    public static string BmpName() { return CachedStrings[13] ?? Decode(13, 38, 3); }
    static StringTable()
    {
      EncodedBytes = new byte[] { 135, 194, 146, 132, 218, 149, 129, 194, 152, 255, 216, 209, 213, 248, 138, 192, 215, 221, 221, 212, 216, 213, 204, 216, 213, 217, 192, 214, 198, 217, 211, 193, 227, 237, 238, 238, 231, 233, 238, 224, 242 };
      for (int i = 0; i < EncodedBytes.Length; i++)
      {
        // Each byte is XORed with its own index and with 170, so equal stored bytes can decode
        // differently.
        EncodedBytes[i] = (byte)((int)(EncodedBytes[i]) ^ i ^ 170);
      }
    }
  }
}
