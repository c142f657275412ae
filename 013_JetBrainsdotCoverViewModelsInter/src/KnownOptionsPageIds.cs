/*
 * Holds the identifier string of the filtering options page.
 */
namespace JetBrains.dotCover.ViewModels.Interface
{
  public static class KnownOptionsPageIds
  {
    public const string Filtering = "DotCoverFilteringPageId";
  }
}
