// Stand-in for the vendor platform's JetBrains.MelbeTra.TestRunner.Abstractions.Extensions namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.TestRunner.Abstractions.Extensions
{
  internal static class NamespaceMarker
  {
  }
}
