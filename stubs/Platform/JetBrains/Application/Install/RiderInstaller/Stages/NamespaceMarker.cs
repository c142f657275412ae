// Stand-in for the vendor platform's JetBrains.Application.Install.RiderInstaller.Stages namespace, which files import without using a type of
// it: this internal type only makes the namespace exist.

namespace JetBrains.Application.Install.RiderInstaller.Stages
{
  internal static class NamespaceMarker
  {
  }
}
