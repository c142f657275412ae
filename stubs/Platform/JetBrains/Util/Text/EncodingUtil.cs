// Stand-in for the vendor platform's EncodingUtil: the Unicode encodings with and without a byte
// order mark, and text encodings looked up by name.
using System;
using System.Text;

namespace JetBrains.Util.Text
{
  public static class EncodingUtil
  {
    public static readonly Encoding Utf8WithBom = new UTF8Encoding(true);
    public static readonly Encoding Utf8NoBom = new UTF8Encoding(false);
    public static readonly Encoding Utf16LittleEndianWithBom = new UnicodeEncoding(false, true);
    public static readonly Encoding Utf16LittleEndianNoBom = new UnicodeEncoding(false, false);
    public static readonly Encoding Utf16BigEndianWithBom = new UnicodeEncoding(true, true);
    public static readonly Encoding Utf16BigEndianNoBom = new UnicodeEncoding(true, false);
    public static readonly Encoding Utf32LittleEndianWithBom = new UTF32Encoding(false, true);
    public static readonly Encoding Utf32LittleEndianNoBom = new UTF32Encoding(false, false);
    public static readonly Encoding Utf32BigEndianWithBom = new UTF32Encoding(true, true);
    public static readonly Encoding Utf32BigEndianNoBom = new UTF32Encoding(true, false);

    public static Encoding GetEncodingByNameOrNull(string name)
    {
      try
      {
        return string.IsNullOrEmpty(name) ? null : Encoding.GetEncoding(name);
      }
      catch (ArgumentException)
      {
        return null;
      }
    }
  }
}
