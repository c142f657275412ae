// Stand-in for the vendor platform's group of the syntax highlightings.

namespace JetBrains.MelbeTra.Daemon.SyntaxHighlighting.MelbeTraSyntaxHighlighting
{
  public static class MelbeTraSyntaxHighlightings
  {
  }
}
