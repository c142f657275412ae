// Stand-in for the vendor platform's JetBrains.Platform.Lifecycle.OnHostStartupInitializers namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.Platform.Lifecycle.OnHostStartupInitializers
{
  internal static class NamespaceMarker
  {
  }
}
