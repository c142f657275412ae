// Stand-in for the vendor platform's ActiveViewer: a running viewer with the snapshot it has open.
using JetBrains.Util;

namespace JetBrains.Common.Util.Shell.ViewerHelpers
{
  public sealed class ActiveViewer
  {
    public ActiveViewer(FileSystemPath snapshot) { Snapshot = snapshot; }
    public FileSystemPath Snapshot { get; }
  }
}
