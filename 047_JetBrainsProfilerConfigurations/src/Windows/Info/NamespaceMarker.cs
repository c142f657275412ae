namespace JetBrains.Profiler.Configurations.Windows.Info
{
  /// <summary>
  /// The namespace of the configuration tree's nodes for one platform, which the value nodes
  /// import without using a type of it so far: this internal type only makes the namespace exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
