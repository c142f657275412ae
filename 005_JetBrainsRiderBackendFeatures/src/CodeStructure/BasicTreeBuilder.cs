/*
 * Converts a code structure tree model into a flat list of protocol tree nodes. Each node's id is
 * its index in the list, and parents refer to their children by id. Build first adds a synthetic
 * root at index 0, then pairs every block start with its matching block end across the whole tree,
 * and then, under a read lock, walks the roots recursively. A block start whose paired end is a
 * later sibling becomes the parent of the siblings up to that end, which nests regions in the
 * output. myNodeIndices maps model nodes to list indices so that children can be attached to their
 * parent's entry.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Feature.Services.CodeStructure;
using JetBrains.MelbeTra.Features.Inspections.CodeStructure;
using JetBrains.MelbeTra.Features.Navigation.Goto.GotoProviders;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.MelbeTra.Psi;
using JetBrains.RdBackend.Common.Features.Util.Ranges;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class BasicTreeBuilder
  {
    private class RiderCodeStructurePresenter : CodeStructurePresenter
    {
      protected override bool IsNodeParentNatural(TreeModelNode modelNode, object childValue)
      {
        // A node without a parent is always treated as having a natural parent; for every other
        // node the base presenter decides.
        return modelNode.Parent == null || base.IsNodeParentNatural(modelNode, childValue);
      }
    }

    [NotNull] private readonly List<TreeNode> myNodes;
    [NotNull] private readonly IPsiSourceFile myFile;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly TreeModel myModel;
    [NotNull] private readonly CodeStructurePresentationState myPresentationState;

    /// <summary>
    /// Builds a new list on each access; the synthetic root uses these disabled filters as its
    /// menus.
    /// </summary>
    public static List<Filter> DisabledFilters => new List<Filter>
    {
      RiderCodeStructureFilters.RelatedMembersFilter.Disabled,
      RiderCodeStructureFilters.NonPublicMembersFilter.Disabled,
      RiderCodeStructureFilters.EventMembersFilter.Disabled,
      RiderCodeStructureFilters.MethodMembersFilter.Disabled,
      RiderCodeStructureFilters.PropertyMembersFilter.Disabled,
      RiderCodeStructureFilters.FieldMembersFilter.Disabled
    };

    [NotNull] private readonly RiderCodeStructurePresenter myPresenter = new RiderCodeStructurePresenter();
    [NotNull] private readonly Dictionary<TreeModelNode, int> myNodeIndices = new Dictionary<TreeModelNode, int>();
    /// <summary>
    /// Maps each block start to the block end that closed it; filled by ScanTreeForBlocks before
    /// conversion begins.
    /// </summary>
    [NotNull] private readonly Dictionary<TreeModelNode, TreeModelNode> myRegionEnds =
      new Dictionary<TreeModelNode, TreeModelNode>();

    [NotNull] private readonly ILogger myLogger = Logger.GetLogger<BasicTreeBuilder>();

    public BasicTreeBuilder(
      [NotNull] TreeModel model,
      [NotNull] IPsiSourceFile file, [NotNull] IconHost iconHost)
    {
      myModel = model;
      myFile = file;
      myIconHost = iconHost;
      myPresentationState = new CodeStructurePresentationState();
      myNodes = new List<TreeNode>();
    }

    [NotNull]
    public List<TreeNode> Build()
    {
      myLogger.Trace("Started converting basic tree to protocol tree...");
      // The root has to be added while myNodes is still empty, so it gets id 0 and every converted
      // node gets an id of 1 or more.
      var fakeNode = BuildFakeNode();
      var root = myModel.Roots;
      // Pairing must be finished before conversion, because ProcessNodeCollection checks
      // myRegionEnds to decide whether a block start opens a region.
      ScanTreeForBlocks(root);
      using (ReadLockCookie.Create())
      {
        ProcessNodeCollection(root, fakeNode);
        myLogger.Trace($"Finished converting GoTo tree to protocol tree. Tree elements count is {myNodes.Count}.");
        return myNodes;
      }
    }


    [NotNull]
    private TreeModelNodeBase BuildFakeNode()
    {
      var element = new CodeStructureTreeNode(
        id: 0,
        childrenIds: new List<int>(),
        menus: DisabledFilters,
        searchText: new List<string>(),
        navigationActionAvailable: false,
        startOffset: -1,
        endOffset: -1,
        text: "root",
        icon: null,
        originRange: null
      );
      var basicElement = new BasicFileStructureElement(null, TextRange.InvalidRange, null);
      myNodes.Add(new TreeNode(element, null, basicElement));
      // A detached model node stands in for the root, so top-level nodes can be attached to index
      // 0 through myNodeIndices.
      var treeModelNode = new TreeModelNodeBase(myModel, null, null);
      myNodeIndices[treeModelNode] = 0;
      return treeModelNode;
    }

    /// <summary>
    /// Walks the tree depth-first with one stack shared by all levels, so starts and ends are
    /// paired by nesting order; for example, start A, start B, end X, end Y pairs B with X and A
    /// with Y. An end with no open start is ignored.
    /// </summary>
    private void ScanTreeForBlocks(
      [NotNull] IBindableView<TreeModelNode> elements,
      [CanBeNull] Stack<TreeModelNode> blockStack = null
    )
    {
      if (blockStack == null) blockStack = new Stack<TreeModelNode>();
      foreach (var node in elements)
      {
        switch (node.DataValue)
        {
          case ICodeStructureBlockEnd _:
            if (blockStack.Count == 0) break;
            myRegionEnds[blockStack.Pop()] = node;
            break;
          case ICodeStructureBlockStart _:
            blockStack.Push(node);
            break;
        }

        ScanTreeForBlocks(node.ChildrenUnsorted, blockStack);
      }
    }

    /// <returns>created note id</returns>
    private int ProcessNode([NotNull] TreeModelNode root)
    {
      // ConvertNode receives the current list count as the id, which is exactly the index this
      // node takes when it is added. Without a code structure element or a file structure aspect,
      // -1 is returned, nothing is added and the subtree is skipped.
      Interruption.Current.CheckAndThrow();
      var element = root.DataValue as CodeStructureElement;
      var declarationStructureElement = element as ICodeStructureDeclarationElement;
      var declaration = declarationStructureElement?.Declaration;
      var declaredElement = declarationStructureElement?.DeclaredElement;
      var treeNode = ConvertNode(root, id: myNodes.Count, declaredElement, declaration);
      var fileStructureAspect = element?.GetFileStructureAspect();
      if (fileStructureAspect == null || treeNode == null) return -1;
      var documentRange = fileStructureAspect.NavigationRange;
      var basicElement = new BasicFileStructureElement(myFile, documentRange.TextRange, root);
      myNodes.Add(new TreeNode(treeNode, declaredElement, basicElement));
      myNodeIndices[root] = myNodes.Count - 1;
      var elementId = myNodeIndices[root];
      // Children are converted only after this node is added, so they get larger ids and can find
      // this node in myNodeIndices.
      ConvertTree(root);
      return elementId;
    }

    /// <summary>
    /// Attaches each node to the current parent. For siblings M1, start R, M2, end R, M3 under P,
    /// the nodes M1, R and M3 go under P and M2 goes under R, while the end node itself is not
    /// emitted.
    /// </summary>
    private void ProcessNodeCollection([NotNull] IBindableView<TreeModelNode> view, [NotNull] TreeModelNode parentNode)
    {
      // Saved parents live only for this sibling list, so a region opens only when its paired end
      // is a later sibling in the same list.
      Stack<TreeModelNode> parentNodeStack = new Stack<TreeModelNode>();
      for (int i = 0; i < view.Count; i++)
      {
        var node = view[i];
        switch (node.DataValue)
        {
          case ICodeStructureBlockEnd _:
            {
              // An end with no open region leaves the current parent unchanged.
              if (parentNodeStack.Count > 0)
              {
                parentNode = parentNodeStack.Pop();
              }

              break;
            }
          case ICodeStructureBlockStart _:
            {
              bool blockEndExists = false;
              // Scans forward for the exact end node that ScanTreeForBlocks paired with this
              // start.
              for (int j = i + 1; j < view.Count; j++)
              {
                var hopefullyNodeEnd = view[j];
                if (hopefullyNodeEnd.DataValue is ICodeStructureBlockEnd &&
                    myRegionEnds.TryGetValue(node) == hopefullyNodeEnd)
                {
                  blockEndExists = true;
                  break;
                }
              }

              // An unpaired start is dropped along with its whole subtree, because ProcessNode is
              // never called for it.
              if (!blockEndExists)
                break;
              parentNodeStack.Push(parentNode);
              var nodeId = ProcessNode(node);
              if (nodeId != -1)
                myNodes[myNodeIndices[parentNode]].Node.Children.Add(nodeId);
              // Later siblings attach to this start until its end restores the saved parent.
              parentNode = node;
              break;
            }
          default:
            {
              var nodeId = ProcessNode(node);
              if (nodeId != -1)
                myNodes[myNodeIndices[parentNode]].Node.Children.Add(nodeId);
              break;
            }
        }
      }
    }

    private void ConvertTree([NotNull] TreeModelNode root)
    {
      ProcessNodeCollection(root.ChildrenUnsorted, root);
    }

    [CanBeNull]
    private CodeStructureTreeNode ConvertNode(
      [NotNull] TreeModelNode node, int id, [CanBeNull] IDeclaredElement declaredElement, [CanBeNull] ITreeNode declaration)
    {
      if (!(node.DataValue is CodeStructureElement element)) return null;
      var presentableItem = new PresentableItem();
      var fileStructureAspect = element.GetFileStructureAspect();
      fileStructureAspect?.Present(myPresenter, presentableItem, node, myPresentationState);
      PresentableItemImage presentableItemImage = presentableItem.Images.FirstOrDefault();

      var textOffset = declaration?.GetDocumentRange();
      var textOffsetForDocumentRange = fileStructureAspect?.NavigationRange;
      var textOffsetActual = textOffsetForDocumentRange?.TextRange;
      // Offsets come first from the declaration's document range, then from the aspect's
      // navigation range, and default to -1. For example, with no declaration and a navigation
      // range of 10–25, the node gets 10 and 25.
      var startOffset = textOffset?.StartOffset.Offset ?? textOffsetActual?.StartOffset ?? -1;
      var endOffset = textOffset?.EndOffset.Offset ?? textOffsetActual?.EndOffset ?? -1;
      // The rich text is flattened to plain text and trimmed to form the label.
      var text = presentableItem.RichText.ToString(false).Trim();
      // Keeps the first item of each quick-search tuple; with no declared element the list stays
      // empty.
      List<string> searchText = declaredElement != null
        ? declaredElement
          .ClrQuickSearchTexts(false)
          .Select(s => s.Item1)
          .ToList()
        : new List<string>();

      // Navigation is offered only when the aspect supplied a navigation range, and originRange
      // falls back to the computed start and end offsets.
      return new CodeStructureTreeNode(
        id: id,
        childrenIds: new List<int>(),
        menus: CodeStructureFilterUtil.FindFiltersFor(declaredElement as ITypeMember, false),
        searchText: searchText,
        navigationActionAvailable: textOffsetForDocumentRange != null,
        startOffset: startOffset,
        endOffset: endOffset,
        text: text,
        icon: myIconHost.Transform(presentableItemImage?.Icon),
        originRange: textOffsetActual?.ToRdTextRange() ?? new RdTextRange(startOffset, endOffset)
      );
    }
  }
}
