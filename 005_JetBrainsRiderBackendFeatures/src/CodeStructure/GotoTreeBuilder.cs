/*
 * Converts goto popup items for class members into a flat TreeNode list with a fake root at index
 * 0 and each item at its list position plus one, which is also its node id. Child links come from
 * the OccurrenceMatchingInfoTree behind each item; every node without a parent then goes under the
 * fake root. Each node finally gets filters, icon, trimmed text and a GotoFileStructureElement for
 * navigation. Build also replaces matching entries of the given item list with the inner popup
 * items.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Controls.JetPopupMenu;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Features.Navigation.Features.Goto.GoToClassMember;
using JetBrains.MelbeTra.Features.Navigation.Goto.Filters;
using JetBrains.MelbeTra.Features.Navigation.Goto.GotoProviders;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Controllers;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Goto;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Diagnostics;
using JetBrains.Util;
using ILoggerEx = JetBrains.Util.ILoggerEx;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class GotoTreeBuilder
  {
    [NotNull] private readonly ILogger myLogger = JetBrains.Util.Logging.Logger.GetLogger<GotoTreeBuilder>();

    [NotNull] private readonly IconHost myIconHost;
    [NotNull, ItemNotNull] private readonly IList<JetPopupMenuItem> myItems;
    [NotNull] private readonly RiderGotoClassMemberController myGoToController;

    public GotoTreeBuilder([NotNull] IconHost iconHost, [NotNull, ItemNotNull] IList<JetPopupMenuItem> items,
      [NotNull] RiderGotoClassMemberController goToController)
    {
      myIconHost = iconHost;
      myItems = items;
      myGoToController = goToController;
    }

    [NotNull]
    public List<TreeNode> Build()
    {
      myLogger.Trace("Started converting GoTo tree to protocol tree...");
      var nodes = new List<TreeNode>();

      var count = myItems.Count;
      var sizeOfCollections = count + 1; // +1 for creating fake root node

      // Arrays are indexed by node id; slot 0 stays null for the fake root.
      var childrenIds = new List<int>[sizeOfCollections];
      var nodeIdToTree = new OccurrenceMatchingInfoTree[sizeOfCollections];
      // Reverse lookup from tree to node id, used to turn child trees into child ids.
      var itemToId = new Dictionary<OccurrenceMatchingInfoTree, int>();

      myLogger.Trace("Started processing all items to get their tree nodes and presentations...");
      for (var index = 1; index < sizeOfCollections; index++)
      {
        childrenIds[index] = new List<int>();
        // Only keys of this exact nested shape contribute a tree; other items still get a node
        // later, with no children and no parent.
        if (myItems[index - 1].Key is not (JetPopupMenuItem newItem, PresentableGotoItem
            {
              Item: PresentableGotoMenuItemTreeNode
              {
                Item: OccurrenceMatchingInfoTree node
              }
            }))
        {
          continue;
        }

        // The entry is swapped for the inner popup item, so later display name, icon, tag and
        // navigation all use it.
        myItems[index - 1] = newItem;
        nodeIdToTree[index] = node;
        itemToId[node] = index;
      }

      myLogger.Trace("Started storing tree node ids with parent to find roots later...");
      var havingParentTreeNodesIds = new HashSet<int>();
      for (int index = 1; index < sizeOfCollections; index++)
      {
        var occurrenceMatchingInfoTree = nodeIdToTree[index];
        if (occurrenceMatchingInfoTree != null)
        {
          var childrenIdsOfOccurrenceMatchingInfoTree = occurrenceMatchingInfoTree.Children
            .OfType<OccurrenceMatchingInfoTree>()
            .SelectNotNull(child =>
            {
              // A child tree that is not itself an item has no id and is skipped; its item
              // descendants then have no recorded parent and end up under the fake root.
              if (!itemToId.TryGetValue(child, out int id))
              {
                return null;
              }

              return (int?) id;
            }).ToArray();

          foreach (var childrenId in childrenIdsOfOccurrenceMatchingInfoTree)
          {
            havingParentTreeNodesIds.Add(childrenId);
          }

          childrenIds[index].AddRange(childrenIdsOfOccurrenceMatchingInfoTree);
        }
      }


      // Id 0, offsets -1, not presentable and all filters disabled; its navigation element holds
      // nothing to navigate to.
      var fakeRootNode = new CodeStructureTreeNode(0, new List<int>(), DisabledFilters, new List<string>(),
        false, -1, -1, "root", null, null); // have all roots as children
      nodes.Add(new TreeNode(fakeRootNode, null, new GotoFileStructureElement(null, null, null)));
      myLogger.Trace("Started adding nodes without parent as fake node's children...");
      // Example: items at ids 1, 2, 3 where the tree of 2 has the tree of 3 as child give root
      // children 1 and 2.
      for (int index = 1; index < sizeOfCollections; index++)
      {
        if (!havingParentTreeNodesIds.Contains(index))
        {
          fakeRootNode.Children.Add(index);
        }
      }

      myLogger.Trace("Started building list of protocol nodes for GoTo tree...");
      for (var index = 1; index < sizeOfCollections; index++)
      {
        var jetPopupMenuItem = myItems[index - 1];
        var node = nodeIdToTree[index];
        // Items not from the same file count as in a related file, and so do items with no tree,
        // since null is not true.
        var inRelatedFile = node?.FromSameFile != true;
        var icon = myIconHost.Transform(jetPopupMenuItem.Icon);
        var names = node?.Names?.ToList() ?? new List<string>();
        var text = jetPopupMenuItem.DisplayName.Text.Trim();
        var declaredElement = jetPopupMenuItem.Tag as IDeclaredElement;
        // Tags that are not type members produce all-disabled filters.
        var filters = CodeStructureFilterUtil.FindFiltersFor(declaredElement as ITypeMember, inRelatedFile);

        var codeStructureTreeNode = new CodeStructureTreeNode(
          index,
          childrenIds[index],
          filters,
          names,
          true,
          -1,
          -1,
          text,
          icon,
          null);
        
        var gotoElement = new GotoFileStructureElement(jetPopupMenuItem, myGoToController, declaredElement);
        nodes.Add(new TreeNode(codeStructureTreeNode, declaredElement, gotoElement));
      }

      myLogger.Trace($"Finished converting GoTo tree to protocol tree. Tree elements count is {count}.");
      return nodes;
    }

    /// <summary>
    /// Same six entries and order as CodeStructureFilterUtil.DisabledFilters, built anew on each
    /// read.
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
  }
}
