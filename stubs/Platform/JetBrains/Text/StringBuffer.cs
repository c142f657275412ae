// Stand-in for the vendor platform's StringBuffer: a piece of text held as a string.
namespace JetBrains.Text
{
  public class StringBuffer : IBuffer
  {
    private readonly string myText;
    public StringBuffer(string text) { myText = text ?? ""; }
    public int Length => myText.Length;
    public string GetText() => myText;
  }
}
