namespace JetBrains.Rider.Backend.Platform.PopupMenus
{
  /// <summary>
  /// The namespace of the backend platform's popup menus, which the find usages view factory imports
  /// without using a type of it so far: this internal type only makes the namespace exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
