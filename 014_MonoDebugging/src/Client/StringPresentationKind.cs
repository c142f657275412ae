namespace Mono.Debugging.Client
{
  /// <summary>How a message shown in place of a value is styled.</summary>
  public enum StringPresentationKind
  {
    Default,
    Comment,
    Error
  }
}
