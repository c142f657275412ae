namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters.Interface
{
  /// <summary>
  /// The presenter of one feature of a snapshot's presentation.
  /// </summary>
  public interface IFeaturePresenter
  {
  }
}
