// Stand-in for the vendor platform's stream helpers.
using System.IO;
using System.Text;

namespace JetBrains.Util
{
  public static class StreamEx
  {
    /// <summary>Writes the text in UTF-8 (without a byte order mark).</summary>
    public static void WriteUtf8(this Stream stream, string text)
    {
      var bytes = new UTF8Encoding(false).GetBytes(text);
      stream.Write(bytes, 0, bytes.Length);
    }
  }
}
