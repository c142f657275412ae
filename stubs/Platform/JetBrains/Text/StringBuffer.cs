// Stand-in for the vendor platform's StringBuffer: a buffer over a string.
namespace JetBrains.Text
{
  public sealed class StringBuffer : IBuffer
  {
    private readonly string myText;

    public StringBuffer(string text) { myText = text ?? ""; }

    public int Length => myText.Length;
    public string GetText() => myText;
  }
}
