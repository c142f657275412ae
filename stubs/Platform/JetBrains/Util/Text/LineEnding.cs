// Stand-in for the vendor platform's LineEnding: how the lines of a text end.
namespace JetBrains.Util.Text
{
  public enum LineEnding
  {
    Undefined,
    LF,
    CRLF,
    CR
  }
}
