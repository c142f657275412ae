namespace JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface
{
  /// <summary>
  /// Defines the set of mouse button types.
  /// </summary>
  public enum ClickButtonType
  {
    /// <summary>
    /// Values logged as the button_type field of click events.
    /// </summary>
    Left,
    Right,
    Double
  }
}
