using System;
using JetBrains.DataFlow;
using JetBrains.dotCover.Interactive.Core.PresentationState.Model.Interface;

namespace JetBrains.dotCover.Interactive.Core.PresentationState.Model
{
  /// <summary>
  /// The presentation of opened snapshots' coverage tree: nested namespaces, and no target
  /// framework left out, until it is changed.
  /// </summary>
  public class SnapshotPresentationState : ISnapshotPresentationState
  {
    public IProperty<bool> FlattenNamespaces { get; } = new Property<bool>("SnapshotPresentationState.FlattenNamespaces");
    public IProperty<string[]> ExcludedTargetFrameworks { get; } = new Property<string[]>("SnapshotPresentationState.ExcludedTargetFrameworks", Array.Empty<string>());
  }
}
