namespace JetBrains.Rider.Backend.Features.Usages.FindUsagesPopup
{
  /// <summary>
  /// The namespace of the usages' popup, which the async find usages provider imports without using
  /// a type of it so far (its view factories stand in the usages' namespace): this internal type only
  /// makes the namespace exist.
  /// </summary>
  internal static class NamespaceMarker
  {
  }
}
