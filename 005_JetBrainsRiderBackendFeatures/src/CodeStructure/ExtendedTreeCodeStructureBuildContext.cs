using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.CodeStructure;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  /// <summary>
  /// Result of a merged build. Nodes and NavigationElements are parallel lists, indexed by node id.
  /// </summary>
  internal class ExtendedTreeCodeStructureBuildContext
  {
    /// <summary>
    /// Nodes collection is a list of elements, containing itself data + children ids.
    /// By its unification, this is a proper structure to sent via RD to frontend.
    /// </summary>
    [NotNull, ItemNotNull] public readonly List<CodeStructureTreeNode> Nodes;
    
    /// <summary>
    /// Navigation elements are used to navigate (goto) elements.
    /// They are stored in the order since there is a relation with Nodes
    /// to find by TreeModelNodeId.
    /// Do not sort them otherwise.
    /// </summary>
    [NotNull, ItemNotNull] public readonly IList<IFileStructureElement> NavigationElements;

    public ExtendedTreeCodeStructureBuildContext([NotNull, ItemNotNull] List<CodeStructureTreeNode> nodes,
      [NotNull, ItemNotNull] IList<IFileStructureElement> navigationElements)
    {
      NavigationElements = navigationElements;
      Nodes = nodes;
    }
  }
}
