// Stand-in for the vendor platform's JetBrains.MelbeTra.UnitTestFramework.Common.Extensions namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.UnitTestFramework.Common.Extensions
{
  internal static class NamespaceMarker
  {
  }
}
