/*
 * Indexes the same SchemaDiffEntryState objects two ways, by numeric id and by their
 * SchemaDiffEntry, so a caller can reach a stored state from either an id or a compare entry. Add,
 * Remove and Clear each touch both dictionaries to keep them in step.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

namespace Rider.SqlProj.Worker.SchemaComparison.Storage
{
  internal class NodesStorage
  {
    private readonly Dictionary<SchemaDiffEntry, SchemaDiffEntryState> myDiffEntryToStateMap;
    private readonly Dictionary<int, SchemaDiffEntryState> myIdToStateMap;

    public NodesStorage()
    {
      myDiffEntryToStateMap = new Dictionary<SchemaDiffEntry, SchemaDiffEntryState>();
      myIdToStateMap = new Dictionary<int, SchemaDiffEntryState>();
    }

    public void Add(int id, SchemaDiffEntryState diffEntryState)
    {
      // Dictionary.Add throws on a duplicate key, so each id and each entry can be stored only
      // once.
      myIdToStateMap.Add(id, diffEntryState);
      myDiffEntryToStateMap.Add(diffEntryState.SchemaDiffEntry, diffEntryState);
    }

    public bool Remove(SchemaDiffEntry diffEntry)
    {
      if (!myDiffEntryToStateMap.ContainsKey(diffEntry))
      {
        return false;
      }

      var state = myDiffEntryToStateMap[diffEntry];
      myIdToStateMap.Remove(state.ID);
      myDiffEntryToStateMap.Remove(diffEntry);
      return true;
    }

    public SchemaDiffEntryState GetStateById(int id)
    {
      return myIdToStateMap.ContainsKey(id) ? myIdToStateMap[id] : null;
    }

    public SchemaDiffEntryState GetStateByDiffEntry(SchemaDiffEntry entry)
    {
      // Checked first because a Dictionary lookup with a null key throws; here a null entry simply
      // yields no state.
      if (entry == null)
      {
        return null;
      }

      return myDiffEntryToStateMap.ContainsKey(entry) ? myDiffEntryToStateMap[entry] : null;
    }

    public IEnumerable<SchemaDiffEntryState> GetAllEntries()
    {
      return myDiffEntryToStateMap.Values;
    }

    public void Clear()
    {
      myIdToStateMap.Clear();
      myDiffEntryToStateMap.Clear();
    }
  }
}
