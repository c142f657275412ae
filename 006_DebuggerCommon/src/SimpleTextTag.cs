namespace Debugger.Common
{
  /// <summary>A persistent tag that is its text; tags with equal text are equal.</summary>
  public sealed record SimpleTextTag(string Text) : IPersistentTag;
}
