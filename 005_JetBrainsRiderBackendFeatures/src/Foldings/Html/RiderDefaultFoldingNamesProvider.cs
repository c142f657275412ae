namespace JetBrains.Rider.Backend.Features.Foldings.Html
{
  /// <summary>
  /// The names that the IDE shows for the highlighters of a group of foldings: each highlighter's
  /// own id. A language's group of foldings names its provider, derived from this one.
  /// </summary>
  public class RiderDefaultFoldingNamesProvider
  {
    public virtual string GetPresentableName(string attributeId)
    {
      return attributeId;
    }
  }
}
