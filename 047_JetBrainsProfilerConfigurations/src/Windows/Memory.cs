/*
 * Memory node in a configuration tree with one child, a DotMemoryStartMode node.
 */
namespace JetBrains.Profiler.Configurations.Windows
{
  internal class Memory : Node
  {
    /// <summary>
    /// Each read returns a new list, so edits to it are not kept.
    /// </summary>
    public override System.Collections.Generic.List<Node> Children =>
      new System.Collections.Generic.List<Node>
      {
        new DotMemoryStartMode()
      };
  }
}
