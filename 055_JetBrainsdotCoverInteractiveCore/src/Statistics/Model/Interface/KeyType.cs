namespace JetBrains.dotCover.Interactive.Core.Statistics.Model.Interface
{
  /// <summary>
  /// Defines the set of keyboard button types.
  /// </summary>
  public enum KeyType
  {
    /// <summary>
    /// Values logged as the key_type field of key press events.
    /// </summary>
    Up,
    Down,
    Left,
    Right,
    Enter
  }
}
