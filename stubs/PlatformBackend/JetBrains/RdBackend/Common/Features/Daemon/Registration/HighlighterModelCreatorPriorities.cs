// Stand-in for the vendor platform's priorities of the highlighter model creators.

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public static class HighlighterModelCreatorPriorities
  {
    public const int DEFAULT = 0;
    public const int GUTTER_MARKS = 100;
    public const int INLAYS = 200;
    public const int TYPO = 300;
  }
}
