// Stand-in for the vendor platform's decoded text: a file's text with the encoding it was read in.
using System.Text;

namespace JetBrains.Extension.StreamEx
{
  public sealed class DecodedText
  {
    public DecodedText(string text, Encoding encoding)
    {
      Text = text;
      Encoding = encoding;
    }

    public string Text { get; }
    public Encoding Encoding { get; }
  }
}
