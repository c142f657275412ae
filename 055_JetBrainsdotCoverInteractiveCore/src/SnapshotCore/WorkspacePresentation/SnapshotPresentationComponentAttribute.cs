using JetBrains.Application.Components;
using JetBrains.Application.Parts;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation
{
  /// <summary>
  /// A component of a snapshot's presentation, created when a workspace's snapshot is shown and
  /// ended with it.
  /// </summary>
  public class SnapshotPresentationComponentAttribute : ComponentAttribute
  {
    public SnapshotPresentationComponentAttribute(Instantiation instantiation = Instantiation.LegacyDefault) : base(instantiation) { }
  }
}
