/*
 * Mirrors the difference tree of a schema-compare data model into a tree model shared with the
 * client, one command at a time. Nodes are created lazily: Rebuild adds the root and its visible
 * children, and each Expand request adds the path down to a node plus that node's children.
 * SchemaDiffStorage tracks each created entry's ID, expansion, inclusion and parent. The Sync
 * methods compare those states with the data model and send only Add, Remove, ChangeParent or
 * SetInclusion commands for what changed. Initialize must run to receive expand requests. Entries
 * at or below an Element become consistent nodes; entries above one become grouping nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.SchemaComparison.Storage;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Unsafe;
using Rider.SqlProj.Worker.SchemaComparison.Translators;

namespace Rider.SqlProj.Worker.SchemaComparison.Tree
{
  internal class SchemaCompareTree
  {
    private readonly Lifetime myLifetime;
    private readonly SchemaCompareDataModel myDataModel;
    private readonly RdSchemaCompareTreeModel myTreeModel;
    private readonly SchemaDiffStorage myStorage;
    private readonly RdNodeFactory myRdNodeFactory;

    public SchemaCompareTree(SchemaCompareSessionLifetime lifetime, SchemaCompareDataModel dataModel,
      RdSchemaCompareSession rdSchemaCompareSession, RdNodeFactory rdNodeFactory)
    {
      myLifetime = lifetime;
      myDataModel = dataModel;
      myTreeModel = new RdSchemaCompareTreeModel();
      // The new tree model is attached to the session at once, before any nodes exist.
      rdSchemaCompareSession.TreeModel.Set(myTreeModel);
      myStorage = new SchemaDiffStorage();
      myRdNodeFactory = rdNodeFactory;
    }

    public void Initialize()
    {
      // Expand requests are handled for as long as the compare session lifetime lasts.
      myTreeModel.Expand.Advise(myLifetime, Expand);
    }

    public SchemaDiffEntry GetEntryById(int id)
    {
      return myStorage.GetStateById(id)?.SchemaDiffEntry;
    }

    /// <summary>
    /// Storage and model are emptied first, so afterwards the root and its visible children are
    /// created fresh. A null Differences leaves an empty tree.
    /// </summary>
    public void Rebuild()
    {
      myStorage.DeleteConsistentNodes();
      myStorage.DeleteGroupingNodes();
      myTreeModel.Clear();
      if (myDataModel.Differences == null) return;
      CreateNodeAndChildren(myDataModel.Differences);
      var rootState = myStorage.GetStateByDiffEntry(myDataModel.Differences);
      rootState.IsExpanded = true;
    }

    /// <summary>
    /// Rebuilds grouping nodes after the grouping changed. Traversal is pre-order, so each grouping
    /// node exists before its element children are moved under it. Elements are never descended
    /// into, and only elements already stored are moved.
    /// </summary>
    public void SyncGrouping()
    {
      var nodesToKeep = new HashSet<SchemaDiffEntry>();
      Traverse(myDataModel.Differences, (diffEntry, inclusionState, hasTopElementAncestor) =>
      {
        if (diffEntry.EntryType == SchemaDiffEntryType.Element)
        {
          if (!myStorage.Contains(diffEntry))
            return TraversalAction.SkipChildren;

          var parentState = myStorage.GetStateByDiffEntry(diffEntry.Parent);
          if (parentState == null) //the parent was not present, just skip it
            return TraversalAction.SkipChildren;

          parentState.IsExpanded = true;

          ChangeParent(diffEntry);

          return TraversalAction.SkipChildren;
        }
        var diffEntryState = myStorage.GetStateByDiffEntry(diffEntry);
        if (diffEntryState == null)
         AddGroupingNode(diffEntry, inclusionState);
        nodesToKeep.Add(diffEntry);
        return TraversalAction.Continue;
      }, GetVisibleChildren);

      // Grouping nodes not reached in this pass are removed afterward.
      var rootState = myStorage.GetStateByDiffEntry(myDataModel.Differences);
      rootState.IsExpanded = true;
      CleanupGroupingNodes(nodesToKeep);
    }

    /// <summary>
    /// Walks all children, not only visible ones, so nodes that became hidden can still be found
    /// and removed.
    /// </summary>
    public void SyncVisibility()
    {
      var setOfRemovedElements = new HashSet<SchemaDiffEntry>();
      Traverse(myDataModel.Differences, (diffEntry, inclusionState, hasTopElementAncestor) =>
      {
        var hasRemovedAncestor = diffEntry.Parent != null && setOfRemovedElements.Contains(diffEntry.Parent);
        var visibilityChangeAction = SetVisibility(diffEntry, inclusionState, hasTopElementAncestor, hasRemovedAncestor);
        if (visibilityChangeAction == VisibilityChangeAction.Removed)
          setOfRemovedElements.Add(diffEntry);
        switch (visibilityChangeAction)
        {
          case VisibilityChangeAction.Added:
            // A new node starts collapsed, so its children are not created.
            return TraversalAction.SkipChildren;
          case VisibilityChangeAction.Removed:
            // Descending lets every descendant of a removed node be removed too. For example, when
            // A is removed, its child B sees A in the set and is removed, then C under B sees B.
            return TraversalAction.Continue;
          case VisibilityChangeAction.None:
            return IsExpanded(diffEntry) ? TraversalAction.Continue : TraversalAction.SkipChildren;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }, x => x.GetChildren());
    }

    /// <summary>
    /// Only stored children of expanded nodes are visited, because collapsed subtrees have no
    /// client nodes to update.
    /// </summary>
    public void SyncInclusionState()
    {
      Traverse(myDataModel.Differences, (diffEntry, inclusionState, hasTopElementAncestor) =>
      {
        SetInclusionState(diffEntry, inclusionState);
        if (!IsExpanded(diffEntry))
          return TraversalAction.SkipChildren;
        return TraversalAction.Continue;
      }, entry => entry.GetChildren().Where(x => myStorage.Contains(x)));
    }

    /// <summary>
    /// Unknown IDs are ignored. AddNode skips entries that already exist, so the existing ancestors
    /// on the path are not duplicated.
    /// </summary>
    private void Expand(int nodeId)
    {
      var state = myStorage.GetStateById(nodeId);
      if (state == null) return;
      CreateNodeAndChildren(state.SchemaDiffEntry);
      state.IsExpanded = true;
      myTreeModel.Expanded(nodeId);
    }

    private void ChangeParent(SchemaDiffEntry entry)
    {
      var state = myStorage.GetStateByDiffEntry(entry);
      if (state == null || !state.HasParentChanged()) return;
      var parentState = myStorage.GetStateByDiffEntry(entry.Parent);
      // A parent that is not stored sends a null parent ID, which places the node at the top
      // level.
      myTreeModel.ChangeParent(new RdSchemaCompareChangeParentCommand(state.ID, parentState?.ID));
      state.UpdateParent();
    }

    private void CleanupGroupingNodes(ICollection<SchemaDiffEntry> existing)
    {
      foreach (var schemaDiffEntryState in myStorage.GetGroupingNodes().ToArray()) //toArray as we will be modifying the storage
      {
        if (existing.Contains(schemaDiffEntryState.SchemaDiffEntry)) continue;
        myTreeModel.Remove(schemaDiffEntryState.ID);
        myStorage.DeleteGroupingNode(schemaDiffEntryState.SchemaDiffEntry);
      }
    }

    private bool IsExpanded(SchemaDiffEntry diffEntry)
    {
      return myStorage.GetStateByDiffEntry(diffEntry)?.IsExpanded ?? false;
    }


    /// <summary>
    /// Reports what SetVisibility did to a node, so the traversal can decide whether to descend.
    /// </summary>
    private enum VisibilityChangeAction
    {
      None,
      Added,
      Removed
    }

    private VisibilityChangeAction SetVisibility(SchemaDiffEntry diffEntry,
      SchemaDiffInclusionState inclusionState, bool hasTopElementAncestor, bool hasRemovedAncestor)
    {
      if (hasRemovedAncestor)
      {
        RemoveNode(diffEntry);
        // Reported as Removed even when the node was never stored, so the removal still spreads to
        // its descendants.
        return VisibilityChangeAction.Removed;
      }
      var state = myStorage.GetStateByDiffEntry(diffEntry);
      if (state == null && diffEntry.Visible)
      {
        AddNode(diffEntry, inclusionState, hasTopElementAncestor);
        return VisibilityChangeAction.Added;
      }
      if (state != null && state.HasVisibilityChanged())
      {
        RemoveNode(diffEntry);
        return VisibilityChangeAction.Removed;
      }
      return VisibilityChangeAction.None;
    }

    /// <summary>
    /// Traversal starts from the root, not the target, so inherited inclusion state and the
    /// element-ancestor flag are computed correctly. For root R &gt; G &gt; E, the stack holds R,
    /// G, E; R is popped first, G and E are then yielded one at a time, and E yields its visible
    /// children. Below E the stack is empty, so traversal stops.
    /// </summary>
    private void CreateNodeAndChildren(SchemaDiffEntry entry)
    {
      var chain = new Stack<SchemaDiffEntry>();
      for (var e = entry; e != null; e = e.Parent)
      {
        chain.Push(e);
      }

      if (chain.IsEmpty()) return;

      IEnumerable<SchemaDiffEntry> SelectChildren(SchemaDiffEntry parent)
      {
        if (parent == entry) //stop traversal at the node that we are expanding
        {
          foreach (var child in entry.GetChildren().Where(x => x.Visible))
          {
            yield return child;
          }
        }
        else
        {
          if (chain.IsEmpty()) //done
          {
            yield break;
          }
          yield return chain.Pop(); //go into the next child on the stack
        }
      }

      // Nodes along the path that already exist are skipped by AddNode.
      Traverse(chain.Pop(), (diffEntry, inclusionState, hasTopElementAncestor) =>
      {
        AddNode(diffEntry, inclusionState, hasTopElementAncestor);
        return TraversalAction.Continue;
      }, SelectChildren);
    }

    private void SetInclusionState(SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      var state = myStorage.GetStateByDiffEntry(diffEntry);
      // A command is sent only when the inclusion state has changed.
      if (state == null || !state.HasInclusionChanged(inclusionState)) return;
      myTreeModel.SetInclusion(
        new RdSchemaCompareChangeInclusionCommand(state.ID, SchemaDiffInclusionStateTranslator.ToRd(inclusionState)));
      state.UpdateInclusion(inclusionState);
    }

    private void RemoveNode(SchemaDiffEntry diffEntry)
    {
      var state = myStorage.GetStateByDiffEntry(diffEntry);
      if (state == null) return;

      var removed = myStorage.RemoveNode(diffEntry);
      // The client is told to remove the node only if storage actually removed it.
      if (!removed) return;

      myTreeModel.Remove(state.ID);
    }

    private void AddNode(SchemaDiffEntry diffEntry,
      SchemaDiffInclusionState schemaDiffInclusionState, bool hasTopLevelElementAncestor)
    {
      // An entry that is already stored is never added twice.
      if (myStorage.Contains(diffEntry)) return;
      if (hasTopLevelElementAncestor)
        AddConsistentNode(diffEntry, schemaDiffInclusionState);
      else
        AddGroupingNode(diffEntry, schemaDiffInclusionState);
    }

    private void AddGroupingNode(SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      // Storage assigns the ID before the client node is built. A parent that is not stored gives
      // a null parent ID.
      var id = myStorage.AddGroupingNode(diffEntry, inclusionState);
      var node = myRdNodeFactory.CreateNode(id, diffEntry, inclusionState);
      var parent = myStorage.GetStateByDiffEntry(diffEntry.Parent);
      myTreeModel.Add(new RdSchemaCompareAddNodeCommand(node, parent?.ID));
    }



    private void AddConsistentNode(SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      var id = myStorage.AddConsistentNode(diffEntry, inclusionState);
      var node = myRdNodeFactory.CreateNode(id, diffEntry, inclusionState);
      var parent = myStorage.GetStateByDiffEntry(diffEntry.Parent);
      myTreeModel.Add(new RdSchemaCompareAddNodeCommand(node, parent?.ID));
    }

    private static void Traverse(SchemaDiffEntry root,
      Func<SchemaDiffEntry, SchemaDiffInclusionState, bool, TraversalAction> processor,
      Func<SchemaDiffEntry, IEnumerable<SchemaDiffEntry>> childSelector)
    {
      Traverse(root, false, null, processor, childSelector);
    }

    /// <summary>
    /// Pre-order, depth-first recursion. The element flag includes the entry itself, so an Element
    /// counts as its own ancestor.
    /// </summary>
    private static void Traverse(SchemaDiffEntry diffEntry, bool hasTopLevelElementAncestor,
      SchemaDiffInclusionState? stateFromParent, Func<SchemaDiffEntry, SchemaDiffInclusionState, bool, TraversalAction> processor, Func<SchemaDiffEntry, IEnumerable<SchemaDiffEntry>> childSelector)
    {
      hasTopLevelElementAncestor |= diffEntry.EntryType == SchemaDiffEntryType.Element;
      var stateForChildren = GetStateForChildren(diffEntry, stateFromParent);
      var traversalAction = processor(diffEntry, GetStateForNode(diffEntry, stateFromParent), hasTopLevelElementAncestor);
      if (traversalAction == TraversalAction.SkipChildren)
        return;

      foreach (var child in childSelector(diffEntry))
      {
        Traverse(child, hasTopLevelElementAncestor, stateForChildren, processor, childSelector);
      }
    }

    private static SchemaDiffInclusionState GetStateForNode(SchemaDiffEntry diffEntry,
      SchemaDiffInclusionState? stateFromParent)
    {
      // An entry with state None takes the state inherited from above. If nothing above gives one,
      // it gets the enum's default value.
      return diffEntry.InclusionState == SchemaDiffInclusionState.None ? stateFromParent.GetValueOrDefault() : diffEntry.InclusionState;
    }

    private static SchemaDiffInclusionState? GetStateForChildren(SchemaDiffEntry diffEntry, SchemaDiffInclusionState? stateFromParent)
    {
      // Only excludable elements pass their own state down. Other entries pass the inherited value
      // through unchanged, so a None child of an excludable element with state X reports X.
      if (diffEntry.IsElement() && diffEntry.IsExcludable())
        return diffEntry.InclusionState;
      return stateFromParent;
    }

    internal static IEnumerable<SchemaDiffEntry> GetVisibleChildren(SchemaDiffEntry entry)
    {
      return entry.GetChildren().Where(x => x.Visible);
    }
  }
}
