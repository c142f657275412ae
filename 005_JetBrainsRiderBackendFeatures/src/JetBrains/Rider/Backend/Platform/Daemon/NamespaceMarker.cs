namespace JetBrains.Rider.Backend.Platform.Daemon
{
  /// <summary>
  /// The namespace of the backend platform's daemon pieces, which the reader mode's stage imports
  /// without using a type of it so far: this internal type only makes the namespace exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
