namespace JetBrains.Rider.Backend.Env.NuGetClient
{
  /// <summary>The namespace of the backend's NuGet client, which the scaffolding's commands import; none of its types is used yet.</summary>
  internal static class NamespaceMarker
  {
  }
}
