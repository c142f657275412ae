// The namespace of the implementations of solution coverage, which the statistics-type presenter
// imports without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Impl.SolutionCoverage
{
  internal static class NamespaceMarker
  {
  }
}
