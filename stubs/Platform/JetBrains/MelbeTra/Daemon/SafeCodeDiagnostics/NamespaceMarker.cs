// Stand-in for the vendor platform's namespace of the daemon's security diagnostics, which the NuGet
// support's security diagnostics import; none of its types is used yet.
namespace JetBrains.MelbeTra.Daemon.SafeCodeDiagnostics
{
  internal static class NamespaceMarker
  {
  }
}
