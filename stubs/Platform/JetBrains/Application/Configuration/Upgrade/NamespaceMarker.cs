// Stand-in for the vendor platform's JetBrains.Application.Configuration.Upgrade namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Application.Configuration.Upgrade
{
  internal static class NamespaceMarker
  {
  }
}
