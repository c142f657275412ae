// Stand-in for the vendor platform's LineEnding: the line break of a text.
namespace JetBrains.Util.Text
{
  public enum LineEnding
  {
    Lf,
    CrLf,
    Cr
  }
}
