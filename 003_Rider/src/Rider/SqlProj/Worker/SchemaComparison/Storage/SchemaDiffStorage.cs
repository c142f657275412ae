/*
 * Keeps schema-compare tree nodes in two NodesStorage sets, grouping nodes and consistent nodes,
 * and hands out ids from one shared counter so that an id is unique across both sets. Lookups and
 * removal try the consistent set first and fall back to the grouping set.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

namespace Rider.SqlProj.Worker.SchemaComparison.Storage
{
  internal class SchemaDiffStorage
  {
    private readonly NodesStorage myStructureNodesStorage;
    private readonly NodesStorage myConsistentNodesStorage;
    /// <summary>
    /// Starts at 0 and is pre-incremented, so the first id is 1. Clearing either set does not reset
    /// it, so ids keep rising.
    /// </summary>
    private int myNextId;

    public SchemaDiffStorage()
    {
      myStructureNodesStorage = new NodesStorage();
      myConsistentNodesStorage = new NodesStorage();
    }

    public int AddGroupingNode(SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      var id = ++myNextId;
      myStructureNodesStorage.Add(id, new SchemaDiffEntryState(id, diffEntry, inclusionState));
      return id;
    }

    public int AddConsistentNode(SchemaDiffEntry diffEntry, SchemaDiffInclusionState inclusionState)
    {
      var id = ++myNextId;
      myConsistentNodesStorage.Add(id, new SchemaDiffEntryState(id, diffEntry, inclusionState));
      return id;
    }

    public void DeleteGroupingNode(SchemaDiffEntry diffEntry)
    {
      myStructureNodesStorage.Remove(diffEntry);
    }

    public bool RemoveNode(SchemaDiffEntry diffEntry)
    {
      // The || short-circuits, so the grouping set is touched only when the entry was not found in
      // the consistent set.
      return myConsistentNodesStorage.Remove(diffEntry) || myStructureNodesStorage.Remove(diffEntry);
    }

    public void DeleteGroupingNodes()
    {
      myStructureNodesStorage.Clear();
    }

    public void DeleteConsistentNodes()
    {
      myConsistentNodesStorage.Clear();
    }

    public SchemaDiffEntryState GetStateById(int id)
    {
      return myConsistentNodesStorage.GetStateById(id) ?? myStructureNodesStorage.GetStateById(id);
    }

    public SchemaDiffEntryState GetStateByDiffEntry(SchemaDiffEntry diffEntry)
    {
      return myConsistentNodesStorage.GetStateByDiffEntry(diffEntry) ?? myStructureNodesStorage.GetStateByDiffEntry(diffEntry);
    }

    public IEnumerable<SchemaDiffEntryState> GetGroupingNodes()
    {
      return myStructureNodesStorage.GetAllEntries();
    }

    /// <summary>
    /// A null entry gives false, because both lookups return null for it.
    /// </summary>
    public bool Contains(SchemaDiffEntry diffEntry)
    {
      return GetStateByDiffEntry(diffEntry) != null;
    }
  }
}
