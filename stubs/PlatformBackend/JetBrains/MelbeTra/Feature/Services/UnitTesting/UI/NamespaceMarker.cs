// Stand-in for the vendor platform's JetBrains.MelbeTra.Feature.Services.UnitTesting.UI namespace, which files import without using a
// type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Feature.Services.UnitTesting.UI
{
  internal static class NamespaceMarker
  {
  }
}
