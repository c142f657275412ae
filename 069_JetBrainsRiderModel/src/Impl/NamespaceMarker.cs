namespace JetBrains.Rider.Impl
{
  /// <summary>
  /// The namespace of the IDE's implementation helpers, which the profiler's configurations import
  /// without using a type of it so far: this internal type only makes the namespace exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
