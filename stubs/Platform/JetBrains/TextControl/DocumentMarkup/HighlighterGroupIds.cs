// Stand-in for the vendor platform's HighlighterGroupIds: the groups of highlighters that the IDE's
// color settings show (hidden ones are not shown).
namespace JetBrains.TextControl.DocumentMarkup
{
  public static class HighlighterGroupIds
  {
    public const string HIDDEN = "Hidden";
  }
}
