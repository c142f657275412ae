// Stand-in for the vendor platform's ArrayBuffer: a buffer over the characters of a text.
namespace JetBrains.Text
{
  public sealed class ArrayBuffer : IBuffer
  {
    private readonly char[] myChars;

    public ArrayBuffer(string text) { myChars = (text ?? "").ToCharArray(); }

    public int Length => myChars.Length;
    public string GetText() => new string(myChars);
  }
}
