// Stand-in for the vendor platform's helpers of the daemon: the range a node's highlighting covers.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Daemon
{
  public static class DaemonUtil
  {
    public static DocumentRange GetHighlightingRange(ITreeNode node) => node.GetDocumentRange();
  }
}
