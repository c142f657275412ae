// Stand-in for the vendor platform's JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion namespace, which files import
// without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Feature.Services.AI.CSharp.CodeCompletion
{
  internal static class NamespaceMarker
  {
  }
}
