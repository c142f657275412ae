// Stand-in for the vendor platform's ContextHighlighterPsiFileView: the key under which the data
// context holds the caret's range of a document with its syntax trees.
namespace JetBrains.MelbeTra.Daemon.CaretDependentFeatures
{
  public static class ContextHighlighterPsiFileView
  {
    public sealed class ContextKey
    {
    }
  }
}
