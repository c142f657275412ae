// Stand-in for the vendor platform's namespace of the referenced code's navigation, which the
// scaffolding's commands import; none of its types is used yet.
namespace JetBrains.MelbeTra.Feature.Services.Navigation.ReferencedCode
{
  internal static class NamespaceMarker
  {
  }
}
