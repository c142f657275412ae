// Stand-in for the vendor platform's DocRange: a range of an editor's document.
namespace JetBrains.TextControl
{
  public readonly struct DocRange
  {
    public DocRange(DocOffset start, DocOffset end) { StartOffset = start; EndOffset = end; }
    public DocOffset StartOffset { get; }
    public DocOffset EndOffset { get; }
  }
}
