namespace Mono.Debugging.Client
{
  /// <summary>
  /// One piece of a value's presentation, e.g. a pinned member shown next to a frame: its name and
  /// its value text.
  /// </summary>
  public record ValuePresentationPart(string Name, string Value)
  {
    public override string ToString() => Name + " = " + Value;
  }
}
