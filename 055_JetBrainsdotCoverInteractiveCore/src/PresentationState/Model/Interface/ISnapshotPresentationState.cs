using JetBrains.DataFlow;

namespace JetBrains.dotCover.Interactive.Core.PresentationState.Model.Interface
{
  /// <summary>
  /// How the coverage tree of opened snapshots is shown: namespaces flattened or nested, and the
  /// target frameworks left out of it.
  /// </summary>
  public interface ISnapshotPresentationState
  {
    IProperty<bool> FlattenNamespaces { get; }
    IProperty<string[]> ExcludedTargetFrameworks { get; }
  }
}
