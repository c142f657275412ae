/*
 * Remembers the visibility, parent and inclusion state a SchemaDiffEntry had when last recorded,
 * so later calls can tell which of them has changed on the live entry. Each Has...Changed check
 * compares the live value against that snapshot, and the matching Update method moves the snapshot
 * to the current value.
 */
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

namespace Rider.SqlProj.Worker.SchemaComparison.Storage
{
  internal class SchemaDiffEntryState
  {
    private bool myIsVisible;
    private SchemaDiffInclusionState myInclusionState;
    private SchemaDiffEntry myParent;

    public SchemaDiffEntryState(int id, SchemaDiffEntry schemaDiffEntry, SchemaDiffInclusionState inclusionState)
    {
      ID = id;
      SchemaDiffEntry = schemaDiffEntry;
      myInclusionState = inclusionState;
      myIsVisible = schemaDiffEntry.Visible;
      myParent = schemaDiffEntry.Parent;
    }

    public int ID { get; }

    public SchemaDiffEntry SchemaDiffEntry { get; }

    public bool IsExpanded { get; set; }

    public bool HasVisibilityChanged()
    {
      return SchemaDiffEntry.Visible != myIsVisible;
    }

    /// <summary>
    /// Inclusion is not read from the entry itself, so the caller supplies the current state here
    /// and the new one through UpdateInclusion.
    /// </summary>
    public bool HasInclusionChanged(SchemaDiffInclusionState currentState)
    {
      return myInclusionState != currentState;
    }

    public bool HasParentChanged()
    {
      return SchemaDiffEntry.Parent != myParent;
    }

    public void UpdateVisibility()
    {
      myIsVisible = SchemaDiffEntry.Visible;
    }

    public void UpdateParent()
    {
      myParent = SchemaDiffEntry.Parent;
    }

    public void UpdateInclusion(SchemaDiffInclusionState newState)
    {
      myInclusionState = newState;
    }
  }
}
