namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.CoveringTestsPopup
{
  /// <summary>
  /// The host of the IDE's popups of the tests that cover a place, which a workspace's presentation
  /// is handed.
  /// </summary>
  public interface IRiderCoveringTestsPopupsHost
  {
  }
}
