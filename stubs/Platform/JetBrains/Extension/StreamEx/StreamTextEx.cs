// Stand-in for the vendor platform's stream helpers: text of a stream, its encoding taken from a
// byte order mark, else UTF-8.
using System.IO;
using System.Text;

namespace JetBrains.Extension.StreamEx
{
  public static class StreamTextEx
  {
    public static DecodedText ReadTextFromStream(this Stream stream)
    {
      using var reader = new StreamReader(stream, Encoding.UTF8, detectEncodingFromByteOrderMarks: true, leaveOpen: true);
      var text = reader.ReadToEnd();
      return new DecodedText(text, reader.CurrentEncoding);
    }
  }
}
