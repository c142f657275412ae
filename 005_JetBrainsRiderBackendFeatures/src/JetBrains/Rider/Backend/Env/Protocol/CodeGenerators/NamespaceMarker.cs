namespace JetBrains.Rider.Backend.Env.Protocol.CodeGenerators
{
  /// <summary>The namespace of the protocol's code generators, which the scaffolding's commands import; none of its types is used yet.</summary>
  internal static class NamespaceMarker
  {
  }
}
