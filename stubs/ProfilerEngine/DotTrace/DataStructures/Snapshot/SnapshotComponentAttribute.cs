// Stand-in for the profiling engine's SnapshotComponentAttribute: marks a component of an opened
// snapshot's own container, which the engine's snapshot readers build.
using System;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.DotTrace.DataStructures.Snapshot
{
  [AttributeUsage(AttributeTargets.Class)]
  public class SnapshotComponentAttribute : ComponentAttribute
  {
    public SnapshotComponentAttribute() : base(default) { }
    public SnapshotComponentAttribute(Instantiation instantiation) : base(instantiation) { }
  }
}
