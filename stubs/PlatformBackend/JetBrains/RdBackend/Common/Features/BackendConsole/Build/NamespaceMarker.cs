// Stand-in for the vendor platform's JetBrains.RdBackend.Common.Features.BackendConsole.Build namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.RdBackend.Common.Features.BackendConsole.Build
{
  internal static class NamespaceMarker
  {
  }
}
