/*
 * Merges a goto-derived member tree into the basic structure tree, giving one flat node list plus
 * a parallel list of navigation elements. In both inputs index 0 is a fake root and the code
 * treats each node's position as its id. Build renumbers goto nodes past the basic ones, appends
 * them, then links them in. A goto root whose declared element already sits in the basic tree
 * hands its related-file children to that basic node. Other goto roots go under the basic fake
 * root if every language filter shows them.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features;
using JetBrains.Rider.Backend.Features.CodeStructure;
using JetBrains.Rider.Model;
using JetBrains.Diagnostics;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class ExtendedTreeBuilder
  {
    [NotNull] private readonly ILogger myLogger = JetBrains.Util.Logging.Logger.GetLogger<ExtendedTreeBuilder>();
    /// <summary>
    /// Build appends the goto nodes to this same list, so the caller's list is changed.
    /// </summary>
    [NotNull] private readonly List<TreeNode> myBasicTreeNodes;
    /// <summary>
    /// Build replaces entries from index 1 with renumbered copies but keeps them at their original
    /// positions.
    /// </summary>
    [NotNull] private readonly List<TreeNode> myGotoTreeNodes;
    [NotNull] private readonly IEnumerable<IStructureTreeElementFilter> myFilters;
    /// <summary>
    /// Both trees keep a fake root here; renumbering, mapping and appending all skip it.
    /// </summary>
    private const int FakeRootNodeIndex = 0;

    public ExtendedTreeBuilder([NotNull] List<TreeNode> basicTreeNodes, [NotNull] List<TreeNode> gotoTreeNodes, [NotNull]IExtendedFileStructureLanguage languageSupportProvider)
    {
      myBasicTreeNodes = basicTreeNodes;
      myGotoTreeNodes = gotoTreeNodes;
      myFilters = languageSupportProvider.GetFilters();
    }

    [NotNull]
    public ExtendedTreeCodeStructureBuildContext Build()
    {
      // Renumbering comes first so appended nodes get ids matching their new positions. The
      // mapping is built before appending, so it holds only basic-tree elements. A second Build
      // call would renumber and append the goto nodes again.
      UpdateGotoTreeNodesToNewIds();
      Dictionary<IDeclaredElement, int> mapDeclaredElementToBasicTreeNodeId = BuildDeclaredElementToIdFrom(myBasicTreeNodes);
      AddGotoTreeNodesToBasicTree();
      MergeBasicAndGotoTrees(mapDeclaredElementToBasicTreeNodeId);

      // Both lists come from the same node list, so index i in one matches index i in the other.
      var nodes = myBasicTreeNodes.Select(n => n.Node).ToList();
      var navigationElements = myBasicTreeNodes.Select(n => n.NavigationElement).ToList();
      return new ExtendedTreeCodeStructureBuildContext(nodes, navigationElements);
    }
    
    /// <summary>
    /// Maps each non-null declared element to its list index, skipping the fake root at 0; if an
    /// element appears twice, the later index wins.
    /// </summary>
    [NotNull]
    private Dictionary<IDeclaredElement, int> BuildDeclaredElementToIdFrom([NotNull] IEnumerable<TreeNode> nodes)
    {
      myLogger.Trace("Started building declared element to id mapping...");
      var mapDeclaredElementToId = new Dictionary<IDeclaredElement, int>();
      
      var declaredElements = nodes.Select(n => n.DeclaredElement).ToList();
      for (int index = 1, count = declaredElements.Count; index < count; index++)
      {
        var declaredElement = declaredElements[index];
        
        if (declaredElement != null)
        {
          mapDeclaredElementToId[declaredElement] = index;
        }
      }
      return mapDeclaredElementToId;
    }
    
    private void MergeBasicAndGotoTrees(IReadOnlyDictionary<IDeclaredElement, int> basicTreeDeclaredElementToId)
    {
      myLogger.Trace("Started merging basic and GoTo protocol trees...");
      Interruption.Current.CheckAndThrow();
      
      // Renumbered ids of goto roots with no basic match; the set keeps each id once.
      var filteredNodesFromFakeRootNode = new HashSet<int>();
      var childrenListToAdd = new List<(CodeStructureTreeNode basicProtocolParent, CodeStructureTreeNode gotoProtocolParent)>();
      
      var gotoTreeFakeRootNode = myGotoTreeNodes[FakeRootNodeIndex];
      
      // The goto fake root was never renumbered, so its children are still original ids and index
      // myGotoTreeNodes directly.
      foreach (var childNodeId in gotoTreeFakeRootNode.Node.Children)
      {
        var gotoTreeChildNodeTreeNode = myGotoTreeNodes[childNodeId];
        var treeChildNodeDeclaredElement = gotoTreeChildNodeTreeNode.DeclaredElement;

        // A root without a declared element can be neither matched nor filtered, so it is not
        // attached anywhere.
        if (treeChildNodeDeclaredElement == null)
        {
          continue;
        }

        if (basicTreeDeclaredElementToId.TryGetValue(treeChildNodeDeclaredElement, out var basicTreeChildNodeDeclaredElementId))
        {
          var gotoTreeChildTreeNode = myGotoTreeNodes[childNodeId];
          var basicTreeChildTreeNode = myBasicTreeNodes[basicTreeChildNodeDeclaredElementId];
          
          childrenListToAdd.Add((basicTreeChildTreeNode.Node, gotoTreeChildTreeNode.Node));
          continue;
        }
        
        var gotoTreeNode = myGotoTreeNodes[childNodeId];
        var declaredElement = gotoTreeNode.DeclaredElement;

        // The renumbered id is stored, which equals the node's position after appending.
        if (myFilters.All(filter => filter.IsVisibleInStructureTree(declaredElement)))
        {
          filteredNodesFromFakeRootNode.Add(gotoTreeNode.Node.Id);
        }
      }
      
      Interruption.Current.CheckAndThrow();

      // Child lists already hold renumbered ids, so this lookup resolves them; the goto fake root
      // is stored under id 0.
      var gotoTreeNodeNewIdToNode = new Dictionary<int, CodeStructureTreeNode>(); 
      foreach (var gotoTreeNode in myGotoTreeNodes)
      {
        gotoTreeNodeNewIdToNode[gotoTreeNode.Node.Id] = gotoTreeNode.Node;
      }
      
      Interruption.Current.CheckAndThrow();
      
      // adding nodes existing both in goto tree and in basic tree
      // yet add nodes only in current related file
      foreach (var (basicProtocolParent, gotoProtocolParent) in childrenListToAdd)
      {
        // A child is merged only if it carries a filter with this name whose State is true; a
        // missing filter counts as false.
        var filteredChildrenNodes = gotoProtocolParent.Children.Where(childId =>
          gotoTreeNodeNewIdToNode[childId].Filters.Find(f => f.Name == "rider.in.related.file.filter")?.State ?? false).ToArray();

        basicProtocolParent.Children.AddRange(filteredChildrenNodes);
      }

      // The variable now refers to the basic fake root, which receives the unmatched goto roots.
      gotoTreeFakeRootNode = myBasicTreeNodes[FakeRootNodeIndex];
      gotoTreeFakeRootNode.Node.Children.AddRange(filteredNodesFromFakeRootNode);
      
      Interruption.Current.CheckAndThrow();
    }
    
    private void AddGotoTreeNodesToBasicTree()
    {
      myLogger.Trace("Started adding protocol GoTo nodes to basic protocol tree...");
      Interruption.Current.CheckAndThrow();
      
      // Starting at 1 leaves out the goto fake root, so goto index k lands at basic index k plus
      // the original basic count minus 1.
      for (int index = 1, count = myGotoTreeNodes.Count; index < count; index++)
      {
        myBasicTreeNodes.Add(myGotoTreeNodes[index]);
      }
    }

    private void UpdateGotoTreeNodesToNewIds()
    {
      myLogger.Trace("Started updating goto tree node ids and its children to avoid collisions with basic tree...");
      Interruption.Current.CheckAndThrow();
      
      var maxBasicTreeNodeId = myBasicTreeNodes.Count - 1;
      for (int index = 1, count = myGotoTreeNodes.Count; index < count; index++)
      {
        var (oldId, children, filters, names, isPresentable, textOffset, textEndOffset, text, icon, textRange) =
          myGotoTreeNodes[index].Node;
        // Example: with 5 basic nodes the offset is 4, so goto id 1 becomes 5 and a child id 3
        // becomes 7; children get the same shift so links stay intact.
        var newId = maxBasicTreeNodeId + oldId;
        var childrenNewIds = children.Select(childId => childId + maxBasicTreeNodeId).ToList();

        var codeStructureTreeNode = new CodeStructureTreeNode(
          newId, 
          childrenNewIds, 
          filters, 
          names, 
          isPresentable, 
          textOffset, 
          textEndOffset, 
          text, 
          icon, 
          textRange);
        
        myGotoTreeNodes[index] = new TreeNode(codeStructureTreeNode, myGotoTreeNodes[index].DeclaredElement, myGotoTreeNodes[index].NavigationElement);
      }
    }
  }
}
