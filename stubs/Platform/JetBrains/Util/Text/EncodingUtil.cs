// Stand-in for the vendor platform's EncodingUtil: looks up text encodings by name.
using System;
using System.Text;

namespace JetBrains.Util.Text
{
  public static class EncodingUtil
  {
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
