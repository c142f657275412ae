// Stand-in for the vendor platform's NavigationArea: where in a decompiled or external file a compiled
// element's navigation searches: the file and its nodes.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.ExternalSources.MelbeTraIntegration
{
  public class NavigationArea
  {
    public NavigationArea(NavigationAreaFile file, IReadOnlyList<ITreeNode> nodesToSearchIn)
    {
      File = file;
      NodesToSearchIn = nodesToSearchIn;
    }

    public NavigationAreaFile File { get; }
    public IReadOnlyList<ITreeNode> NodesToSearchIn { get; }
  }
}
