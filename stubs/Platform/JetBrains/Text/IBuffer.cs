// Stand-in for the vendor platform's IBuffer: a read-only piece of text.
namespace JetBrains.Text
{
  public interface IBuffer
  {
    int Length { get; }
    string GetText();
  }
}
