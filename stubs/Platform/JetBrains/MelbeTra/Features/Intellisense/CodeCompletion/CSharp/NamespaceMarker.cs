// Stand-in for the vendor platform's JetBrains.MelbeTra.Features.Intellisense.CodeCompletion.CSharp namespace, which
// files import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.MelbeTra.Features.Intellisense.CodeCompletion.CSharp
{
  internal static class NamespaceMarker
  {
  }
}
