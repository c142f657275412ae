// Stand-in for the vendor platform's JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Daemon.CSharp.CodeCleanup
{
  internal static class NamespaceMarker
  {
  }
}
