// Stand-in for the vendor platform's ProductDefaultLineEndings: the line ending that the product writes
// into new text, this system's.
namespace JetBrains.Util.Text
{
  public static class ProductDefaultLineEndings
  {
    public static string DefaultLineEnding => System.Environment.NewLine;
  }
}
