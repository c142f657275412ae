// Stand-in for the vendor platform's OptionPageNestingType: how an options page stands in its
// parent's page.
namespace JetBrains.Application.UI.Options
{
  public enum OptionPageNestingType
  {
    Normal,
    Inline,
    CHILD_PAGE
  }
}
